// Tests: each job of the game, played through the scene that example/ builds, with its frames, keys and clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the constructor reloads the scene and the answer,
/// programs and counters below start fresh every time.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Reads the current instance on each access. After a new game starts, it returns the new
    /// instance and not one held from before.
    /// </summary>
    static Dictionaries Game => Dictionaries.dictionaries;

    /// <summary>
    /// How each new program is answered, from whether it is a virus: the right code, a wrong one, or none
    /// </summary>
    Func<bool, bool?> answer = virus => null;

    /// <summary>
    /// Programs spawned so far, and whether each is a virus
    /// </summary>
    List<(GameObject program, bool virus)> programs = new List<(GameObject, bool)>();

    /// <summary>
    /// Score and good programs killed ahead of the last frame
    /// </summary>
    int scoreBefore, killedBefore;

    /// <summary>
    /// Game time when the scene was loaded. The 30-second shield periods are measured from here.
    /// </summary>
    float loaded;

    /// <summary>
    /// The scene loads before every test, so each test starts on the title screen with no game
    /// running.
    /// </summary>
    public GameTests()
    {
        Scene.Load();
        loaded = Time.time;
    }

    [Fact]
    public void KeyStartsTheGameAndPlayBeginsTwoSecondsLater()
    {
        Assert.NotNull(GameObject.Find("titleScreen"));
        Assert.Null(GameObject.Find("core"));
        Scene.Key();
        Assert.Null(GameObject.Find("titleScreen"));
        Assert.Null(GameObject.Find("startAsset"));
        Assert.NotNull(GameObject.Find("core"));
        float pressed = Time.time;
        // The upper bound of 2.05 s leaves room for the frame step that first sees startGame turn
        // true.
        Until(() => Game.startGame);
        Assert.InRange(Time.time - pressed, 2, 2.05f);
        // One more frame lets the shield code display switch on and show its code after play
        // begins.
        Scene.Frame();
        Assert.True(GameObject.Find("shieldCodeDisplay").GetComponent<Text>().enabled);
        Assert.Equal(Game.shieldCode, ShieldCode());
    }

    [Fact]
    public void ProgramSpawnsAtTheSpawnerWithAGreetingAndDriftsTowardNirvana()
    {
        Begin();
        var program = Spawned(1);
        Assert.Equal("program1", program.name);
        var start = program.transform.position;
        // The spawner sits near x = -16.5; the range allows a small offset.
        Assert.InRange(start.x, -16.6f, -16.4f);
        Scene.Wait(1);
        // After one second the program must have moved more than 0.09 to the right.
        Assert.True(program.transform.position.x > start.x + 0.09f);
        var behavior = program.GetComponent<ProgramBehavior>();
        var glossary = Game.encyclopedia[behavior.programType];
        // Each bubble child is one symbol sprite, and the last character of its sprite name is the
        // symbol itself.
        var symbols = behavior.bubble.transform.Cast<Transform>().Select(symbol => symbol.GetComponent<SpriteRenderer>().sprite.name).ToList();
        // Joining those characters must give one greeting from the program type's list: the KO
        // list for a virus, the OK list otherwise.
        Assert.Contains(string.Concat(symbols.Select(name => name.Last())), programs[0].virus ? glossary.greetingsKO : glossary.greetingsOK);
        Assert.All(symbols, name => Assert.StartsWith("Symbols/bubble_" + behavior.programType, name));
    }

    [Fact]
    public void ClickingAProgramSelectsItAndShowsOnlyItsBubble()
    {
        Begin();
        var first = Spawned(1);
        Scene.Click("program1");
        Assert.Same(first, Game.activeProgram);
        Assert.True(Bubble(first).gameObject.activeSelf);
        var second = Spawned(2);
        Scene.Click("program2");
        Assert.Same(second, Game.activeProgram);
        Assert.False(Bubble(first).gameObject.activeSelf);
        Assert.True(Bubble(second).gameObject.activeSelf);
    }

    [Fact]
    public void DictionaryKeySetsTheDictionaryAndItsKeysAndClearsTheMessage()
    {
        // Symbol A is typed in dictionary 2 first, so that switching to dictionary 4 can be seen
        // to clear it.
        Scene.Click("dictionary2");
        Scene.Click("A");
        Scene.Click("dictionary4");
        Assert.Equal('4', Game.currentDictionary);
        Assert.Empty(Game.messageToSend);
        Assert.Empty(Display());
        var keys = GameObject.FindGameObjectsWithTag("symbolKey");
        // The symbol keys are named after the dictionary's key codes, in the same order.
        Assert.Equal(Game.symbolKeyCodes.Select(code => code.ToString()), keys.Select(key => key.name));
        Assert.Equal(16, Game.symbolKeyCodes.Distinct().Count());
        Assert.All(keys, key => Assert.Equal("Symbols/keyboard_4" + key.name, key.GetComponentInChildren<Image>().sprite.name));
    }

    [Fact]
    public void SymbolKeysTypeTheMessageAndShowItsSymbols()
    {
        Scene.Click("dictionary1");
        Scene.Click("A");
        Scene.Click("7");
        Assert.Equal("A7", Game.messageToSend);
        // Each display slot shows a screen sprite named by dictionary and symbol, in typing order.
        Assert.Equal(new[] { "Symbols/screen_1A", "Symbols/screen_17" }, Display().Select(symbol => symbol.GetComponentInChildren<Image>().sprite.name));
    }

    [Fact]
    public void EraseClearsTheMessageAndTheDisplay()
    {
        Scene.Click("dictionary1");
        Scene.Click("A");
        Scene.Click("erase");
        Assert.Empty(Game.messageToSend);
        Assert.Empty(Display());
    }

    [Fact]
    public void RightCodeGrantsAccessACodeOfAnotherShieldCodeRefusesAndEachSendChangesTheShieldCode()
    {
        Begin();
        var program = Spawned(1);
        var shown = new HashSet<string>();
        // Right and wrong codes alternate ten times. Each send must change the shield code, so the
        // set of shown codes must grow past one.
        for (int i = 0; i < 10; i++)
        {
            Send(program, true);
            Assert.True(program.GetComponent<ProgramBehavior>().accessGranted);
            Assert.Empty(Game.messageToSend);
            Assert.Empty(Display());
            shown.Add(ShieldCode());
            Send(program, false);
            Assert.False(program.GetComponent<ProgramBehavior>().accessGranted);
        }
        Assert.True(shown.Count > 1);
    }

    [Fact]
    public void CodeSentInAnotherDictionaryChangesNothing()
    {
        Begin();
        var program = Spawned(1);
        var behavior = program.GetComponent<ProgramBehavior>();
        Send(program, true);
        // (type + 1) % 6 picks another of the six dictionaries, wrapping 5 to 0. A wrong code
        // typed there must not take away access already granted.
        Send(program, false, (behavior.programType + 1) % 6);
        Assert.True(behavior.accessGranted);
        Send(program, false);
        // Likewise, a right code typed in the wrong dictionary must not grant access back.
        Send(program, true, (behavior.programType + 1) % 6);
        Assert.False(behavior.accessGranted);
    }

    [Fact]
    public void ShieldCodeChangesByItselfEvery30Seconds()
    {
        Begin();
        var shown = new HashSet<string> { ShieldCode() };
        // At 29.9 s no period has ended, so the code must still be the first one.
        Until(() => Time.time > loaded + 29.9f);
        Assert.Equal(shown.Single(), ShieldCode());
        for (int period = 1; period <= 10; period++)
        {
            // Samples half a second after each 30-second boundary. A new code may repeat an old
            // one, so only more than one code across ten periods is required.
            Until(() => Time.time > loaded + 30 * period + 0.5f);
            shown.Add(ShieldCode());
        }
        Assert.True(shown.Count > 1);
    }

    [Fact]
    public void FireSpawnsOneBulletThatFliesToTheMouseAndExplodesAtTheBounds()
    {
        Begin();
        Scene.Mouse(0, 30);
        // A second fire while a bullet exists must not add another bullet.
        Scene.Fire();
        Scene.Fire();
        var bullet = Assert.Single(GameObject.FindGameObjectsWithTag("bullet"));
        Assert.Equal(0, bullet.transform.position.y);
        Until(() => !bullet.GetComponent<SpriteRenderer>().enabled);
        // Aimed straight up from the origin, the bullet must hide somewhere between y 5.5 and 6.5
        // and keep x at 0.
        Assert.InRange(bullet.transform.position.y, 5.5f, 6.5f);
        Assert.Equal(0, bullet.transform.position.x, 0.01);
        Assert.False(Game.bulletExists);
        // Only once the exploded bullet object is gone can a new one be fired.
        Until(() => GameObject.Find("bullet") == null);
        Scene.Fire();
        Assert.NotNull(GameObject.Find("bullet"));
    }

    [Fact]
    public void BulletSteeredIntoAProgramExplodesIt()
    {
        Begin();
        var program = Spawned(1);
        Scene.Fire();
        Until(() =>
        {
            // The mouse is re-aimed at the moving program every frame until the hit hides its
            // sprite.
            Scene.Mouse(program.transform.position.x, program.transform.position.y);
            return !program.GetComponent<SpriteRenderer>().enabled;
        });
        bool virus = programs[0].virus;
        // Scored against the values just before the hit frame: a virus gives +1, a good program
        // gives -1 and counts as killed.
        Assert.Equal(scoreBefore + (virus ? 1 : -1), Game.score);
        Assert.Equal(killedBefore + (virus ? 0 : 1), Game.killedGoodPrograms);
        Assert.Null(GameObject.Find("bullet"));
        Assert.False(Game.bulletExists);
        Until(() => GameObject.Find("program1") == null);
    }

    [Fact]
    public void ShieldExplodesAProgramWithoutAccessAndLetsOneWithAccessPass()
    {
        Begin();
        var refused = Spawned(1);
        Send(refused, false);
        var granted = Spawned(2);
        Send(granted, true);
        // The refused program explodes at the shield, which costs one point.
        Until(() => !refused.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(scoreBefore - 1, Game.score);
        // The granted program passes: its bubble switches off while its sprite stays visible.
        Until(() => !Bubble(granted).enabled);
        Assert.True(granted.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void VirusRefusedAtTheShieldCostsAPointButIsNoGoodProgramKilled()
    {
        Begin();
        // Good programs get their right code and viruses a wrong one, so only viruses are refused.
        answer = virus => !virus;
        Until(() => programs.Exists(p => p.virus && !p.program.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(scoreBefore - 1, Game.score);
        Assert.Equal(killedBefore, Game.killedGoodPrograms);
    }

    [Fact]
    public void GoodProgramScoresInNirvanaAndFadesOutAndAVirusThereEndsTheGame()
    {
        Begin();
        bool goodArrived = false;
        // Until a good program reaches nirvana, only good ones get through. After that every
        // program gets its right code, so a virus can arrive too.
        answer = virus => !virus || goodArrived;
        GameObject good = null;
        // An alpha below 1 marks a program that has started fading out in nirvana.
        Until(() => (good = programs.Find(p => !p.virus && Alpha(p.program) < 1).program) != null);
        Assert.Equal(scoreBefore + 1, Game.score);
        goodArrived = true;
        Until(() => good == null);
        Assert.Equal(0, Alpha(good));
        Until(() => Game.gameOver);
        Assert.Equal(0, Game.killedGoodPrograms);
        Assert.Contains(programs, p => p.virus && Alpha(p.program) < 1);
    }

    [Fact]
    public void ThreeGoodProgramsKilledEndTheGame()
    {
        Begin();
        // Every program gets a wrong code, so each one explodes at the shield. The game must still
        // run at two good programs killed and end at the third.
        answer = virus => false;
        Until(() => Game.killedGoodPrograms == 2);
        Assert.False(Game.gameOver);
        Until(() => Game.killedGoodPrograms == 3);
        Assert.True(Game.gameOver);
    }

    [Fact]
    public void GameOverShowsTheScoreAndAKeyStartsANewGame()
    {
        Begin();
        Until(() => Game.gameOver);
        Scene.Frame();
        // One frame after game over, the keyboard must have moved up past y 6.
        Assert.True(GameObject.Find("keyboard").transform.position.y > 6);
        Until(() => GameObject.Find("endAsset") != null);
        Assert.Null(GameObject.Find("core"));
        Assert.NotNull(GameObject.Find("titleScreen"));
        // The end screen's text must be the final score.
        Assert.Equal(Game.score.ToString(), GameObject.Find("endAsset").GetComponentInChildren<Text>().text);
        var ended = Game;
        Scene.Key();
        // The ended game's instance must no longer compare as live once the key starts a new one.
        Assert.True(ended == null);
        Assert.False(Game.startGame || Game.gameOver);
        Assert.Equal(0, Game.score);
        Assert.NotNull(GameObject.Find("startAsset"));
    }

    [Fact]
    public void ShieldTurnsAndTheCoresWhiteSphereFlickers()
    {
        Begin();
        var shield = GameObject.Find("shield").transform;
        var turned = shield.rotation;
        var alphas = new HashSet<float>();
        for (int i = 0; i < 10; i++)
        {
            Scene.Frame();
            alphas.Add(Alpha(GameObject.Find("whiteSphere")));
        }
        Assert.NotEqual(turned, shield.rotation);
        // White sphere alpha must stay between 0.05 and 0.15, with a small float tolerance, and
        // must take more than one value across ten frames.
        Assert.All(alphas, alpha => Assert.InRange(alpha, 0.0499f, 0.1501f));
        Assert.True(alphas.Count > 1);
    }

    [Fact]
    public void KeyboardRules()
    {
        var log = new StringWriter();
        // Console output is captured so the log can be searched for "Message Sent".
        Console.SetOut(log);
        Scene.Click("A");
        // With no dictionary chosen, a symbol key does not even start a message.
        Assert.Null(Game.messageToSend);
        Scene.Click("dictionary0");
        foreach (var key in new[] { "1", "2", "3", "4", "5" })
        {
            Scene.Click(key);
        }
        Assert.Equal("12345", Game.messageToSend);
        // All five symbols stay in the message, but the display holds only four.
        Assert.Equal(4, Display().Count());
        Scene.Click("send");
        // Send with no program selected leaves the message as typed.
        Assert.Equal("12345", Game.messageToSend);
        Begin();
        Spawned(1);
        Scene.Click("erase");
        Scene.Click("program1");
        Scene.Click("send");
        // Sending an empty message to a selected program must not log a send.
        Assert.DoesNotContain("Message Sent", log.ToString());
    }

    [Fact]
    public void ExamplePlaysFromTypedCommands()
    {
        // Each stdin line is one command: a key press, 2.5 s of waiting, then a click on program1.
        Console.SetIn(new StringReader("key\nwait 2.5\nclick program1\n"));
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Main();
        Assert.Contains("started=True", output.ToString());
        // The printed state of program1 must show its type digit, position, access flag and bubble
        // symbols.
        Assert.Matches(@"program1 type=\d at=\(.*\) access=\w+ bubble=[0-9A-F]+", output.ToString());
    }

    /// <summary>
    /// Starts the game with a key and waits for play to begin
    /// </summary>
    void Begin()
    {
        Scene.Key();
        Until(() => Game.startGame);
    }

    /// <summary>
    /// Runs frames until done, failing after 600 s of game time; answers each new program once its Start has run
    /// </summary>
    void Until(Func<bool> done)
    {
        for (float start = Time.time; !done();)
        {
            // 600 s of game time bounds tests whose event never comes, such as game over.
            Assert.True(Time.time - start < 600, "timed out");
            // Kept from before each frame, so a test can compare a change against the values just
            // ahead of the frame that caused it.
            scoreBefore = Game.score;
            killedBefore = Game.killedGoodPrograms;
            Scene.Frame();
            // Programs are named program1, program2 and so on, so only the next number is looked
            // for. A second spawn in the same frame is caught on the next pass.
            var next = GameObject.Find("program" + (programs.Count + 1));
            if (next != null)
            {
                // A zero-length frame runs the new program's Start. The access flag read right
                // after it is what the list stores as the program's virus flag.
                Scene.Frame(0);
                programs.Add((next, next.GetComponent<ProgramBehavior>().accessGranted));
                // A null answer leaves the program without any code sent.
                if (answer(programs.Last().virus) is bool right)
                {
                    Send(next, right);
                }
            }
        }
    }

    /// <summary>
    /// Numbers count from 1; it waits until that many programs have been recorded.
    /// </summary>
    GameObject Spawned(int number)
    {
        Until(() => programs.Count >= number);
        return programs[number - 1].program;
    }

    /// <summary>
    /// Clicks the program and its dictionary (or another), then types and sends its code for the shield code on display, or for another
    /// </summary>
    void Send(GameObject program, bool right, int dictionary = -1)
    {
        int type = program.GetComponent<ProgramBehavior>().programType;
        Scene.Click(program.name);
        Scene.Click("dictionary" + (dictionary < 0 ? type : dictionary));
        // Reads the type's code array (field type<N>Codes) by reflection; it runs parallel to
        // masterCodes. If the displayed shield code sits at index 2, the right code is codes[2].
        // The wrong code is taken at the first index whose master code differs: 0, or 1 if index 0
        // holds the displayed one.
        var codes = (string[])typeof(Dictionaries.ShieldCodes).GetField("type" + type + "Codes").GetValue(Game.shieldcodes);
        var masterCodes = Game.shieldcodes.masterCodes;
        foreach (char symbol in codes[right ? Array.IndexOf(masterCodes, ShieldCode()) : Array.FindIndex(masterCodes, code => code != ShieldCode())])
        {
            Scene.Click(symbol.ToString());
        }
        Scene.Click("send");
    }

    static string ShieldCode() => GameObject.Find("shieldCodeDisplay").GetComponent<Text>().text;

    /// <summary>
    /// Children of the display are the typed symbol slots, in order.
    /// </summary>
    static IEnumerable<Transform> Display() => GameObject.Find("display").transform.Cast<Transform>();

    static Canvas Bubble(GameObject program) => program.GetComponent<ProgramBehavior>().bubble;

    static float Alpha(GameObject gameObject) => gameObject.GetComponent<SpriteRenderer>().color.a;
}
