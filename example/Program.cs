// The engine's part for one scene: builds the objects that the scene's main script looks up, runs
// frames, and prints what the scene shows as it changes, its main values each second, and last the
// scene that was loaded.
//   dotnet run --project example -- <scene> [key@seconds ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program {

	static int Main(string[] args) {
		if (args.Length == 0 || !Scenes.names.Contains(args[0])) {
			Console.WriteLine("usage: example <" + string.Join("|", Scenes.names) + "> [key@seconds ...]   e.g. ocean A@2");
			return 1;
		}
		List<KeyValuePair<KeyCode, float>> presses = new List<KeyValuePair<KeyCode, float>>();
		foreach (string arg in args.Skip(1)) {
			string[] parts = arg.Split('@');
			presses.Add(new KeyValuePair<KeyCode, float>((KeyCode)Enum.Parse(typeof(KeyCode), parts[0], true), float.Parse(parts[1], CultureInfo.InvariantCulture)));
		}
		Scenes.Run(args[0], presses, Console.WriteLine);
		return 0;
	}
}
