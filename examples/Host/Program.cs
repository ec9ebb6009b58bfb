using System;
using DalraRel;
using UnityEngine;

namespace Brass.Host
{
	/// <summary>
	/// Starts the main menu as Unity would and passes in the user's clicks from the command line:
	/// a trigger's name, "login EMAIL PASSWORD", "game N" (the N-th game of the shown list, from 0),
	/// "click NAME" (a UI item of the shown views), "pass" (the current player passes), or
	/// "tutorial N" (tutorial chapter N, after which a TutorialTrigger's name is the game's screen
	/// reporting that step). After each click it prints the state and what the shown views hold.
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
					TutorialTrigger tutorialTrigger;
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
					else if (args[i] == "click" && i + 1 < args.Length && host.Click(args[i + 1]))
					{
						Console.WriteLine($"> click {args[i + 1]}");
						i += 1;
					}
					else if (args[i] == "pass" && host.HasGame)
					{
						Console.WriteLine($"> pass: {(host.Pass() ? "played" : "refused")}");
					}
					else if (args[i] == "tutorial" && i + 1 < args.Length)
					{
						Console.WriteLine($"> tutorial {args[i + 1]}");
						host.StartTutorial(int.Parse(args[i + 1]));
						i += 1;
					}
					else if (host.Tutorial != null && Enum.TryParse(args[i], out tutorialTrigger))
					{
						Console.WriteLine($"> {tutorialTrigger}");
						host.Tutorial.Fire(tutorialTrigger);
					}
					else if (Enum.TryParse(args[i], out trigger))
					{
						Console.WriteLine($"> {trigger}");
						host.Presenter.Fire(trigger);
					}
					else
					{
						Console.Error.WriteLine($"Not a click: '{args[i]}'. Give trigger names ({string.Join(", ", Enum.GetNames(typeof(MainMenuTrigger)))}), login EMAIL PASSWORD, game N, click NAME (of an item shown), pass (in a game), or tutorial N and then TutorialTrigger names.");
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
