// The start: `dotnet run --project host [-- SCENE] [--seed N]`, then one command a line (see Usage).
using System;
using System.IO;

namespace GameHost
{
	public static class Program
	{
		/// <summary>
		/// Arguments are read left to right: --seed takes the next word as the random seed, and a
		/// build-list name picks the first scene, with a later name replacing an earlier one;
		/// anything else prints usage and exits with code 2.
		/// </summary>
		public static int Main(string[] args)
		{
			string scene = "GameMenu";
			int seed = 0;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse(args[++i]);
				else if (Array.IndexOf(Session.BuildList, args[i]) >= 0)
					scene = args[i];
				else
				{
					Console.Error.WriteLine("usage: Host [" + string.Join("|", Session.BuildList) + "] [--seed N]");
					return 2;
				}
			}
			string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
			Session session = new Session(scene, data, seed, Console.Out);
			Console.WriteLine("Started " + scene + ". Commands: " + Session.Usage);
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				// Piped commands are echoed so each one sits next to its output in a transcript.
				if (Console.IsInputRedirected)
					Console.WriteLine("> " + line);
				session.Run(line);
			}
			return 0;
		}
	}
}
