/*
 * Checks wave flow: the alive/total label during a wave and the round label after it, the tenth
 * wave's single boss, and the coin reward for killed enemies against those that reach the end of
 * the path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveTests : GameTest
{
    [Fact]
    public void NextWaveStartsOneWaveARewardAndTheRoundLabelShowsWhenItEnds()
    {
        ws.NextWave();
        Run(0.04f);
        Assert.True(ws.alivePerAllText.gameObject.activeSelf);
        // The label reads alive enemies over the wave's total.
        Assert.Equal("1 / 1", ws.alivePerAllText.text);
        Enemy[] enemies = WaitForEnemies(1);
        Assert.Equal(1f, enemies[0].hp);
        enemies[0].TakeDamage(1);
        Run(0.04f);
        Assert.False(ws.alivePerAllText.gameObject.activeSelf);
        Assert.True(ws.whichWaveText.gameObject.activeSelf);
        Assert.Equal("Round 2", ws.whichWaveText.text);

        // The first wave's handler must not run again, nor its spawning go on into this wave.
        ws.NextWave();
        Run(0.04f);
        Assert.Equal("2 / 2", ws.alivePerAllText.text);
        WaitForEnemies(2);
        // After three more seconds there are still only two enemies, and waveIndex has moved only
        // once.
        Run(3f);
        Assert.Equal(2, Enemies().Length);
        Assert.Equal(2, ws.waveIndex);
    }

    [Fact]
    public void TheTenthWaveIsOneRedBoss()
    {
        // Setting waveIndex to 9 makes the next wave the tenth.
        ws.waveIndex = 9;
        ws.NextWave();
        Run(0.04f);
        Enemy boss = Assert.Single(Enemies());
        Assert.Equal(100f, boss.hp);
        Assert.All(boss.GetComponentsInChildren<Image>(), i => Assert.Equal(Color.red, i.color));
        Assert.Equal(1.4f, boss.transform.localScale.x, 3);
        Assert.Equal("1 / 1", ws.alivePerAllText.text);
    }

    [Fact]
    public void AKilledEnemyPaysOnceAndOneAtThePathsEndPaysNothing()
    {
        ws.NextWave();
        Enemy enemy = WaitForEnemies(1)[0];
        enemy.TakeDamage(1);
        // A second hit on an already dead enemy pays no further reward, so coins stay at 310.
        enemy.TakeDamage(1);
        Assert.Equal(310, cm.coins);
        Assert.Equal(0, ws.EnemiesAlive);

        Run(1.1f);
        ws.NextWave();
        WaitForEnemies(2);
        RunUntil(() => ws.EnemiesAlive == 0);
        Run(0.04f);
        Assert.Empty(Enemies());
        // Enemies that leave by the path's end add no coins.
        Assert.Equal(310, cm.coins);
    }
}
