// Example host: does the part of the engine's scenes and player, which this repository does not
// hold. It builds the Menu (0) and Game (1) scenes in code from the game's classes, wiring their
// public fields as a scene would, runs frames on typed lines and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.FormattableString;

/// <summary>
/// All state here and in the engine is static, so Start must run before Handle or Screen, and
/// calling it again throws away the running scene.
/// </summary>
public static class Host
{
    // The running scene's buttons: the object that shows each one, and what a click calls.
    private static readonly Dictionary<string, (GameObject shown, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // Quitting is checked before each read, so no further line is read after a quit button;
        // end of input also ends the loop.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Console.Write(Handle(line));
        }
    }

    public static void Start()
    {
        // Reset comes first so a restart drops the old objects, time and held keys. The builders
        // must be registered before LoadScene(0) calls one. No behaviour gets Awake or Start until
        // the first frame or click.
        Engine.Reset();
        SceneManager.builders[0] = BuildMenu;
        SceneManager.builders[1] = BuildGame;
        SceneManager.LoadScene(0);
    }

    // "KEYS FRAMES" holds the keys, joined by + or - for none, for that many frames; "click NAME"
    // presses a button that the screen shows. Returns what the screen shows then, or the usage.
    public static string Handle(string line)
    {
        // Empty entries are dropped, so extra spaces between the words are accepted.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a button whose object is active counts: "click resume" before pausing fails here
        // and falls through to the usage text.
        if (words.Length == 2 && words[0] == "click" && Shown().Contains(words[1]))
        {
            // Behaviours built since the last frame get Awake and Start first, so a click typed
            // right after a scene loads finds them set up.
            Engine.StartPending();
            buttons[words[1]].press();
        }
        else if (words.Length == 2 && int.TryParse(words[1], out int frames) && Keys(words[0]) is KeyCode[] keys)
        {
            // The same keys are held for every frame, so GetKeyDown sees a press only in the
            // first: "X 10" is one press held for ten frames. A count of zero or less runs no
            // frame and still returns the screen.
            for (int i = 0; i < frames; i++) Engine.Frame(keys);
        }
        else
        {
            return "usage: KEYS FRAMES, keys among " + string.Join(" ", Enum.GetNames<KeyCode>())
                + " joined by +, or - for none (D 60, Q+S 10, X 500, - 100); or click " + string.Join("|", Shown()) + "\n";
        }
        return Screen();
    }

    private static KeyCode[] Keys(string word)
    {
        if (word == "-") return new KeyCode[0];
        // Each name is matched to a KeyCode name ignoring case, so "q+s" gives Q and S. One
        // unknown or empty name, as in "Q+", makes the whole word null and the line a usage.
        string[] names = word.Split('+').Select(k => Enum.GetNames<KeyCode>().FirstOrDefault(n => n.Equals(k, StringComparison.OrdinalIgnoreCase))).ToArray();
        return names.Contains(null) ? null : names.Select(Enum.Parse<KeyCode>).ToArray();
    }

    private static IEnumerable<string> Shown() => buttons.Keys.Where(b => buttons[b].shown.activeInHierarchy);

    public static string Screen()
    {
        // Invariant keeps "." as the decimal mark in any culture, so tests can match the text; any
        // index but 0 reads Game.
        StringBuilder screen = new StringBuilder(Invariant($"{(SceneManager.current == 0 ? "Menu" : "Game")} scene, time scale {Time.timeScale}, buttons: {string.Join(" ", Shown())}\n"));
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            // Line breaks become " | " so each text stays on one line; alpha is shown only when it
            // is below 1.
            if (o.GetComponent<Text>() is Text text)
                screen.Append(Invariant($"  {o.name}: {text.text.Replace("\n", " | ")}{(text.color.a < 1 ? Invariant($" (alpha {text.color.a:0.00})") : "")}\n"));
            if (o.GetComponent<Image>() is Image image)
                screen.Append(Invariant($"  {o.name}: width {image.rectTransform.rect.width:0.##}\n"));
            if (o.GetComponent<AsteroidScript>() != null || o.GetComponent<SpaceStationScript>() != null)
                screen.Append(Invariant($"  {o.name} at ({o.position.x:0.##}, {o.position.y:0.##})\n"));
            if (o.GetComponent<PlayerScript>() is PlayerScript ship)
                screen.Append(Invariant($"  {o.name} at ({o.position.x:0.00}, {o.position.y:0.00}), rotation {o.GetComponent<Rigidbody2D>().rotation}, on: {On(ship)}\n"));
        }
        return screen.ToString();
    }

    /// <summary>
    /// The order is fixed as music, motor, mining, thrusters; only the right smoke stands for the
    /// thrusters.
    /// </summary>
    private static string On(PlayerScript ship)
    {
        List<string> on = new List<string>();
        if (Playing(ship.backgroundMusic)) on.Add("music");
        if (Playing(ship.motorAudio)) on.Add("motor");
        if (Playing(ship.miningAudio)) on.Add("mining");
        if (!ship.SmokeRight.isStopped) on.Add("thrusters");
        return on.Count == 0 ? "nothing" : string.Join(" ", on);
    }

    private static bool Playing(GameObject sound) => sound.activeInHierarchy && sound.GetComponent<AudioSource>().isPlaying;

    public static void BuildMenu()
    {
        // LoadScene clears the engine's objects but not this table, so each builder empties it
        // first; otherwise the other scene's buttons, whose objects still read as active, would
        // stay clickable.
        buttons.Clear();
        GameObject audio = Audio("AudioListener", null, null);
        GameObject rules = new GameObject("RulesPanel");
        Label("Rules", rules, "Fly with ZQSD or the arrows and mine asteroids with X. Sell the ore at the station with V, and upgrade there: K cargo, L laser, M selling price.");
        // Hidden at build, so "close" appears only after "rules".
        rules.SetActive(false);
        GameObject menuObject = new GameObject("Menu");
        SceneScript menu = menuObject.AddComponent<SceneScript>();
        menu.audioListener = audio;
        menu.gameRulesPanel = rules;
        menu.clic = Clip("click");
        buttons["play"] = (menuObject, () => menu.sceneSwitcher(1));
        buttons["rules"] = (menuObject, menu.gameRules);
        buttons["close"] = (rules, menu.closeGameRules);
        buttons["quit"] = (menuObject, menu.exitGame);
    }

    // The ship starts at the origin; the station is to the right (D), asteroids of class 1 up (Z),
    // 3 left (Q) and 2 down (S), each 10 units away.
    public static void BuildGame()
    {
        buttons.Clear();
        GameObject audio = Audio("AudioListener", null, null);
        AudioClip click = Clip("click");

        GameObject hud = new GameObject("InGameUI");
        Label("Money", hud, "").gameObject.tag = "MoneyAmount";
        Label("Cargo", hud, "").gameObject.tag = "RessourceAmount";
        Image cargoBar = Mask("StarBarCargo", hud);
        cargoBar.gameObject.AddComponent<StarBarCargo>().mask = cargoBar;
        Image ecoBar = Mask("StarBarEco", hud);
        ecoBar.gameObject.AddComponent<StarBarEco>().mask = ecoBar;
        Image laserBar = Mask("StarBarLaser", hud);
        laserBar.gameObject.AddComponent<StarBarLaser>().mask = laserBar;

        // Radius 0.5 and not a trigger. A trigger pair touches when the centres are closer than
        // the two radii summed, so the ship meets a 5.5 zone below 6 units and the station's 3
        // below 3.5.
        GameObject ship = Body("Ship", null, 0, 0, 0.5f, false, "Default");
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<AudioSource>();
        PlayerScript player = ship.AddComponent<PlayerScript>();
        player.SmokeRight = new GameObject("SmokeRight", ship).AddComponent<ParticleSystem>();
        player.SmokeLeft = new GameObject("SmokeLeft", ship).AddComponent<ParticleSystem>();
        player.miningAudio = Audio("MiningAudio", ship, Clip("mining"));
        player.motorAudio = Audio("MotorAudio", ship, Clip("motor"));
        player.backgroundMusic = Audio("BackgroundMusic", null, Clip("music"));
        // Started at build time, which prints the first "♪ music" line before any frame.
        player.backgroundMusic.GetComponent<AudioSource>().Play();
        player.motorBlast = Clip("blast");
        player.upgradeSound = Clip("upgrade");
        player.deniedSound = Clip("denied");
        player.sellSound = Clip("sell");
        player.RessourceTextGO = Label("ActionText", null, "").gameObject;
        player.RessourceTextGO.SetActive(false);

        // One box is shared by the station, all three asteroid zones and the manager, as
        // ressourcePannel.
        GameObject dialogBox = new GameObject("DialogBox");
        Label("DialogText", dialogBox, "");
        dialogBox.SetActive(false);
        // NameToLayer numbers a layer name the first time it is used, so any later
        // GetMask("Station") gets the same bit.
        Body("Station", null, 10, 0, 3, true, "Station").AddComponent<SpaceStationScript>().dialogBox = dialogBox;
        Asteroid(1, 0, 10, dialogBox);
        Asteroid(3, -10, 0, dialogBox);
        Asteroid(2, 0, -10, dialogBox);

        GameObject intro = Label("IntroText", null, "Mine the asteroids, sell the ore at the station and upgrade your ship!").gameObject;
        intro.AddComponent<IntroText>();

        GameObject canvas = new GameObject("Canvas");
        // Whether a button shows depends only on its object: pause shows through this label, and
        // the other three show through the panel, which starts hidden.
        GameObject pauseBtn = Label("PauseButton", canvas, "Pause").gameObject;
        GameObject pausePannel = new GameObject("PausePanel", canvas);
        Label("PauseText", pausePannel, "Paused");
        pausePannel.SetActive(false);
        CanvasManager manager = canvas.AddComponent<CanvasManager>();
        manager.pauseBtn = pauseBtn;
        manager.pausePannel = pausePannel;
        manager.inGameUI = hud;
        manager.introText = intro;
        manager.actionText = player.RessourceTextGO;
        manager.ressourcePannel = dialogBox;
        manager.audioListener = audio;
        manager.clic = click;
        SceneScript scenes = canvas.AddComponent<SceneScript>();
        scenes.audioListener = audio;
        scenes.clic = click;
        buttons["pause"] = (pauseBtn, manager.PausePlay);
        buttons["resume"] = (pausePannel, manager.PausePlay);
        buttons["menu"] = (pausePannel, () => scenes.sceneSwitcher(0));
        buttons["quit"] = (pausePannel, scenes.exitGame);
    }

    // An asteroid, and its zone: a larger trigger whose edge is as far from the ship as its laser reaches.
    private static void Asteroid(int classAsteroid, float x, float y, GameObject dialogBox)
    {
        GameObject asteroid = Body("Asteroid" + classAsteroid, null, x, y, 1, false, "Asteroid");
        asteroid.AddComponent<AsteroidScript>().classAsteroid = classAsteroid;
        // The zone is a child placed at the asteroid's own coordinates, because positions are
        // world positions. As a child it is removed in the frame its asteroid is destroyed. From
        // the origin, 5.5 plus the ship's 0.5 puts the zone's reach 4 units out toward an asteroid
        // 10 away.
        AsteroidZoneScript zone = Body("AsteroidZone" + classAsteroid, asteroid, x, y, 5.5f, true, "Default").AddComponent<AsteroidZoneScript>();
        zone.dialogBox = dialogBox;
        zone.destroySound = Clip("destroy");
    }

    private static GameObject Body(string name, GameObject parent, float x, float y, float radius, bool trigger, string layer)
    {
        GameObject body = new GameObject(name, parent) { position = new Vector2(x, y), layer = LayerMask.NameToLayer(layer) };
        CircleCollider2D collider = body.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return body;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = new GameObject(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A star bar's mask, 100 wide when full.
    private static Image Mask(string name, GameObject parent)
    {
        Image mask = new GameObject(name, parent).AddComponent<Image>();
        // rectTransform returns a class and rect is a field, so this sets the stored width in
        // place.
        mask.rectTransform.rect.width = 100;
        return mask;
    }

    private static GameObject Audio(string name, GameObject parent, AudioClip clip)
    {
        GameObject sound = new GameObject(name, parent);
        sound.AddComponent<AudioSource>().clip = clip;
        return sound;
    }

    /// <summary>
    /// Only the name is set; it is what Play and PlayOneShot print after "♪ ", and the tests count
    /// those lines.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };
}
