// Stand-in for the Unity player, and for the editor's scene and prefab files: no .unity or .prefab file
// exists here; the scenes and prefabs are laid out in code (Layouts/*.cs, registered by Host). Starts the
// game (the Launch scene, or the scene named as the first argument, as Play in the editor does with that
// scene open) and reads commands from standard input, one a line, until end of input, printing the game's
// output as it goes. Commands: wait S · click PATH · drag PATH TARGET[,TARGET...] [S] · key NAME · resume · show PATH · prefs.
// Usage: dotnet run --project stubs/Player [-- SCENE]
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Boot(args.Length > 0 ? args[0] : null);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}
				Console.WriteLine("> " + line.Trim());
				Host.Exec(line);
			}
			return 0;
		}
	}
}
