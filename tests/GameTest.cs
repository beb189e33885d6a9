/*
 * Base for the xunit cases. Its constructor wipes the game's static state, resets the engine,
 * captures console output and builds the scene. Its helpers then drive frames, windows and
 * purchases through the game's own entry points. Tests run one at a time because every case
 * rewrites the same statics and the shared Console.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClientCore;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each case starts fresh: no static instance, an empty engine, the scene built anew.</summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        var game = typeof(IapManager).Assembly;
        // Every non-generic game type, plus AndroidInAppPurchaseManager, loses its static fields.
        // For concrete types with a parameterless constructor, the TSingleton closed over that
        // type is wiped too, so each Singleton starts empty.
        foreach (var type in game.GetTypes().Where(t => !t.ContainsGenericParameters).Append(typeof(AndroidInAppPurchaseManager)))
        {
            ClearStatics(type);
            if (type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract)
                ClearStatics(typeof(TSingleton<>).MakeGenericType(type));
        }
        Engine.Reset();
        // Console is redirected before the scene is built, so lines written while building also
        // land in output for Assert.Contains.
        Console.SetOut(output);
        Scene.Build();
    }

    static void ClearStatics(Type type)
    {
        // Readonly and const fields are skipped, since they cannot be reassigned this way.
        foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
            field.SetValue(null, null);
    }

    protected static PlayerData Player { get { return PlayerData.instance; } }

    protected static void Frames(int count = 1)
    {
        // Each frame advances the engine by the scene's frame time, so a frame count in a test
        // stands for an amount of elapsed time.
        for (int i = 0; i < count; i++) Engine.Frame(Scene.FrameTime);
    }

    protected static T Window<T>(string name)
    {
        return TSingleton<UIManagerT>.Singleton.ShowWindow(name).GetGameObject().GetComponent<T>();
    }

    /// <summary>Shows a window, as a menu button would, and runs a frame so that it starts.</summary>
    protected static void Open(string window)
    {
        Window<WWindow>(window);
        Frames();
    }

    protected static T Part<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static string Text(string path)
    {
        return Part<UnityEngine.UI.Text>(path).text;
    }

    protected static bool Active(string path)
    {
        return GameObject.Find(path).activeSelf;
    }

    /// <summary>Buys an item through IapManager and the billing stand-in, paid or not.</summary>
    protected static void Buy(int id, bool pays)
    {
        AndroidInAppPurchaseManager.Client.pays = pays;
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(id));
        Frames(4);
    }

    protected static void ClosePayBack()
    {
        Part<UICommonWnd>("PayBackWindowPanel").OnClose();
    }
}
