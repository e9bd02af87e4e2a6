// The host's part of the game: Unity would load the first scene and run the frames; here the scenes are
// built in code and the player's touches arrive as typed commands, one a line (see README).
using System;
using UnityEngine;

namespace TruckGame.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Shell shell = Shell.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                string reply = shell.Execute(line);
                if (!string.IsNullOrEmpty(reply)) Console.WriteLine(reply);
            }
            return 0;
        }
    }
}
