// Example, doing Unity's part: loads the game's scene, takes the player's typed commands, one a line,
// and after each prints what the player would read on the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes commands parse and numbers print with a dot, whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Load();
        // Prints the loaded scene once before any command is read.
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The appended empty word lets words[1] be read safely: an empty line gives words[0]
            // "" and the help, and "mouse 3" gives y "" which fails to parse and also falls to the
            // help.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
            switch (words[0])
            {
                case "key": Scene.Key(); break;
                case "fire": Scene.Fire(); break;
                case "mouse" when float.TryParse(words[1], out float x) && float.TryParse(words.ElementAtOrDefault(2), out float y): Scene.Mouse(x, y); break;
                // Click returns false for a name nothing answers to, so the guard fails and the
                // help prints instead.
                case "click" when Scene.Click(words[1]): break;
                case "wait" when float.TryParse(words[1], out float seconds): Scene.Wait(seconds); break;
                default:
                    Console.WriteLine("commands: key | mouse X Y | fire | click NAME | wait SECONDS");
                    // Skips Show, so an unknown or malformed command prints only the help.
                    continue;
            }
            Show();
        }
    }

    /// <summary>
    /// Prints the game's state, each program in play, the bullet, and the end screen when it shows
    /// </summary>
    static void Show()
    {
        var game = Dictionaries.dictionaries;
        var shieldCode = GameObject.Find("shieldCodeDisplay").GetComponent<Text>();
        // The shield code is printed only while its Text is enabled, and display joins the last
        // character of each shown symbol's sprite name.
        Console.WriteLine($"time={Time.time:0.00} started={game.startGame} over={game.gameOver} score={game.score} killed={game.killedGoodPrograms}"
            + $" shield={(shieldCode.enabled ? shieldCode.text : "")} dictionary={game.currentDictionary.ToString().Trim('\0')}"
            + $" message={game.messageToSend} display={string.Concat(GameObject.Find("display").transform.Cast<Transform>().Select(symbol => symbol.GetComponentInChildren<Image>().sprite.name.Last()))}"
            + $" active={(game.activeProgram != null ? game.activeProgram.name : "")}");
        // Only programs whose sprite is enabled are listed.
        foreach (var program in GameObject.FindGameObjectsWithTag("program").Where(p => p.GetComponent<SpriteRenderer>().enabled))
        {
            var behavior = program.GetComponent<ProgramBehavior>();
            // Letters are read only when the bubble is both active and enabled, else it prints
            // empty.
            var bubble = behavior.bubble.gameObject.activeSelf && behavior.bubble.enabled
                ? string.Concat(behavior.bubble.transform.Cast<Transform>().Select(letter => letter.GetComponent<SpriteRenderer>().sprite.name.Last()))
                : "";
            Console.WriteLine($"  {program.name} type={behavior.programType} at={Place(program)} access={behavior.accessGranted} bubble={bubble}");
        }
        foreach (var bullet in GameObject.FindGameObjectsWithTag("bullet").Where(b => b.GetComponent<SpriteRenderer>().enabled))
        {
            Console.WriteLine($"  bullet at={Place(bullet)}");
        }
        // GameObject.Find skips inactive objects, so this holds only once the end screen is shown.
        if (GameObject.Find("endAsset") != null)
        {
            Console.WriteLine("  end screen: score " + GameObject.Find("endAsset").GetComponentInChildren<Text>().text + ", any key starts again");
        }
    }

    /// <summary>
    /// A position of (1.234, -5) prints as "(1.23,-5.00)".
    /// </summary>
    static string Place(GameObject gameObject) => $"({gameObject.transform.position.x:0.00},{gameObject.transform.position.y:0.00})";
}
