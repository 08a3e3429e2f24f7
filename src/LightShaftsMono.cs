/*
 * Declares the light shafts shadowmap mode: Dynamic or Static.
 */
using UnityEngine;

internal class e{}

public enum LightShaftsShadowmapMode
{
	Dynamic,
	Static,
}
