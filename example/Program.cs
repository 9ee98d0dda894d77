// The Unity player's part: loads the first scene, runs the player loop and takes typed commands.
using System;

static class Program
{
	static int Main(string[] args)
	{
		var player = new Player(Console.Out);
		player.Start(args);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
			player.Do(line);
		return 0;
	}
}
