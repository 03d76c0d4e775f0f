// The host's part of Unity: creates the objects that the scenes "MainMenu", "Level1" and
// "Level1_SP" hold, wired to shared ScriptableObject assets that live on across loads.
// No scene file and no art: clips are silent and materials only name their shaders.
using Assets.Scripting.Variables;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;

/// <summary>
/// Level creates the shared variable assets and the two materials once, in field initializers. The
/// sceneLoaded handler then builds a fresh set of scene objects on each load and wires them to
/// those same instances. Loading a scene destroys the GameObjects but not these fields, so values
/// written during one run of a level are still there when it is built again.
/// </summary>
public class Level
{
    /// <summary>
    /// The game manager, the monster manager, the timer and both players all get this one instance,
    /// so a state change made through any of them is seen by all the others.
    /// </summary>
    public readonly GameStateVariable GameState = ScriptableObject.CreateInstance<GameStateVariable>();
    public readonly BoolVariable LightOne = ScriptableObject.CreateInstance<BoolVariable>();
    public readonly BoolVariable LightTwo = ScriptableObject.CreateInstance<BoolVariable>();
    public readonly BoolVariable TurnOffTheLights = ScriptableObject.CreateInstance<BoolVariable>();
    public readonly BoolVariable MonsterActive = ScriptableObject.CreateInstance<BoolVariable>();
    public readonly BoolVariable GameWon = ScriptableObject.CreateInstance<BoolVariable>();
    public readonly FloatVariable ModifierOne = ScriptableObject.CreateInstance<FloatVariable>();
    public readonly FloatVariable ModifierTwo = ScriptableObject.CreateInstance<FloatVariable>();
    public readonly Vector3Variable CheckpointOne = ScriptableObject.CreateInstance<Vector3Variable>();
    public readonly Vector3Variable CheckpointTwo = ScriptableObject.CreateInstance<Vector3Variable>();
    public readonly StringVariable TimeLeft = ScriptableObject.CreateInstance<StringVariable>();
    /// <summary>
    /// Each player's controller gets both materials, and its sprite starts on Lit.
    /// </summary>
    public readonly Material Lit = new Material(Shader.Find("Lit"));
    public readonly Material Unlit = new Material(Shader.Find("Unlit"));

    public MainMenuManager Menu;
    public GameManagement Game;
    public MonsterManagement Monster;
    public AudioMisc Audio;
    public CharacterControler PlayerOne;
    public CharacterControler PlayerTwo;
    public CharacterKiller Killer;

    public Level()
    {
        // MonsterActive is set only here, at construction, and Build never resets it, so a rebuilt
        // level gets whatever value the last run left.
        MonsterActive.Value = true;
        // The handler is subscribed in the constructor, so a Level must exist before the first
        // LoadScene or that load builds nothing. It is never removed, so the same Level rebuilds
        // on every later load.
        SceneManager.sceneLoaded += (scene, mode) => Load(scene.name);
    }

    private void Load(string sceneName)
    {
        // Any other scene name builds nothing. Both Level1 and Level1_SP pass the StartsWith test,
        // and only the exact name Level1_SP gives single player: "Level1" leads to Build(false).
        if (sceneName == "MainMenu")
        {
            Menu = new GameObject("MainMenu").AddComponent<MainMenuManager>();
        }
        else if (sceneName.StartsWith("Level1"))
        {
            Build(sceneName == "Level1_SP");
        }
    }

    /// <summary>
    /// Each call creates every object anew and overwrites Game, Monster, Audio, PlayerOne,
    /// PlayerTwo and Killer, so these fields always point at the objects of the latest load.
    /// </summary>
    public void Build(bool isSinglePlayer)
    {
        GameObject manager = new GameObject("GameManagement");
        // GameManagement and MonsterManagement both sit on this object and share its single
        // AudioSource.
        manager.AddComponent<AudioSource>();
        Game = manager.AddComponent<GameManagement>();
        Game.GameState = GameState;
        Game.gameWon = GameWon;
        // These start points are (0.5, 0.5) for player one and (0.5, 2.5) for player two, two
        // units above. Player reads their positions to place the players. The last-checkpoint
        // fields instead get the shared Vector3Variables.
        Game.firstCheckpointOne = new GameObject("StartOne").transform;
        Game.firstCheckpointTwo = new GameObject("StartTwo").transform;
        Game.firstCheckpointOne.position = new Vector3(0.5f, 0.5f, 0);
        Game.firstCheckpointTwo.position = new Vector3(0.5f, 2.5f, 0);
        Game.lastCheckpointOne = CheckpointOne;
        Game.lastCheckpointTwo = CheckpointTwo;

        Monster = manager.AddComponent<MonsterManagement>();
        Monster.MonsterActive = MonsterActive;
        Monster.Character1LightState = LightOne;
        Monster.Character2LightState = LightTwo;
        Monster.Character1LightPositionModifier = ModifierOne;
        Monster.Character2LightPositionModifier = ModifierTwo;
        Monster.GameState = GameState;
        Monster.monsterAttackClip = Clip("Attack");

        LightStateManagement lights = new GameObject("LightStateManagement").AddComponent<LightStateManagement>();
        lights.Character1LightState = LightOne;
        lights.Character2LightState = LightTwo;
        lights.TurnOffTheLights = TurnOffTheLights;

        TimeManagement time = new GameObject("TimeManagement").AddComponent<TimeManagement>();
        time.timeAsString = TimeLeft;
        time.gameState = GameState;

        GameObject audio = new GameObject("AudioMisc");
        audio.AddComponent<AudioSource>();
        Audio = audio.AddComponent<AudioMisc>();
        Audio.buttonPress = Clip("Press");
        Audio.buttonFail = Clip("Fail");
        Audio.openDoors = Clip("Doors");

        // Passing wasd = true gives player one the WASD keys and a light at the start. Player two
        // gets the arrow keys and no light. LightOne and LightTwo are the same variables handed to
        // the monster manager and the light manager, which links each player's light to both.
        PlayerOne = Player("PlayerOne", Game.firstCheckpointOne.position, LightOne, true, isSinglePlayer);
        PlayerTwo = Player("PlayerTwo", Game.firstCheckpointTwo.position, LightTwo, false, isSinglePlayer);

        // The killer stands at (3.5, 2.5): on player two's starting row, three units to its right.
        Killer = new GameObject("Killer").AddComponent<CharacterKiller>();
        Killer.gameObject.AddComponent<CircleCollider2D>();
        Killer.TurnOffTheLights = TurnOffTheLights;
        Killer.transform.position = new Vector3(3.5f, 2.5f, 0);
    }

    /// <summary>
    /// Builds the player root (a Rigidbody2D with drag 5, a collider, an AudioSource and the
    /// controller), then adds three children through Child: Sprite, Light and DeathMonitor.
    /// </summary>
    private CharacterControler Player(string tag, Vector3 position, BoolVariable light, bool wasd, bool isSinglePlayer)
    {
        // The name and the tag both get the given string, e.g. "PlayerOne".
        GameObject player = new GameObject(tag) { tag = tag };
        player.transform.position = position;
        player.AddComponent<Rigidbody2D>().drag = 5;
        player.AddComponent<AudioSource>();
        player.AddComponent<CircleCollider2D>();
        CharacterControler character = player.AddComponent<CharacterControler>();
        character.WASTControlls = wasd;
        character.ArrowsControlls = !wasd;
        character.startsWithLight = wasd;
        character.isSinglePlayer = isSinglePlayer;
        character.LightState = light;
        character.GameState = GameState;
        // Each call creates new clips, so the two players never share clip objects.
        character.stepClips = new[] { Clip("Step") };
        character.deathClip = Clip("Death");
        character.lit = Lit;
        character.unlit = Unlit;

        GameObject sprite = Child(player, "Sprite");
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>().material = Lit;
        Child(player, "Light").AddComponent<Light2D>();
        GameObject monitor = Child(player, "DeathMonitor");
        monitor.AddComponent<CharacterDeathMonitor>();
        monitor.AddComponent<CircleCollider2D>();
        return character;
    }

    /// <summary>
    /// Passing false for worldPositionStays keeps the new object's local position of zero, so the
    /// child starts exactly at its parent's position.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static AudioClip Clip(string name)
    {
        // 22050 samples at 44100 Hz gives a 0.5-second mono clip. Every clip made here has that
        // length, whatever its name.
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }
}
