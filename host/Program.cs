// The start: reads the commands from standard input, one a line, until `quit`, the game's own quit or the end of input.
using System;

static class Program
{
	static int Main(string[] args)
	{
		Host.Start(args);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Host.Execute(line))
				return 0;
		}
		Host.End();
		return 0;
	}
}
