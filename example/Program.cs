using System;

/// <summary>
/// The start, in the engine's place: builds the table scene and runs the frame loop on the commands
/// read from standard input, one a line, printing what the table shows after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Table table = new Table();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			table.Run(line);
			Console.WriteLine(table.Status());
		}
	}
}
