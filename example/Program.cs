using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Starts the game as the engine would: options, the first scene, then one command a line from
/// standard input, printing what each one did.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var options = new HostOptions();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--save": options.SaveFolder = args[++i]; break;
				case "--online": options.Online = true; break;
				case "--seed": options.Seed = int.Parse(args[++i]); break;
				case "--scene": options.FirstScene = args[++i]; break;
				case "--clock-skew": options.ClockSkew = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
				default:
					Console.Error.WriteLine("usage: Host [--save DIR] [--online] [--seed N] [--scene NAME] [--clock-skew S] < commands");
					return 2;
			}
		}
		var host = new Host(options, Console.Out);
		host.Start();
		string line;
		while (!host.Quit && (line = Console.In.ReadLine()) != null)
			host.Execute(line);
		return 0;
	}
}
