// Stand-in for the Unity player: builds the boot objects that the first scene holds, keeps
// PlayerPrefs in a file in the working folder, and runs the frame loop at a fixed step, turning
// each line typed on standard input (Left, Right, Up, Down, Return, Escape) into that key pressed
// for one frame. It ends at the end of input or on Application.Quit. All output is the game's own.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    const int FramesAfterInput = 90;

    static void Main()
    {
        Host.SetPlayerPrefsFile(Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"));

        GameObject cameras = new GameObject("CameraManagerGlobal");
        AddCamera(cameras, "GUICamera");
        AddCamera(cameras, "PopupCamera");
        cameras.AddComponent<CameraManagerGlobal>();

        GameObject game = new GameObject("GameManager");
        game.AddComponent<GameManager>();
        game.AddComponent<AllSounds>().testSound = new List<string>(Enum.GetNames(typeof(SoundNames)));
        game.AddComponent<AdvertisementManager>();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line.Trim());
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        int framesLeft = FramesAfterInput;
        while (!Host.QuitRequested && framesLeft > 0)
        {
            string line;
            if (lines.TryTake(out line))
            {
                KeyCode key;
                if (Enum.TryParse(line + "Arrow", true, out key) || Enum.TryParse(line, true, out key)) Host.PressKey(key);
            }
            // Once input has ended, this counts down FramesAfterInput frames and then stops,
            // whereas a Unity player keeps running until it quits.
            if (lines.IsCompleted) framesLeft--;
            Host.Step(1);
            Thread.Sleep((int)(Time.fixedDeltaTime * 1000));
        }
        PlayerPrefs.Save();
    }

    static void AddCamera(GameObject parent, string name)
    {
        GameObject camera = new GameObject(name);
        camera.transform.parent = parent.transform;
        camera.AddComponent<Camera>();
    }
}
