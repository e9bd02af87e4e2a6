/*
 * Gives each test a fresh temporary data folder, exposed through TRUCKGAME_DATA, resets shared
 * time and audio settings, and routes printed output into Log. A test calls Start to obtain the
 * Shell and then Do to run commands. Do checks each command's reply and the log lines that command
 * added for text starting with "Error". Dispose restores console output and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TruckGame.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TruckGame.Tests
{
    // Each test plays in a fresh data folder, through the example's scenes and its commands.
    public abstract class Harness : IDisposable
    {
        protected readonly string DataFolder;
        protected readonly List<string> Log = new List<string>();
        protected Shell Game;

        protected Harness()
        {
            // The GUID in "N" form gives each test its own folder, so saved data never leaks
            // between tests.
            DataFolder = Path.Combine(Path.GetTempPath(), "truckgame-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("TRUCKGAME_DATA", DataFolder);
            // Setting the variable to null removes it, so a value left by an earlier test does not
            // carry over.
            Environment.SetEnvironmentVariable("TRUCKGAME_GALLERY_IMAGE", null);
            // These statics live for the whole process, so each test restores a 0.02 s fixed step
            // that the frame arithmetic in the tests depends on.
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            AudioListener.pause = false;
            Debug.Output = Log.Add;
        }

        protected void Start() => Game = Shell.Start();

        // Runs commands one a line and fails on any error they or the game print.
        protected string Do(params string[] lines)
        {
            string last = "";
            foreach (string line in lines)
            {
                // Only lines logged from here on belong to this command; earlier errors are not
                // rechecked.
                int before = Log.Count;
                last = Game.Execute(line);
                Assert.False(last.StartsWith("Error"), line + ": " + last);
                string error = Log.Skip(before).FirstOrDefault(l => l.StartsWith("Error"));
                Assert.True(error == null, line + ": " + error);
            }
            return last;
        }

        protected static GameObject Find(string path) => Shell.Find(path);
        protected static T Get<T>(string path) => Shell.Find(path).GetComponent<T>();

        public void Dispose()
        {
            Debug.Output = Console.WriteLine;
            // An IOException, such as a file still held open, is ignored so cleanup cannot fail a
            // test that passed.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
