using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world; Boot() builds what the first scene holds, as stubs/Player does.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        GameManager.curPanel = PanelType.TitleScreen;
        GameManager.canClick = false;
        GameManager.canMove = true;
        GameManager.canParse = true;
        GameManager.canExit = true;
        GameManager.buttonIndex = 0;
        GameManager.boxButtonList.Clear();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    protected static GameManager Boot(int frames = 40)
    {
        GameObject cameras = new GameObject("CameraManagerGlobal");
        foreach (string name in new[] { "GUICamera", "PopupCamera" })
        {
            GameObject camera = new GameObject(name);
            camera.transform.parent = cameras.transform;
            camera.AddComponent<Camera>();
        }
        cameras.AddComponent<CameraManagerGlobal>();

        GameObject game = new GameObject("GameManager");
        GameManager manager = game.AddComponent<GameManager>();
        game.AddComponent<AllSounds>().testSound = new List<string>(Enum.GetNames(typeof(SoundNames)));
        game.AddComponent<AdvertisementManager>();
        Host.Step(frames);
        return manager;
    }
}
