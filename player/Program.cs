using System;
using UnityEngine;

namespace Player
{
	// The start: does the Unity player's part. Loads MainMenu (or the scene named), then reads commands from standard input.
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Paced = true;
			Host.Start(args.Length > 0 ? args[0] : "MainMenu");
			string line;
			while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line == "quit")
					break;
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string output = Host.Execute(line);
				if (output.Length > 0)
					Console.WriteLine(output);
			}
			return 0;
		}
	}
}
