using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the example's host does and types its commands.</summary>
public static class Game
{
    public static StringWriter Output { get; private set; }

    /// <summary>What the scripts print, and the log.</summary>
    public static StringWriter Log { get; private set; }

    public static void Start(string scene, Action settings = null)
    {
        Log = new StringWriter();
        Console.SetError(Log);
        Engine.Reset();
        settings?.Invoke();
        Output = new StringWriter();
        Host.Start(scene, Output);
    }

    public static void Type(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command, Output);
        }
    }

    public static T Script<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>(true)[0];

    public static GameObject Find(string name) => Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.name == name).gameObject;

    /// <summary>A field as the Inspector shows it, private ones too.</summary>
    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
    }
}
