using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Setup();
		Host.Load(args.Length > 0 ? args[0] : "Room1");
		string line;
		while ((line = Console.ReadLine()) != null)
			Host.Command(line);
		Engine.SendApplicationPause(true);
	}
}
