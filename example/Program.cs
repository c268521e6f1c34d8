// The example's start: builds the scene, takes the player's moves typed one a line, runs the frames
// and prints what the screen shows after each move.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads one move a line from standard input until the input ends or a quit line comes, echoing
/// each move and printing the screen after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.New();
        // Two frames run first, so every component's Start and an Update have run and texts such
        // as the coin count are filled before the first Show.
        GameScene.Run(0.04f);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Extra spaces are dropped; a blank line is skipped without an echo, and quit ends the
            // loop without one.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            Console.WriteLine("> " + line);
            GameManager gm = GameScene.gm;
            switch (words[0])
            {
                case "wave":
                    // Wave and speed act only while their button is visible, since a player can
                    // press only a button that is shown.
                    if (gm.nextWave.activeSelf)
                    {
                        GameScene.ws.NextWave();
                    }
                    break;
                case "speed":
                    if (gm.speedUp.activeSelf)
                    {
                        gm.SpeedUp();
                    }
                    break;
                case "pause":
                    gm.Pause();
                    break;
                case "resume":
                    gm.Resume();
                    break;
                case "restart":
                    gm.Restart();
                    break;
                case "end":
                    gm.EndScreen();
                    break;
                case "drag":
                    // Missing words become empty names, which match neither a colour nor a cell,
                    // so such a drag does nothing.
                    GameScene.Drag(words.ElementAtOrDefault(1) ?? "", words.ElementAtOrDefault(2) ?? "");
                    break;
                case "wait":
                    // A missing or unparsable number waits zero seconds, which runs no frame.
                    GameScene.Run(float.TryParse(words.ElementAtOrDefault(1), out float seconds) ? seconds : 0f);
                    break;
                default:
                    Console.WriteLine("moves: wave, speed, pause, resume, restart, end, drag FROM TO, wait SECONDS, quit");
                    break;
            }
            // Two frames, so a restart's new scene has started before it shows.
            GameScene.Run(0.04f);
            Show();
        }
    }

    static void Show()
    {
        GameManager gm = GameScene.gm;
        WaveSpawner ws = GameScene.ws;
        Console.WriteLine("coins: " + GameScene.cm.coinsText.text);
        // Prints the alive count while its label is active, and the round label otherwise.
        Console.WriteLine(ws.alivePerAllText.gameObject.activeSelf ? "alive: " + ws.alivePerAllText.text : ws.whichWaveText.text);
        Console.WriteLine("buttons: " + (gm.nextWave.activeSelf ? "Next Wave" : "") + (gm.speedUp.activeSelf ? "Speed Up" : "") + (gm.pauseMenu.activeSelf ? "; pause menu: Resume, Restart" : ""));
        Console.WriteLine("time scale: " + Time.timeScale);
        // Each cell is printed as its name followed by its item's type and level, or "-" when it
        // holds nothing.
        Console.WriteLine("board: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Cell").Select(c => c.name + " " + (c.transform.childCount > 0 ? c.GetComponentInChildren<Item>().type + " " + c.GetComponentInChildren<Item>().level : "-"))));
        Console.WriteLine("shop: " + string.Join(", ", GameScene.colours.Select(Price)));
        Console.WriteLine("enemies hp: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>().hp)));
        // A repeated animation is folded into one entry with a count, such as "x3"; the list is
        // then cleared, so the next Show lists only what has played since.
        Console.WriteLine("played: " + string.Join(", ", Animator.played.GroupBy(p => p).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""))));
        Animator.played.Clear();
        Console.WriteLine("saved: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
        Console.WriteLine();
    }

    static string Price(string colour)
    {
        GameObject slot = GameObject.Find("Shop" + colour);
        Item item = slot.GetComponentInChildren<Item>();
        // The item is marked grey when its Image colour differs from its base colour.
        return colour + " " + slot.GetComponentInChildren<Text>().text + (item.GetComponent<Image>().color.Equals(item.baseColor) ? "" : " (grey)");
    }
}
