/*
 * Drives the shop and the board through drag gestures and checks coins, cell contents and recorded
 * animations after each move. It covers buying a tower from a shop slot, greying and refusing
 * slots the coins can't pay for, sending back towers dropped on another kind or off the board,
 * merging equal towers for an upgrade cost, and saving each cell's tower to PlayerPrefs when a
 * wave ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Looks up the Item under the slot named "Shop" plus the colour; after a purchase it returns
    /// the fresh copy, not the bought tower.
    /// </summary>
    static Item ShopItem(string colour)
    {
        return GameObject.Find("Shop" + colour).GetComponentInChildren<Item>();
    }

    [Fact]
    public void AShopTowerDroppedOnAnEmptyCellIsBoughtAndANewCopyTakesItsPlace()
    {
        Item shop = ShopItem("Black");
        Drag("Black", "A1");
        // Buying one Black tower leaves 200 coins, and the copy's label shows its price of 100.
        Assert.Equal(200, cm.coins);
        Assert.Same(shop, ItemIn("A1"));
        Assert.True(shop.GetComponent<DragHandler>().isBought);
        Assert.Equal(GameScene.Cell("A1").transform.position, shop.transform.position);
        Item copy = ShopItem("Black");
        Assert.NotSame(shop, copy);
        Assert.False(copy.GetComponent<DragHandler>().isBought);
        Assert.Equal("100", GameObject.Find("ShopBlack").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void AShopTowerShortOfCoinsShowsGreyAndCantBeTaken()
    {
        // With 150 coins, Yellow greys out after a short run while Red keeps its base colour.
        cm.coins = 150;
        Run(0.04f);
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), ShopItem("Yellow").GetComponent<Image>().color);
        Assert.Equal(ShopItem("Red").baseColor, ShopItem("Red").GetComponent<Image>().color);
        Drag("Yellow", "A1");
        Assert.Null(ItemIn("A1"));
        Assert.Equal(150, cm.coins);
        Assert.NotNull(ShopItem("Yellow"));
    }

    [Fact]
    public void ATowerDroppedOnAnotherKindOrOffTheBoardGoesBack()
    {
        Drag("Black", "A1");
        Drag("Blue", "A2");
        // A tower dropped on a cell holding another kind stays where it was, and so does the other
        // tower.
        Drag("A2", "A1");
        Assert.Equal("Blue", ItemIn("A2").type);
        Assert.Equal("Black", ItemIn("A1").type);
        Drag("A1", "off");
        Assert.Equal("Black", ItemIn("A1").type);
        Assert.Equal(GameScene.Cell("A1").transform.position, ItemIn("A1").transform.position);
        // Dropping on an empty cell moves the tower and leaves A1 empty.
        Drag("A1", "B1");
        Assert.Null(ItemIn("A1"));
        Assert.Equal("Black", ItemIn("B1").type);
    }

    [Fact]
    public void EqualTowersMergeForTheUpgradeCostAndShortOfCoinsTheCellRefuses()
    {
        Drag("Black", "A1");
        Drag("Black", "A2");
        // This is one coin short of the 100 that the successful merge below costs.
        cm.coins = 99;
        Drag("A2", "A1");
        Assert.Contains("A1: NotEnoughMoney", Animator.played);
        Assert.Equal(1, ItemIn("A1").level);
        Assert.Equal(1, ItemIn("A2").level);
        Assert.Equal(99, cm.coins);

        cm.coins = 100;
        Drag("A2", "A1");
        Assert.Equal(2, ItemIn("A1").level);
        Assert.Null(ItemIn("A2"));
        Assert.Equal(0, cm.coins);
    }

    [Fact]
    public void AtAWavesEndEachCellSavesItsTowersTypeAndLevel()
    {
        Drag("Black", "A1");
        Drag("Blue", "B2");
        ws.NextWave();
        WaitForEnemies(1);
        RunUntil(() => ws.EnemiesAlive == 0);
        // One more short step after the last enemy dies lets the end-of-wave save take place.
        Run(0.04f);
        Assert.Equal(1, PlayerPrefs.GetInt("A1"));
        Assert.Equal(1, PlayerPrefs.GetInt("A1lvl"));
        // Blue saves as 3 and Black as 1.
        Assert.Equal(3, PlayerPrefs.GetInt("B2"));
        Assert.Equal(0, PlayerPrefs.GetInt("C3"));
        // An empty cell is still written, with the value 0.
        Assert.True(PlayerPrefs.values.ContainsKey("C3"));
    }
}
