// Example, doing Unity's part: builds the game's one scene in code, with the values the editor's
// inspector would hold, runs its frames and hands it what the player does. Tests play through it too.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Length of one frame, in seconds
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// The click handler wired to each key of the keyboard
    /// </summary>
    static Dictionary<GameObject, System.Action> buttons = new Dictionary<GameObject, System.Action>();

    /// <summary>
    /// Loads the scene as level 0 and runs its first frame
    /// </summary>
    public static void Load()
    {
        Application.levels = new System.Action[] { Build };
        Application.LoadLevel(0);
        Frame();
    }

    /// <summary>
    /// Runs one frame; one in which the player presses or clicks takes no game time
    /// </summary>
    public static void Frame(float seconds = FrameTime, System.Action input = null) => Engine.RunFrame(seconds, input);

    public static void Wait(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / FrameTime); i++)
        {
            Frame();
        }
    }

    public static void Key()
    {
        Input.anyKeyDown = true;
        Frame(0);
    }

    public static void Fire()
    {
        Input.buttonDown = "Fire1";
        Frame(0);
    }

    public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

    /// <summary>
    /// Clicks the object of that name: a key runs its click handler, a program gets OnMouseDown.
    /// False when nothing of that name can be clicked.
    /// </summary>
    public static bool Click(string name)
    {
        var target = GameObject.Find(name);
        if (target == null || (target.tag != "program" && !buttons.ContainsKey(target)))
        {
            return false;
        }
        Frame(0, target.tag == "program" ? () => Engine.Send(target, "OnMouseDown") : buttons[target]);
        return true;
    }

    /// <summary>
    /// The scene: screens, keyboard, core, shield, nirvana, bounds and spawner, and the prefabs they make.
    /// The screen spans x -18..18 and y -6..6; a program needs more than the longest time between spawns to reach the shield.
    /// </summary>
    static void Build()
    {
        buttons.Clear();
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;

        var dictionaries = Script<Dictionaries>(Make("Dictionaries"));
        dictionaries.encyclopedia = new[]
        {
            new Dictionaries.Glossary { greetingsOK = new[] { "C0DE", "ACE" }, greetingsKO = new[] { "BAD", "DEAD" } },
            new Dictionaries.Glossary { greetingsOK = new[] { "CAFE", "B0A" }, greetingsKO = new[] { "F00", "DEBA" } },
            new Dictionaries.Glossary { greetingsOK = new[] { "FAB", "600D" }, greetingsKO = new[] { "DEAF", "0FF" } },
            new Dictionaries.Glossary { greetingsOK = new[] { "BEAD", "1CE" }, greetingsKO = new[] { "E7", "BADE" } },
            new Dictionaries.Glossary { greetingsOK = new[] { "A1", "C0C0A" }, greetingsKO = new[] { "FADE", "D1E" } },
            new Dictionaries.Glossary { greetingsOK = new[] { "B1B", "ABBA" }, greetingsKO = new[] { "DEED", "0DD" } },
        };
        dictionaries.shieldcodes = new Dictionaries.ShieldCodes
        {
            masterCodes = new[] { "A1", "B2", "C3", "D4" },
            type0Codes = new[] { "0A", "0B", "0C", "0D" },
            type1Codes = new[] { "1F", "2E", "3D", "4C" },
            type2Codes = new[] { "22", "2A2", "B22", "2B2" },
            type3Codes = new[] { "3", "33", "333", "3333" },
            type4Codes = new[] { "4E", "E4", "44E", "E44" },
            type5Codes = new[] { "5F5F", "F5", "55F", "F55" },
        };
        dictionaries.cursorTexture = new Texture2D();

        var ui = Script<UIBehavior>(Make("UI"));
        ui.titleScreen = Make("titleScreen");
        ui.startAsset = Make("startAsset");
        ui.endAsset = Make("endAsset");
        Make("score", 0, 0, ui.endAsset).AddComponent<Text>();
        ui.endAsset.SetActive(false);

        var keyboard = ui.keyboardAsset = Make("keyboard", 0, -10);
        for (int i = 0; i < 6; i++)
        {
            Key<DictionaryKeyBehavior>("dictionary" + i, keyboard, key => key.onClick).keyId = (char)('0' + i);
        }
        foreach (char code in "0123456789ABCDEF")
        {
            var symbolKey = Key<SymbolKeyBehavior>(code.ToString(), keyboard, key => key.onClick).gameObject;
            symbolKey.tag = "symbolKey";
            Make("image", 0, 0, symbolKey).AddComponent<Image>();
        }
        Key<EraseDisplaySymbol>("erase", keyboard, key => key.OnClick);
        Key<SendMessage>("send", keyboard, key => key.OnClick);
        Make("display", 0, 0, keyboard);
        Script<ShieldCodeGenerator>(Make("shieldCodeDisplay", 0, 0, keyboard)).gameObject.AddComponent<Text>();
        Make("redBlink", 0, 0, keyboard);

        var core = Make("core");
        Script<CoreSpawnBullet>(core).whiteSphere = Make("whiteSphere", 0, 0, core).AddComponent<SpriteRenderer>().gameObject;
        core.SetActive(false);
        Script<ShieldSpin>(Box("shield", 0, 0, 6, 6));
        var spawner = Script<ProgramSpawner>(Make("spawner", -16.5f, 0));
        spawner.destination = Box("nirvana", 0, 0, 2, 2);
        spawner.core = core;
        Box("bounds", -19, 0, 2, 16);
        Box("bounds", 19, 0, 2, 16);
        Box("bounds", 0, 7, 40, 2);
        Box("bounds", 0, -7, 40, 2);

        var program = Box("program", 0, 0, 1, 1);
        var bubble = Make("bubble");
        bubble.AddComponent<RectTransform>().position = new Vector3(0, 1, 0);
        bubble.transform.parent = program.transform;
        Script<ProgramBehavior>(program).bubble = bubble.AddComponent<Canvas>();
        program.AddComponent<Rigidbody2D>();
        program.AddComponent<SpriteRenderer>();
        Resources.Add("Prefabs/program", program);
        Resources.Add("Prefabs/symbol", Make("symbol").AddComponent<SpriteRenderer>().gameObject);
        var displaySymbol = Make("displaySymbol");
        displaySymbol.tag = "displaySymbol";
        Make("image", 0, 0, displaySymbol).AddComponent<Image>();
        Resources.Add("Prefabs/displaySymbol", displaySymbol);
        var bullet = Box("bullet", 0, 0, .5f, .5f);
        Script<BulletBehavior>(bullet);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<SpriteRenderer>();
        Resources.Add("Prefabs/bullet", bullet);
        Resources.Add("Prefabs/bulletExplosion", Make("bulletExplosion"));
        Resources.Add("Prefabs/programExplosion", Make("programExplosion"));
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// An object tagged with its name, with a trigger box of that size
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height)
    {
        var box = Make(name, x, y);
        box.tag = name;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Adds a script as the inspector holds it: a blank clip in each sound field, and an AudioSource to play it
    /// </summary>
    static T Script<T>(GameObject gameObject) where T : MonoBehaviour, new()
    {
        var script = gameObject.AddComponent<T>();
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(script, new AudioClip());
                if (gameObject.GetComponent<AudioSource>() == null)
                {
                    gameObject.AddComponent<AudioSource>();
                }
            }
        }
        return script;
    }

    /// <summary>
    /// A key on the keyboard, its click wired to the script's handler
    /// </summary>
    static T Key<T>(string name, GameObject keyboard, System.Func<T, System.Action> onClick) where T : MonoBehaviour, new()
    {
        var key = Script<T>(Make(name, 0, 0, keyboard));
        buttons[key.gameObject] = onClick(key);
        return key;
    }
}
