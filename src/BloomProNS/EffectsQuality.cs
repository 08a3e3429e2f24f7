/*
 * Declares four effect quality levels, ordered from High to Fastest.
 */
using UnityEngine;

namespace BloomProNS
{
    #region -------- Quality -------- 
    public enum EffectsQuality
    {
        High,
        Normal,
        Fast,
        Fastest,
    }
    #endregion
}
