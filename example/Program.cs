// Starts the game as the Unity engine would: sets the wallet stand-in's account, loads the first
// scene and runs frames of 1/30 s, then takes typed clicks ("<Method> [argument]") and "wait <seconds>".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using gg.now.wallet.Sdk;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Game time per frame; Engine.Step rounds seconds into frames, so "wait 1" runs 30 frames and
    /// the start-up 0.5 s runs 15.
    /// </summary>
    const float FrameLength = 1 / 30f;

    public static void Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: dotnet run --project example -- <user name> <wallet address>");
            return;
        }
        NowGGWalletSdkManager.Instance.UserName = args[0];
        NowGGWalletSdkManager.Instance.WalletAddress = args[1];
        // Start takes the path from the current value, which this assignment then replaces with
        // the loopback address.
        Constants.NftPurchaseEndpoint = NftPurchaseEndpoint.Start();
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        Engine.Step(0.5f, FrameLength);
        PrintScene();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The method name and the rest as one argument: "X a b" passes "a b".
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "wait" && float.TryParse(words.ElementAtOrDefault(1), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Engine.Step(seconds, FrameLength);
            else Click(words[0], words.Length > 1 ? words[1] : null);
            Engine.Step(FrameLength, FrameLength);
            PrintScene();
        }
    }

    // Calls the public method of that name on a script of an active object, as a button would.
    static void Click(string methodName, string argument)
    {
        // The first active script in creation order that declares the method wins; DeclaredOnly
        // keeps inherited members such as MonoBehaviour.Invoke out.
        foreach (MonoBehaviour script in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (method == null) continue;
            // A one-parameter method gets the argument as typed, or null if none was typed.
            try { method.Invoke(script, method.GetParameters().Length == 1 ? new object[] { argument } : null); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
            return;
        }
        Console.WriteLine("No script on the screen has a method " + methodName);
    }

    static void PrintScene()
    {
        Console.WriteLine("[" + Engine.LoadedScene + "]");
        // Indented two more spaces per ancestor; shows the text, or else the sprite name in
        // brackets.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string indent = "  ";
            for (GameObject p = o.parent; p != null; p = p.parent) indent += "  ";
            TMP_Text text = o.GetComponent<TMP_Text>();
            Image image = o.GetComponent<Image>();
            Console.WriteLine(indent + o.name + (text != null ? ": " + text.text : image != null ? ": [" + image.sprite?.name + "]" : ""));
        }
    }
}
