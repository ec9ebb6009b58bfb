using System;
using DalraRel;
using UnityEngine;

namespace Brass.Host
{
	/// <summary>
	/// Starts the main menu as Unity would and passes in the user's clicks from the command line:
	/// a trigger's name, "login EMAIL PASSWORD", or "game N" (the N-th game of the shown list, from 0).
	/// After each click it prints the state and what the shown views hold.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (MainMenuHost host = new MainMenuHost())
			{
				host.Run(1f);
				host.Print(Console.Out);

				for (int i = 0; i < args.Length && !EngineLoop.QuitRequested; i++)
				{
					MainMenuTrigger trigger;
					if (args[i] == "login" && i + 2 < args.Length)
					{
						Console.WriteLine($"> login {args[i + 1]}");
						host.Login(args[i + 1], args[i + 2]);
						i += 2;
					}
					else if (args[i] == "game" && i + 1 < args.Length)
					{
						Console.WriteLine($"> game {args[i + 1]}");
						host.ClickGame(int.Parse(args[i + 1]));
						i += 1;
					}
					else if (Enum.TryParse(args[i], out trigger))
					{
						Console.WriteLine($"> {trigger}");
						host.Presenter.Fire(trigger);
					}
					else
					{
						Console.Error.WriteLine($"Not a click: '{args[i]}'. Give trigger names ({string.Join(", ", Enum.GetNames(typeof(MainMenuTrigger)))}), login EMAIL PASSWORD, or game N.");
						return 1;
					}
					host.Run(2f);
					host.Print(Console.Out);
				}
			}
			return 0;
		}
	}
}
