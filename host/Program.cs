// Part of the host, a stand-in that plays Unity's part for the game (scenes, frames, input); not the game's code.
using System;

// The console host: reads commands, one a line, until the input ends or the game quits.
public static class Program
{
	public static void Main()
	{
		HostSession session = new HostSession();
		string line;
		while (!session.ended && (line = Console.ReadLine()) != null)
		{
			string output = session.Run(line);
			if (output != "") Console.WriteLine(output);
		}
	}
}
