using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new example scene.
/// </summary>
public abstract class GameTest
{
    protected GameManager gm;
    protected WaveSpawner ws;
    protected CurrencyManager cm;

    protected GameTest()
    {
        Time.timeScale = 1f;
        PlayerPrefs.DeleteAll();
        GameScene.New();
        GameScene.Run(0.04f);
        Animator.played.Clear();
        gm = GameScene.gm;
        ws = GameScene.ws;
        cm = GameScene.cm;
    }

    protected static void Run(float seconds)
    {
        GameScene.Run(seconds);
    }

    protected static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Frame(0.02f);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Runs until count enemies walk, and a frame more so they have started.
    /// </summary>
    protected static Enemy[] WaitForEnemies(int count)
    {
        RunUntil(() => Enemies().Length == count);
        Run(0.02f);
        return Enemies();
    }

    protected static void Drag(string from, string to)
    {
        GameScene.Drag(from, to);
        Run(0.04f);
    }

    protected static Item ItemIn(string cell)
    {
        return GameScene.Cell(cell).GetComponentInChildren<Item>();
    }

    protected static Enemy[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>()).ToArray();
    }
}
