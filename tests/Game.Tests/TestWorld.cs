using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts each test on an empty engine with its own persistent data folder.
public static class TestWorld
{
    public static string Start()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Engine.SetPaths(dir, dir);
        // the game's own caches of its save and data files, as a new process starts without them
        GALMEZA.Game.SaveLoadModule.SaveController.DropCache();
        GALMEZA.Game.DataBase.DataBaseManager.DropDataServiceCache();
        return dir;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(0.02f);
    }

    // Sets a serialized field the way scene data would.
    public static void Set(object target, string field, object value)
    {
        var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        f.SetValue(target, value);
    }

    // A scene built in code, loaded as the first scene of the player.
    public static void Scene(string name, Action build)
    {
        Engine.RegisterScene(name, build);
        Engine.LoadFirstScene(name);
    }
}
