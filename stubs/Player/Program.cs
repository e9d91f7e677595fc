// Stand-in for the Unity player's executable: `dotnet run --project stubs/Player [-- options]`.
// Boots the game (GamePlayer.Boot), prints the screen, then reads commands, one a line, from stdin:
//   tap PATH            tap the object at PATH (the paths the screen prints)
//   type PATH TEXT      set the UIInput at PATH to TEXT and submit it (PATH in "quotes" when it holds a space)
//   slide PATH VALUE    drag the slider at PATH to VALUE (0..1)
//   wait SECONDS        let SECONDS of virtual time pass
//   screen              print the screen again
//   tree [PATH]         print the objects under PATH (all when none), hidden ones too, with their components
//   quit                stop (end of input too)
// After each command it runs frames until the game is idle and prints the screen.
// Options: --data DIR (data folder; default: a fresh temp folder, or env GAME_DATA_DIR),
//          --tutorial-done (the server's player starts past the tutorial),
//          --no-login-bonus (no login bonus nor news on the way to Home).
using System;
using System.Globalization;
using UnityEngine;

namespace GamePlayerHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(dataDir)) dataDir = null;
            bool? tutorialDone = null, loginBonus = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
                else if (args[i] == "--tutorial-done") tutorialDone = true;
                else if (args[i] == "--no-login-bonus") loginBonus = false;
                else
                {
                    Console.Error.WriteLine("usage: Player [--data DIR] [--tutorial-done] [--no-login-bonus]");
                    return 2;
                }
            }

            using (var player = new GamePlayer())
            {
                player.Boot(dataDir, tutorialDone, loginBonus);
                Console.WriteLine("# server " + player.Server.ApiUrl + "  data " + player.DataDir);
                var missing = string.Join(", ", Scenes.Missing());
                if (missing.Length > 0) Console.WriteLine("# scenes without their screen (not built): " + missing);
                Print(player);

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    Console.WriteLine("> " + line);
                    string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    string cmd = parts[0];
                    string rest = parts.Length > 1 ? parts[1].Trim() : "";
                    if (cmd == "quit" || cmd == "exit") break;
                    switch (cmd)
                    {
                        case "tap":
                            if (!player.Tap(rest)) Console.WriteLine("# tap refused: " + rest);
                            break;
                        case "type":
                        {
                            // PATH may be quoted when it holds a space: type "UI Root/Input" some text
                            string path, text;
                            int close = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : -1;
                            if (close > 0) { path = rest.Substring(1, close - 1); text = rest.Substring(close + 1).TrimStart(); }
                            else
                            {
                                string[] pt = rest.Split(' ', 2);
                                path = pt[0];
                                text = pt.Length > 1 ? pt[1] : "";
                            }
                            if (!player.Type(path, text)) Console.WriteLine("# type refused: " + path);
                            break;
                        }
                        case "slide":
                        {
                            // the value is the last word; the path may hold spaces
                            int cut = rest.LastIndexOf(' ');
                            string[] pv = cut > 0 ? new[] { rest.Substring(0, cut).Trim(), rest.Substring(cut + 1) } : new string[0];
                            if (pv.Length == 2 && float.TryParse(pv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                            {
                                if (!player.Slide(pv[0], v)) Console.WriteLine("# slide refused: " + pv[0]);
                            }
                            else { Console.WriteLine("# slide PATH VALUE"); continue; }
                            break;
                        }
                        case "wait":
                            if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) player.Wait(s);
                            else { Console.WriteLine("# wait SECONDS"); continue; }
                            break;
                        case "screen":
                            break;
                        case "tree":
                            Console.Write(player.Tree(rest));
                            continue;
                        default:
                            Console.WriteLine("# commands: tap PATH | type PATH TEXT | slide PATH VALUE | wait SECONDS | screen | tree [PATH] | quit");
                            continue;
                    }
                    Print(player);
                }
            }
            return 0;
        }

        static void Print(GamePlayer player)
        {
            Console.WriteLine("--- scene " + player.SceneName + ", t=" + Time.unscaledTime.ToString("0.0", CultureInfo.InvariantCulture) + "s"
                + (player.TimedOut ? " (still busy)" : "") + " ---");
            Console.Write(player.Screen());
            Console.WriteLine("---");
        }
    }
}
