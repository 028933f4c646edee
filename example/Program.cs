// The start: loads "Main Menu" and turns each line of standard input into input for the game
// (see Driver.Command), printing what a command shows, until end of input or "quit".
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Scenes.RegisterAll();
		Engine.Echo = true;
		Driver.Boot();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string shown = Driver.Command(line);
			if (shown == "quit") break;
			if (shown != "") Console.WriteLine(shown);
		}
	}
}
