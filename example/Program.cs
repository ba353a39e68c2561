/*
 * Picks the game from the first argument (jielong when none is given), builds its scene, runs the
 * engine for one second and prints the command list. It then passes each non-blank input line to
 * Player until input ends, the user types quit, or Engine.quitRequested is set.
 */
using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts one game (jielong or quiz) and plays it from typed commands, one per line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            string game = args.Length > 0 ? args[0] : "jielong";
            if (game != "jielong" && game != "quiz")
            {
                Console.Error.WriteLine("usage: Example jielong|quiz");
                return 2;
            }
            GameObject root = game == "quiz" ? Scenes.Quiz() : Scenes.JieLong();
            Player player = new Player(root);
            Engine.Run(1f);
            // Player.Run has no help case, so this word falls to its default branch and returns
            // the command list.
            Console.Write(player.Run("help"));
            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                if (line.Trim() == "quit")
                    break;
                Console.WriteLine("> " + line.Trim());
                Console.Write(player.Run(line));
            }
            Console.WriteLine(Engine.quitRequested ? "(the game quit)" : "(bye)");
            return 0;
        }
    }
}
