// The start, in the engine's place: the scenes as the editor set them up, the frames and the input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public static class Program
{
    public static GameObject menu;
    public static ClickCard game;
    public static GameObject cube;
    public static VideoPlayer player;

    /// <summary>
    /// Each input line runs one frame in Type plus 59 in Run, so at 60 frames a second every print
    /// comes one simulated second after the last.
    /// </summary>
    public static void Main(string[] args)
    {
        AddScenes();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Start");
        Run(60);
        Print();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Type(line);
            Run(59);
            Print();
        }
    }

    /// <summary>
    /// LoadScene calls a builder anew on every load, so each load gets fresh objects; the tests
    /// call this too before loading.
    /// </summary>
    public static void AddScenes()
    {
        SceneManager.scenes["Start"] = () => new[] { new GameObject("StartUp").AddComponent<StartUp>().gameObject };
        SceneManager.scenes["Game"] = Game;
        SceneManager.scenes["Video"] = Video;
    }

    static GameObject[] Game()
    {
        // At z -10 the camera's rays reach objects on the z 0 plane, because Raycast only hits
        // objects at or beyond the ray's z.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        // The board is dealt at x -8..0 and y 1..-5 under the stack: this centres it on the camera.
        var stack = new GameObject("CardStack");
        stack.transform.position = new Vector3(4, 2, 0);
        menu = new GameObject("MenuHUD");
        menu.AddComponent<Menu>();
        // While the menu is inactive, SceneManager.Active skips it, so its script gets no calls.
        menu.SetActive(false);

        // The card is not returned as a root, so it stays a template reached only through
        // game.CardGO: its scripts never run and Raycast never hits it.
        var card = new GameObject("Card") { tag = "Card" };
        card.AddComponent<BoxCollider>();
        card.AddComponent<Animator>();
        card.AddComponent<MemoryCard>();
        // The order fixes the child indices used below and in the tests: 1 is Face and 3 is Sound.
        foreach (var part in new[] { "Back", "Face", "Frame", "Sound" })
        {
            new GameObject(part).transform.SetParent(card.transform, false);
        }
        card.transform.GetChild(1).gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        card.transform.GetChild(3).gameObject.AddComponent<AudioSource>();

        var board = new GameObject("Board");
        game = board.AddComponent<ClickCard>();
        game.CardGO = card;
        game.CardStackGO = stack;
        game.MenuHUD = menu;
        game.ExplosionFX = new GameObject("ExplosionFX");
        game.ExplosionStarFX = new GameObject("ExplosionStarFX");
        // There are twenty motifs; the tests find ten of them on the board, never motif19.
        game.cardMotive = Enumerable.Range(0, 20).Select(i => new Texture { name = "motif" + i }).ToArray();
        return new[] { camera, stack, menu, board };
    }

    static GameObject[] Video()
    {
        cube = new GameObject("Cube");
        cube.AddComponent<MeshRenderer>();
        cube.AddComponent<VideoTest>().cube = cube;
        var screen = new GameObject("Video Player");
        player = screen.AddComponent<VideoPlayer>();
        var setup = screen.AddComponent<VideoPlayerSetup>();
        setup.clip = new VideoClip { name = "Intro" };
        setup.playOnAwake = setup.waitForFirstFrame = setup.loop = true;
        return new[] { cube, screen };
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            SceneManager.Frame();
        }
    }

    // One frame with the line's input: "X Y" clicks that screen pixel, "restart" the menu's button,
    // "seek T" drags the slider, other text clicks the GUI control of that name.
    public static void Type(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "seek" && float.TryParse(words[1], out var seconds))
        {
            GUILayout.slider = seconds;
        }
        else if (words.Length == 2 && float.TryParse(words[0], out var x) && float.TryParse(words[1], out var y))
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.leftButton = true;
        }
        else if (line == "restart")
        {
            // Restart bypasses the GUI and calls the game directly; both fields stay null until
            // the Game scene has been built.
            menu?.SetActive(false);
            game?.RestartGame();
        }
        else
        {
            GUILayout.clicked = line;
        }
        // Only this one frame sees the input; clearing it afterwards keeps the following Run
        // frames from repeating it.
        SceneManager.Frame();
        Input.leftButton = false;
        GUILayout.clicked = null;
        GUILayout.slider = null;
    }

    static void Print()
    {
        // cube keeps its value after other scenes load, so membership in roots, not a null check,
        // tells whether the Video scene is shown.
        if (SceneManager.roots.Contains(cube))
        {
            var movie = (WebGLMovieTexture)cube.GetComponent<MeshRenderer>().material.mainTexture;
            var turn = cube.transform.eulerAngles;
            Console.WriteLine($"movie {movie.time:0.00} of {movie.duration:0.00} s, loop {movie.loop}; cube turned {turn.x:0} {turn.y:0} {turn.z:0}");
            Console.WriteLine($"player: {player.clip.name}, {player.source}, playOnAwake {player.playOnAwake}, waitForFirstFrame {player.waitForFirstFrame}, loop {player.isLooping}, playing {player.isPlaying}");
            return;
        }
        foreach (var card in SceneManager.Active().Where(o => o.tag == "Card"))
        {
            // This is the pixel that Type takes back to click the card: at 1280x720 one world unit
            // is 72 pixels, so a card at world (-4, 3) prints as 352 576.
            var pixel = Camera.main.WorldToScreenPoint(card.transform.position);
            // A card in CardRotationBack prints as face down.
            var up = card.GetComponent<Animator>().state == "CardRotation";
            Console.WriteLine($"card at {pixel.x:0} {pixel.y:0}: {(up ? card.GetComponent<MemoryCard>().Symbol : "face down")}");
        }
        Console.WriteLine(menu.activeSelf ? "menu shown" : "menu hidden");
    }
}
