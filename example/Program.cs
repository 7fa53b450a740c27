// Plays the host's part, as the Unity engine would: builds a level scene from the game's classes, feeds it a
// player's input read from standard input, and prints the scene as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Talteto;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    static readonly Dictionary<char, Color> colours = new Dictionary<char, Color>
    {
        ['R'] = new Color(1, 0, 0), ['G'] = new Color(0, 1, 0), ['B'] = new Color(0, 0, 1), ['Y'] = new Color(1, 1, 0),
        ['O'] = new Color(1, 0.5f, 0), ['P'] = new Color(0.5f, 0, 1), ['C'] = new Color(0, 1, 1), ['W'] = new Color(1, 1, 1),
    };
    static TextWriter output;
    static List<string> cupsGiven;
    static string channel;
    static List<GameObject> cups, panels;
    static GameObject gameManager, sky;
    static MenusManager menus;

    public static void Main(string[] args)
    {
        Start(args, Console.Out);
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Usage: [--scene NAME] [--channel SYMBOL] [--android] CUP...; a cup is its colour letters, bottom first, or '-'.</summary>
    public static void Start(string[] args, TextWriter log)
    {
        Engine.Reset(output = log, typeof(GameManager).Assembly);
        var options = new Dictionary<string, string>();
        cupsGiven = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--android") options["android"] = "";
            else if (args[i].StartsWith("--")) options[args[i].Substring(2)] = args[++i];
            else cupsGiven.Add(args[i] == "-" ? "" : args[i]);
        }
        options.TryGetValue("channel", out channel);
        Application.platform = options.ContainsKey("android") ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Application.identifier = "com.example.cupsort";
        Application.companyName = "Example Games";
        SceneManager.scenes = Enumerable.Range(1, 100).Select(n => n.ToString()).ToArray();
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(options.GetValueOrDefault("scene", "1"));
        Engine.Frame();
    }

    static void Build(Scene scene)
    {
        var sdk = new GameObject("SDK Manager").AddComponent<SDKManager>();
        sdk.backButtonCooldown = 2;
        if (channel != null) sdk.symbol = channel;
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();

        gameManager = new GameObject("Game Manager");
        gameManager.AddComponent<AudioSource>();
        var game = gameManager.AddComponent<GameManager>();
        game.Putting = new AudioClip { name = "Putting" };
        game.Succeed = new AudioClip { name = "Succeed" };
        game.CupsLayer = 1 << 6;
        game.Cups = new List<CupsManager>();
        cups = new List<GameObject>();
        foreach (var balls in cupsGiven)
        {
            var cup = new GameObject("Cup " + cups.Count) { tag = "Cup", layer = 6 };
            cup.transform.position = new Vector3(2 * cups.Count, 0);
            cup.AddComponent<BoxCollider>();
            game.Cups.Add(cup.AddComponent<CupsManager>());
            for (int i = 0; i < balls.Length; i++)
            {
                var ball = new GameObject(balls[i].ToString()) { tag = "Sphere" };
                ball.transform.position = new Vector3(cup.transform.position.x, 0.45f + 0.4f * i);
                ball.AddComponent<MeshRenderer>().material.color = colours[balls[i]];
                ball.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
                ball.transform.SetParent(cup.transform);
            }
            cups.Add(cup);
        }
        panels = new List<GameObject> { new GameObject("Confetti"), new GameObject("Completed Menu") };
        panels.ForEach(p => p.SetActive(false));
        game.ConeffetiPartical = panels[0];
        game.CompletedMenu = panels[1];

        menus = new GameObject("Menus Manager").AddComponent<MenusManager>();
        menus.nextLevel = (int.Parse(scene.name) + 1).ToString();
        menus.LevelText = new GameObject("Level Text").AddComponent<Text>();
        menus.SoundButton = new GameObject("Sound Button");
        new GameObject("Frame").transform.SetParent(menus.SoundButton.transform);
        var icon = new GameObject("Icon");
        icon.AddComponent<Image>();
        icon.transform.SetParent(menus.SoundButton.transform);
        menus.TurnOn = new Sprite { name = "TurnOn" };
        menus.TurnOff = new Sprite { name = "TurnOff" };
        if (scene.buildIndex == 0)
        {
            panels.Add(menus.title = new GameObject("Title"));
            panels.Add(new GameObject("Consent Panel"));
            panels[3].AddComponent<TiaoKuan>();
        }
        new GameObject("Pause Button").AddComponent<PauseAD>();
        sky = new GameObject("Sky");
        sky.AddComponent<MeshFilter>();
        sky.AddComponent<MeshRenderer>();
        sky.AddComponent<GradientSkyObject>();
    }

    /// <summary>tap X Y | key KEY | click OBJECT.METHOD [TEXT] | wait SECONDS | show</summary>
    public static void Command(string line)
    {
        var words = line.Split(' ');
        var click = Regex.Match(line, @"^click (.+?)\.(\w+)(?: (.*))?$");
        if (words[0] == "tap") Input.Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (words[0] == "key") Input.Press(Enum.Parse<KeyCode>(words[1]));
        else if (click.Success)
        {
            var component = GameObject.Find(click.Groups[1].Value)?.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(click.Groups[2].Value) != null);
            if (component == null) { output.WriteLine("no such method: " + line); return; }
            Engine.Call(component, click.Groups[2].Value, click.Groups[3].Value);
        }
        else if (words[0] == "wait")
        {
            for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 1; i--) Engine.Frame();
        }
        else if (words[0] == "show") { Show(); return; }
        else { output.WriteLine("unknown command: " + line); return; }
        Engine.Frame();
    }

    static string Ball(Transform ball) => ball.gameObject.name + " " + ball.position.y.ToString("0.##", CultureInfo.InvariantCulture);

    static string Balls(Transform t) => t.childCount == 0 ? "none" : string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => Ball(t.GetChild(i))));

    static void Show()
    {
        var scene = SceneManager.GetActiveScene();
        output.WriteLine("scene " + scene.name + " (build index " + scene.buildIndex + ")");
        cups.ForEach(c => output.WriteLine(c.name + " (" + c.tag + "): " + Balls(c.transform)));
        output.WriteLine("held: " + Balls(gameManager.transform));
        output.WriteLine("label: " + menus.LevelText.text);
        var icon = menus.SoundButton.transform.GetChild(1).GetComponent<Image>().sprite;
        output.WriteLine("sound: " + (icon ? icon.name : "none") + ", volume " + gameManager.GetComponent<AudioSource>().volume);
        output.WriteLine("panels: " + string.Join(", ", panels.Select(p => p.name + (p.activeSelf ? " on" : " off"))));
        var mesh = sky.GetComponent<MeshFilter>().mesh;
        output.WriteLine("sky: " + (mesh ? mesh.vertices.Length + " vertices, colours " + string.Join(", ", mesh.colors.Select(c => FormattableString.Invariant($"{c.r:0.##} {c.g:0.##} {c.b:0.##}"))) : "none"));
    }
}
