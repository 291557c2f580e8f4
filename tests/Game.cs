using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the program (its own storage unless given one), and its commands with what
/// they printed.
/// </summary>
public class Game
{
    readonly StringWriter output = new StringWriter();
    public readonly string Storage;

    public Game(string storage = null)
    {
        Storage = storage ?? Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
        Engine.Reset();
        PlayerPrefs.Folder = Storage;
        GameStatus.instance = null;
        ADManager.instance = null;
        ADManager.ADTest = false;
        DataManager.instance = null;
        UIController.instance = null;
        GameObjManager.instance = null;
        LoadObjManager.instance = null;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        Host.Boot();
    }

    /// <summary>
    /// What was printed since the last command: at the start, or by a test's own call.
    /// </summary>
    public string Printed
    {
        get { return output.ToString(); }
    }

    /// <summary>
    /// Runs the commands, one a line; gives what they printed.
    /// </summary>
    public string Do(string commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in commands.Split('\n'))
        {
            Host.Execute(line.Trim());
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    public static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    public static double Status(string key)
    {
        return GameStatus.Instance.gameStatusData.GetNumberValue(key);
    }
}
