// The engine's part of the example: builds the game's scene as the Unity scene holds it, with
// blank art (an Image is a plain colour), runs its frames and makes the player's drags.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build refills these public static fields on every scene load, so Program and the tests reach the
/// current scene's managers through them instead of searching.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The index order matters: costs and tints use the same index, and Bullet and Tower pick
    /// behaviours by it (1 is Red, 2 is Blue), so a Black tower costs 100 and a Yellow one 200.
    /// </summary>
    public static readonly string[] colours = { "Black", "Red", "Blue", "Yellow" };
    static readonly int[] costs = { 100, 150, 150, 200 };
    static readonly Color[] tints = { new Color(0, 0, 0, 1), new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1) };

    public static GameObject canvas;
    public static GameManager gm;
    public static WaveSpawner ws;
    public static CurrencyManager cm;

    /// <summary>
    /// Builds the first scene; a restart builds it again.
    /// </summary>
    public static void New()
    {
        // This is set before Load because Engine.Load, and any reload that Engine.Frame makes
        // later, calls buildScene to make the scene.
        Engine.buildScene = Build;
        Engine.Load(0);
    }

    static void Build(int index)
    {
        canvas = new GameObject("Canvas");
        GameObject path = new GameObject("Path");
        // Enemy walks Path's children in child order, so these points lead up the left side,
        // across the top and down the right side.
        Make("Point", path, 0, 300);
        Make("Point", path, 400, 300);
        Make("Point", path, 400, 0);

        // The prefabs, kept out of the scene.
        GameObject impact = Engine.Prefab(new GameObject("Impact"));
        Make("Spark", impact).AddComponent<Image>();
        GameObject enemy = Engine.Prefab(new GameObject("Enemy"));
        // Show and the tests find living enemies by this tag, and Instantiate's copies keep it.
        enemy.tag = "Enemy";
        Enemy e = enemy.AddComponent<Enemy>();
        e.startSpeed = 40f;
        e.reward = 10;
        enemy.AddComponent<Image>();
        enemy.AddComponent<Collider>();
        Make("Body", enemy).AddComponent<Image>();

        cm = Make("CurrencyManager", canvas).AddComponent<CurrencyManager>();
        cm.coins = 300;
        cm.coinsText = Make("Coins", canvas).AddComponent<Text>();

        ws = Make("WaveSpawner", canvas).AddComponent<WaveSpawner>();
        ws.spawnPoint = Make("SpawnPoint", canvas).transform;
        ws.enemy = enemy;
        ws.alivePerAllText = Make("Alive", canvas).AddComponent<Text>();
        ws.whichWaveText = Make("Round", canvas).AddComponent<Text>();
        ws.whichWaveText.text = I2.Loc.ScriptLocalization.txtRound + "1";
        ws.wayAnim = Make("Way", canvas).AddComponent<Animator>();

        gm = Make("GameManager", canvas).AddComponent<GameManager>();
        // The tests expect SpeedUp to step the time scale through these values in turn: 1, then 2,
        // then 3, then back to 1.
        gm.gameSpeed = new int[] { 1, 2, 3 };
        gm.nextWave = Make("NextWave", canvas);
        gm.speedUp = Make("SpeedUp", canvas);
        gm.pauseMenu = Make("PauseMenu", canvas);
        gm.pauseMenu.AddComponent<Animator>();
        gm.pauseMenu.SetActive(false);

        // A 3 by 3 board inside the path's U: rows A to C, columns 1 to 3.
        for (int i = 0; i < 9; i++)
        {
            // The row comes from i / 3 and the column from i % 3: i = 5 gives "B3" at (300, 150),
            // and y falls row by row, so A is the top row.
            GameObject cell = Make("ABC"[i / 3].ToString() + (i % 3 + 1), canvas, 100 + 100 * (i % 3), 250 - 100 * (i / 3));
            // DragHandler, GameScene.Cell and Show all find the board by this tag.
            cell.tag = "Cell";
            cell.AddComponent<ItemSlot>().anim = cell.AddComponent<Animator>();
        }

        for (int i = 0; i < colours.Length; i++)
        {
            GameObject slot = Make("Shop" + colours[i], canvas, 100 * i, -100);
            Make("Price", slot).AddComponent<Text>();
            // The copy placed under the slot is the shop item, and DragHandler sees it as
            // unbought; a purchase puts a fresh copy back under this same slot.
            Object.Instantiate(Tower(i, Bullet(i, impact)), slot.transform);
        }
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Bullet(int colour, GameObject impact)
    {
        GameObject go = Engine.Prefab(new GameObject(colours[colour] + "Bullet"));
        // Blue shoots SlowBullet, a Bullet subclass, so the fields below are set on it too.
        Bullet bullet = colour == 2 ? go.AddComponent<SlowBullet>() : go.AddComponent<Bullet>();
        bullet.speed = 400f;
        bullet.impactEffect = impact;
        // Red's bullet does area damage.
        bullet.explosionRadius = colour == 1 ? 60f : 0f;
        go.AddComponent<Image>().color = tints[colour];
        return go;
    }

    /// <summary>
    /// An unbought Item with six level objects; level n holds n barrels, each chained to the one
    /// before.
    /// </summary>
    static GameObject Tower(int colour, GameObject bullet)
    {
        GameObject go = Engine.Prefab(new GameObject(colours[colour]));
        Item item = go.AddComponent<Item>();
        item.type = colours[colour];
        item.level = 1;
        item.cost = costs[colour];
        item.baseColor = tints[colour];
        item.levels = new GameObject[6];
        go.AddComponent<DragHandler>();
        go.AddComponent<CanvasGroup>();
        go.AddComponent<Image>();
        for (int level = 1; level <= 6; level++)
        {
            item.levels[level - 1] = Make("Level" + level, go);
            item.levels[level - 1].SetActive(false);
            Component previous = null;
            for (int n = 1; n <= level; n++)
            {
                GameObject barrel = Make("Barrel" + n, item.levels[level - 1]);
                barrel.AddComponent<Animator>();
                Transform firePoint = Make("FirePoint", barrel).transform;
                if (colour == 2)
                {
                    Blue blue = barrel.AddComponent<Blue>();
                    blue.firstPoint = n == 1;
                    // previous is null for the first barrel and is otherwise a barrel of this same
                    // tower, so the cast holds and each barrel links to the one made before it.
                    blue.previousPoint = (Blue)previous;
                    blue.bulletPrefab = bullet;
                    blue.firePoint = firePoint;
                    previous = blue;
                }
                else
                {
                    // Red and Yellow derive from Black, so one variable serves every colour but
                    // Blue.
                    Black black = colour == 0 ? barrel.AddComponent<Black>() : colour == 1 ? barrel.AddComponent<Red>() : barrel.AddComponent<Yellow>();
                    black.firstPoint = n == 1;
                    black.previousPoint = (Black)previous;
                    black.bulletPrefab = bullet;
                    black.firePoint = firePoint;
                    previous = black;
                }
            }
        }
        return go;
    }

    /// <summary>
    /// Runs the game for the given real seconds.
    /// </summary>
    public static void Run(float seconds)
    {
        // Frames are a fixed 0.02 real seconds while t stays below seconds: Run(0.04f) makes two
        // frames, Run(0.05f) three, and zero or a negative value none.
        for (float t = 0f; t < seconds; t += 0.02f)
        {
            Engine.Frame(0.02f);
        }
    }

    public static GameObject Cell(string name)
    {
        // FirstOrDefault gives null when no cell has the name, and Drag relies on that.
        return GameObject.FindGameObjectsWithTag("Cell").FirstOrDefault(c => c.name == name);
    }

    /// <summary>
    /// Drags the item of a shop colour or of a cell onto a cell, or off the board when to names
    /// none.
    /// </summary>
    public static void Drag(string from, string to)
    {
        // A colour name picks that shop slot and any other name a cell; an unknown name or an
        // empty cell leaves item null, and then no drag is made.
        GameObject source = colours.Contains(from) ? GameObject.Find("Shop" + from) : Cell(from);
        Item item = source == null ? null : source.GetComponentInChildren<Item>();
        if (item != null)
        {
            // With no cell named to, the drop goes to the canvas, which has no drop handler, so
            // DragHandler.OnEndDrag sends the item back to where it began.
            EventSystem.Drag(item.gameObject, Cell(to) ?? canvas);
        }
    }
}
