using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	public static void Frames(int n) {
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	// Runs a scene of the example with keys pressed at their times; returns what it printed.
	public static List<string> Run(string scene, params KeyValuePair<KeyCode, float>[] presses) {
		List<string> log = new List<string>();
		Scenes.Run(scene, presses, log.Add);
		return log;
	}
}
