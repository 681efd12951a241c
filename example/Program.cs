using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: builds in code the scene that Unity's scene file would hold, runs frames, turns typed
/// commands into taps and prints the screen.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;
    private static readonly float[] Lanes = { -150, -50, 50, 150 };

    public static MainControlScript Controller
    {
        get { return UnityEngine.Object.FindObjectsOfType<MainControlScript>()[0]; }
    }

    public static void Main()
    {
        Load();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Registers the scene, loads it and runs its first frame.
    /// </summary>
    public static void Load()
    {
        SceneManager.Register(BuildScene);
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out var lane) && lane >= 0 && lane < 4)
            Tap(lane);
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out var seconds))
            Wait(seconds);
        else if (words.Length == 1 && words[0] == "restart")
            Restart();
        else
            Console.WriteLine("Commands: tap LANE (0 to 3), wait SECONDS, restart");
    }

    /// <summary>
    /// The event system's part: taps the lowest tile in view in that lane that takes a tap, then runs one frame.
    /// </summary>
    public static void Tap(int lane)
    {
        var tile = TilesInView().Where(t => Lane(t) == lane && t.GetComponent<Image>().raycastTarget
            && t.GetComponent<Button>().interactable && Controller.TheMainUICanvas.GetComponent<CanvasGroup>().blocksRaycasts).LastOrDefault();
        if (tile != null)
            tile.disablebutton();
        Engine.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / FrameTime); i++)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The dead canvas's button, which takes a tap only while that canvas shows.
    /// </summary>
    public static void Restart()
    {
        if (Controller.DeadCanvas.activeInHierarchy)
            Controller.StartOver();
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The tiles in view, top row first, one row a line: # a tile to tap, o a tapped tile, . empty; then the texts that show.
    /// </summary>
    public static string Screen()
    {
        var lines = TilesInView().Select(t => string.Join(" ", Enumerable.Range(0, 4)
            .Select(i => i != Lane(t) ? "." : t.GetComponent<Button>().interactable ? "#" : "o")));
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + ": " + t.text);
        return string.Join(Environment.NewLine, lines.Concat(texts)) + Environment.NewLine;
    }

    private static IEnumerable<ScriptForKeys> TilesInView()
    {
        var camera = Camera.main.transform.position.y;
        return UnityEngine.Object.FindObjectsOfType<ScriptForKeys>().Where(t => Math.Abs(t.transform.position.y - camera) <= 5)
            .OrderByDescending(t => t.transform.position.y);
    }

    public static int Lane(ScriptForKeys tile)
    {
        return Array.IndexOf(Lanes, ((RectTransform)tile.transform).anchoredPosition.x);
    }

    private static void BuildScene()
    {
        // The canvas is scaled so that 127.1 UI units, the gap between tiles, make 2.45 world units.
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasGroup));
        var scale = 2.45f / 127.1f;
        canvas.transform.localScale = new Vector3(scale, scale, scale);
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var tile = new GameObject("Tile", typeof(RectTransform), typeof(Button), typeof(Image), typeof(Animator), typeof(ScriptForKeys));
        tile.transform.SetParent(prefabs.transform, false);
        tile.GetComponent<ScriptForKeys>().IDFOrTheTiles = 1;
        tile.GetComponent<ScriptForKeys>().taskaskurmire = tile;

        var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(MainControlScript));
        camera.transform.localPosition = new Vector3(0, 0, -10);
        var main = camera.GetComponent<MainControlScript>();
        main.TheTiles = tile;
        main.WhereSpawnXTiles = Lanes;
        main.TheMainUICanvas = canvas;
        main.MuzikosGrotuvas = new GameObject("Music", typeof(AudioSource));
        main.SoundAfterDeath = new AudioClip { name = "the death sound" };
        main.CanvasWhilePlaying = new GameObject("CanvasWhilePlaying");
        main.InGameScore = Label("Score", main.CanvasWhilePlaying, "0");
        main.StartTextWhichDisapears = Label("Start", main.CanvasWhilePlaying, "tap a tile").gameObject;
        main.DeadCanvas = new GameObject("DeadCanvas");
        main.DeadCanvasScore = Label("Your score", main.DeadCanvas, "");
        main.DeadCanvasBestScore = Label("Best score", main.DeadCanvas, "");
        main.MessageBoard = new GameObject("MessageBoard");
        main.IsejimoMyg = Label("Exit", main.MessageBoard, "X").gameObject;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        var label = new GameObject(name, typeof(Text));
        label.transform.SetParent(parent.transform, false);
        label.GetComponent<Text>().text = text;
        return label.GetComponent<Text>();
    }
}
