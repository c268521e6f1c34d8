/*
 * Drives GameManager through the scene that GameTest builds anew for each test, checking the time
 * scale, which buttons show, the pause menu and the saved keys after each action.
 */
using UnityEngine;
using Xunit;

public class GameManagerTests : GameTest
{
    [Fact]
    public void SpeedUpCyclesDuringAWaveAndTheWaveEndBringsBackOneTimesAndNextWave()
    {
        ws.NextWave();
        Run(0.04f);
        Assert.True(gm.speedUp.activeSelf);
        Assert.False(gm.nextWave.activeSelf);
        gm.SpeedUp();
        Assert.Equal(2f, Time.timeScale);
        gm.SpeedUp();
        gm.SpeedUp();
        Assert.Equal(1f, Time.timeScale);
        gm.SpeedUp();
        // Wave one is expected to bring a single enemy that one point of damage kills, which ends
        // the wave.
        WaitForEnemies(1)[0].TakeDamage(1);
        Run(0.04f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gm.nextWave.activeSelf);
        Assert.False(gm.speedUp.activeSelf);
    }

    [Fact]
    public void PauseShowsTheMenuAndStopsTimeAndResumeBringsBackTheChosenSpeed()
    {
        ws.NextWave();
        Run(0.04f);
        gm.SpeedUp();
        gm.Pause();
        Assert.True(gm.pauseMenu.activeSelf);
        Assert.Contains("PauseMenu: PauseFadeIn", Animator.played);
        // At a time scale of zero no game time passes, so two real seconds bring no enemy.
        Run(2f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Enemies());
        gm.Resume();
        Assert.False(gm.pauseMenu.activeSelf);
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void RestartWipesTheSavedKeysAndBuildsTheSceneAgain()
    {
        Drag("Black", "A1");
        PlayerPrefs.SetInt("A1", 1);
        gm.Restart();
        Run(0.04f);
        Assert.Empty(PlayerPrefs.values);
        // gm still holds the old scene's GameManager; the load destroyed it, so it compares equal
        // to null.
        Assert.True(gm == null);
        Assert.Null(ItemIn("A1"));
        Assert.Equal(300, GameScene.cm.coins);
    }

    [Fact]
    public void EndScreenMarksTheSaveForDeletion()
    {
        gm.EndScreen();
        Assert.Equal("yes", PlayerPrefs.GetString("delete"));
    }
}
