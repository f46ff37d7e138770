// Stand-in for the engine's host program: what a player and the device do to the game.
// Not part of the engine's own API: scenes are built in code, time and keys are fed in here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        /// <summary>One line for each thing the code asks of the device or of an outside service.</summary>
        public static readonly HostLog Log = new HostLog();

        /// <summary>Registers a scene; its build index is the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>Runs frames of Time.fixedDeltaTime until that much time has passed.</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>Starts over as a new run of the program would: no objects, scenes, prefs, time or log.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToList()) go.destroyed = true;
            Engine.objects.Clear();
            Engine.invokes.Clear();
            Engine.routines.Clear();
            scenes.Clear();
            SceneManagement.SceneManager.Clear();
            PlayerPrefs.DeleteAll();
            Input.pressed.Clear();
            Time.now = 0;
            Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            AudioListener.pause = false;
            Social.Reset();
            AndroidJavaObject.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            Log.Clear();
        }
    }

    /// <summary>A list of lines that prints each line as it is added.</summary>
    public class HostLog : Collection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            Console.WriteLine(item);
            base.InsertItem(index, item);
        }
    }
}
