// Starts the game as its host would and reads typed commands, one a line (see README.md).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		RuntimePlatform platform = Application.platform;
		int at = Array.IndexOf(args, "--platform");
		if (at >= 0 && at + 1 < args.Length)
			platform = Enum.Parse<RuntimePlatform>(args[at + 1]);
		Host.Start(platform);
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Host.Execute(line));
	}
}
