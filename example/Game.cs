// The start's host: builds the game's scene in code, as Unity's scene file would, with placeholder
// sprites and clips, then runs frames and turns typed commands into the clicks and contacts that
// the engine would deliver. Every value of the state line is read from the scene's own objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static System.FormattableString;
using Object = UnityEngine.Object;

public class Game
{
    public const float FrameSeconds = 1f / 32;

    // Assets: made once for a start; a scene load never wakes, updates or destroys them.
    private readonly List<Sprite> _backgrounds = new[] { "Forest", "Desert", "Cave", "Night" }.Select(name => new Sprite { name = name }).ToList();
    private readonly List<AudioClip> _clips = new[] { "Theme1", "Theme2" }.Select(name => new AudioClip { name = name }).ToList();
    private readonly AudioMixer _mixer = new AudioMixer { name = "Mixer" };
    private readonly List<Skin> _skins = new List<Skin>();
    private readonly GameObject _coinPrefab = new GameObject("Coin");
    private readonly GameObject _skinItemPrefab = new GameObject("SkinItem");
    private readonly List<GameObject> _obstaclePrefabs = new List<GameObject> { Obstacle("Cactus"), Obstacle("Slime"), Obstacle("Projectile") };
    private readonly List<GameObject> _slimePrefabs = new List<GameObject> { Obstacle("GreenSlime"), Obstacle("BlueSlime") };
    private readonly List<GameObject> _projectilePrefabs = new List<GameObject> { Obstacle("Arrow"), Obstacle("Rock") };

    // The scene's objects that the host drives and reads.
    public Score Score;
    public GameObject Player, StartCamera, MainCamera, StartMenu, ScoreText, PausePanel;
    public TMP_Text MoneyText;
    public SpriteRenderer Background;
    public AudioSource MusicSource;
    public Spawner Spawner;
    public Transform Obstacles, SkinItems;
    public Destroyer Destroyer;
    public Button PlayButton, MenuButton;
    public Shop Shop;
    public Slider MusicSlider;
    public Toggle MusicToggle;
    public PauseScript PauseScript;
    public ContinueScript ContinueScript;
    public DeletSave DeletSave;

    public Game(string playerPrefsFile)
    {
        // A new start of the game: its time runs at the normal rate and its saved data is read anew.
        Time.timeScale = 1f;
        PlayerPrefs.FilePath = playerPrefsFile;
        var prices = new[] { 0, 2, 4, 6, 8 };
        var names = new[] { "Default", "Knight", "Mage", "Archer", "Archer2" };
        for (int i = 0; i < names.Length; i++)
        {
            _skins.Add(Set(new Skin { name = names[i], Name = names[i], Sprite = new Sprite { name = names[i] } }, "_price", prices[i]));
        }
        _coinPrefab.AddComponent<Collider2D>();
        _coinPrefab.AddComponent<Coin>();
        var item = _skinItemPrefab.AddComponent<SkinItem>();
        Set(item, "ImageOfSkin", Child(_skinItemPrefab, "Image").AddComponent<Image>());
        Set(item, "IsUnlocked", Child(_skinItemPrefab, "Lock"));
        Set(item, "PriceOfItem", Child(_skinItemPrefab, "Price").AddComponent<TextMeshProUGUI>());
        Set(item, "BuyButton", Child(_skinItemPrefab, "Button").AddComponent<Button>());
        Set(item, "JT", Child(_skinItemPrefab, "JT").AddComponent<TextMeshProUGUI>());
        SceneManager.Register(0, Build);
        SceneManager.LoadScene(0);
    }

    // The scene, made in the order that Unity would wake it: the scene context first and the start
    // menu, whose OnEnable opens the game, last.
    private void Build()
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<EntityInstaller>();
        context.Installers.Add(installer);

        StartCamera = new GameObject("StartCamera");
        StartCamera.AddComponent<Camera>();
        MainCamera = new GameObject("MainCamera");
        MainCamera.AddComponent<Camera>();
        var cameraChanger = new GameObject("Cameras").AddComponent<CameraChanger>();
        Set(cameraChanger, "_startGameCamera", StartCamera.GetComponent<Camera>());
        Set(cameraChanger, "_mainCamera", MainCamera.GetComponent<Camera>());

        Score = new GameObject("Score").AddComponent<Score>();

        Background = new GameObject("Background").AddComponent<SpriteRenderer>();
        Background.sprite = _backgrounds[0];
        var loopBackground = Background.gameObject.AddComponent<LoopBackground>();
        loopBackground.ImageList = _backgrounds;

        MusicSource = new GameObject("Music").AddComponent<AudioSource>();
        MusicSource.clip = _clips[0];
        MusicSource.Play();
        var music = MusicSource.gameObject.AddComponent<Music>();
        Set(music, "_musicClipList", _clips);
        Set(music, "_audioSource", MusicSource);

        Obstacles = new GameObject("Obstacles").transform;
        Spawner = new GameObject("Spawner").AddComponent<Spawner>();
        Spawner.transform.position = new Vector3(10f, -2f, 0f);
        Set(Spawner, "_obstaclesPrefabs", _obstaclePrefabs);
        Set(Spawner, "_slimePrefabs", _slimePrefabs);
        Set(Spawner, "_projectilePrefabs", _projectilePrefabs);
        Set(Spawner, "_obstacleParent", Obstacles);
        Set(Spawner, "_obstacleSpawnLimit", 1f);
        Set(Spawner, "_enemySpeedLimit", 4f);
        Set(Spawner, "_doGainingSpeed", true);
        Set(Spawner, "_doSpawnTimerLimitDecrease", true);

        Destroyer = new GameObject("Destroyer").AddComponent<Destroyer>();
        Destroyer.gameObject.AddComponent<Collider2D>();

        Player = new GameObject("Player") { tag = "Player" };
        Player.AddComponent<Rigidbody2D>();
        Player.AddComponent<Collider2D>();
        Player.AddComponent<SpriteRenderer>().sprite = _skins[0].Sprite;
        Player.AddComponent<PlayerCollision>();
        var skinChanger = new GameObject("SkinChanger").AddComponent<SkinChanger>();
        Set(skinChanger, "_currentSkin", Player.GetComponent<SpriteRenderer>());

        ScoreText = new GameObject("ScoreText");
        ScoreText.AddComponent<TextMeshProUGUI>();
        ScoreText.AddComponent<UiScore>().Gamesound = MusicSource;
        MoneyText = new GameObject("MoneyText").AddComponent<TextMeshProUGUI>();
        MoneyText.gameObject.AddComponent<MoneyText>();
        var scoreHider = new GameObject("Hud").AddComponent<ScoreHider>();
        Set(scoreHider, "_scoreGO", ScoreText);
        Set(scoreHider, "_moneyGO", MoneyText.gameObject);

        Shop = new GameObject("Shop").AddComponent<Shop>();
        Shop._allSkins = _skins;
        SkinItems = Child(Shop.gameObject, "Items").transform;
        Set(Shop, "_skinItemPrefab", _skinItemPrefab);
        Set(Shop, "_spawnpointOfSkinsItem", SkinItems.gameObject);

        var settings = new GameObject("Settings").AddComponent<Settings>();
        settings.mixerGroup = new AudioMixerGroup { name = "Music", audioMixer = _mixer };
        MusicSlider = Child(settings.gameObject, "Slider").AddComponent<Slider>();
        MusicSlider.minValue = -80f;
        MusicSlider.maxValue = 0f;
        MusicSlider.onValueChanged.AddListener(settings.SliderMusic);
        MusicToggle = Child(settings.gameObject, "Toggle").AddComponent<Toggle>();
        MusicToggle.onValueChanged.AddListener(settings.ToggleMusic);
        Set(settings, "_musicSlider", MusicSlider);
        Set(settings, "_musicOnToggle", MusicToggle);

        PausePanel = new GameObject("PausePanel");
        PausePanel.SetActive(false);
        PauseScript = new GameObject("Pause").AddComponent<PauseScript>();
        PauseScript.panel = PausePanel;
        PauseScript.Ui = ScoreText;
        ContinueScript = PauseScript.gameObject.AddComponent<ContinueScript>();
        ContinueScript.Panel = PausePanel;
        ContinueScript.Ui = ScoreText.GetComponent<UiScore>();

        DeletSave = new GameObject("DeletSave").AddComponent<DeletSave>();
        new GameObject("Bootstrap").AddComponent<Bootstrap>();

        StartMenu = new GameObject("StartMenu");
        var startMenuHandler = StartMenu.AddComponent<StartMenuHandler>();
        PlayButton = Child(StartMenu, "PlayButton").AddComponent<Button>();
        PlayButton.onClick.AddListener(() => StartMenu.SetActive(false));
        PlayButton.onClick.AddListener(Score.StartGame);
        MenuButton = new GameObject("MenuButton").AddComponent<Button>();
        MenuButton.onClick.AddListener(() => StartMenu.SetActive(true));

        Set(installer, "_shop", Shop);
        Set(installer, "_skinChanger", skinChanger);
        Set(installer, "_score", Score);
        Set(installer, "_startMenuHandler", startMenuHandler);
        Set(installer, "_loopBackground", loopBackground);
        Set(installer, "_coin", _coinPrefab.GetComponent<Coin>());
    }

    // An obstacle prefab: a root that moves, a head to stomp and a body that crashes and dies.
    private static GameObject Obstacle(string name)
    {
        var obstacle = new GameObject(name);
        obstacle.AddComponent<Rigidbody2D>();
        var head = Child(obstacle, "Head");
        head.tag = "EnemyHead";
        head.AddComponent<Collider2D>();
        head.AddComponent<EnemyHead>();
        var body = Child(obstacle, "Body");
        body.tag = "Enemy";
        body.AddComponent<Collider2D>();
        body.AddComponent<Animator>();
        body.AddComponent<Enemy>();
        return obstacle;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // Sets a serialized field, as the scene file sets what the inspector shows.
    private static T Set<T>(T target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    public void Wait(float seconds)
    {
        double frames = Math.Round(seconds / FrameSeconds);
        for (int frame = 0; frame < frames; frame++) Engine.RunFrame(FrameSeconds);
    }

    // Runs one command and answers with the state line, or with a message when the command can't
    // be carried out; then nothing has changed.
    public string Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        var obstacle = Obstacles.Cast<Transform>().FirstOrDefault();
        float number;
        switch (words.FirstOrDefault())
        {
            case "play":
                PlayButton.onClick.Invoke();
                break;
            case "menu":
                MenuButton.onClick.Invoke();
                break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number):
                Wait(number);
                return State();
            case "coin" when Player.activeSelf:
                Touch(Player, Object.Instantiate(_coinPrefab, Player.transform.position, Quaternion.identity));
                break;
            case "stomp" when Player.activeSelf && obstacle != null:
                var body = obstacle.Find("Body").gameObject;
                Touch(Player, obstacle.Find("Head").gameObject);
                Engine.RunFrame(FrameSeconds);
                // The Die animation ends with its event.
                if (body.GetComponent<Animator>().triggers.Contains("Die")) body.SendMessage("KillYourselfNOW");
                break;
            case "crash" when Player.activeSelf && obstacle != null:
                Touch(Player, obstacle.Find("Body").gameObject);
                break;
            case "offscreen" when obstacle != null:
                Destroyer.gameObject.SendMessage("OnTriggerEnter2D", obstacle.Find("Body").GetComponent<Collider2D>());
                break;
            case "shop":
                return string.Join("\n", SkinItems.Cast<Transform>().Select(ShopLine)) + "\n" + State();
            case "click" when SkinItem(argument) is Transform item:
                item.Find("Button").GetComponent<Button>().onClick.Invoke();
                break;
            case "volume" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number):
                MusicSlider.value = number;
                break;
            case "music" when argument == "on" || argument == "off":
                MusicToggle.isOn = argument == "on";
                break;
            case "pause":
                PauseScript.Pause();
                break;
            case "continue":
                ContinueScript.ContinueGame();
                break;
            case "delete":
                DeletSave.DeleteSave();
                break;
            case "reset":
                Shop.DeleteAllPlayerPrefs();
                break;
            case "coin":
            case "stomp":
            case "crash":
                return Player.activeSelf ? "no obstacle" : "the player is hidden";
            case "offscreen":
                return "no obstacle";
            case "click":
                return $"no skin {argument}";
            default:
                return $"unknown command: {command}";
        }
        Engine.RunFrame(FrameSeconds);
        return State();
    }

    // A contact: each side's scripts get the other's collider.
    private static void Touch(GameObject player, GameObject other)
    {
        player.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        other.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
    }

    private Transform SkinItem(string skin) =>
        SkinItems.Cast<Transform>().FirstOrDefault(item => item.GetComponent<SkinItem>().Skin.name.Equals(skin, StringComparison.OrdinalIgnoreCase));

    private static string ShopLine(Transform item) =>
        $"{item.GetComponent<SkinItem>().Skin.name}: {Text(item, "Price")}, lock {Shown(item.Find("Lock").gameObject)}, JT {Text(item, "JT")}";

    private static string Text(Transform item, string child) => item.Find(child).GetComponent<TMP_Text>().text;

    private static string Shown(GameObject gameObject) => gameObject.activeInHierarchy ? "shown" : "hidden";

    public string State()
    {
        var playerSprite = Player.GetComponent<SpriteRenderer>().sprite;
        var obstacles = Obstacles.Cast<Transform>().Select(obstacle =>
            Invariant($"{obstacle.gameObject.name} v{obstacle.GetComponent<Rigidbody2D>().velocity.x:0.##} z{obstacle.eulerAngles.z:0}"));
        string masterMusic = _mixer.GetFloat("MasterMusic", out var volume) ? Invariant($"{volume:0.##}") : "unset";
        return Invariant($"score {ScoreText.GetComponent<TMP_Text>().text} {Shown(ScoreText)} | best {Score.MaxScore} | coins {MoneyText.text} {Shown(MoneyText.gameObject)}")
            + $" | player {Shown(Player)} {playerSprite} | camera {(StartCamera.activeSelf ? "start" : MainCamera.activeSelf ? "main" : "none")}"
            + $" | menu {(StartMenu.activeSelf ? "open" : "closed")} | background {Background.sprite} {Invariant($"{Background.color.r:0.00}")}"
            + $" | music {MusicSource.clip} {(MusicSource.isPlaying ? "playing" : "paused")} | obstacles [{string.Join(", ", obstacles)}]"
            + Invariant($" | time {Time.timeScale} pause {Shown(PausePanel)} | slider {MusicSlider.value} toggle {(MusicToggle.isOn ? "on" : "off")} | MasterMusic {masterMusic}");
    }
}
