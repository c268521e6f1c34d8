/*
 * Checks tower combat once towers are placed by drag. It covers nearest-enemy targeting and
 * per-level damage, a level-two tower's second barrel firing after its first, Blue's slowing
 * bullets, Red's area damage, and a bullet's impact and its removal with its target. Enemy hp is
 * set to 50 so each hit shows up as an exact drop.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TowerTests : GameTest
{
    [Fact]
    public void ABoughtTowerShootsTheNearestEnemyForItsLevelsDamageAndAShopTowerNever()
    {
        // Setting waveIndex to 1 makes the next wave spawn two enemies.
        ws.waveIndex = 1;
        ws.NextWave();
        Enemy[] enemies = WaitForEnemies(2);
        // No barrel fires before a tower is bought.
        Assert.DoesNotContain("Barrel1: ShootAnim", Animator.played);
        enemies[0].hp = enemies[1].hp = 50;
        Drag("Black", "A1");
        RunUntil(() => enemies[0].hp < 50);
        // A level-one Black hit removes 1 hp, and only the nearest enemy is hit.
        Assert.Equal(49f, enemies[0].hp);
        Assert.Equal(50f, enemies[1].hp);
    }

    [Fact]
    public void ALevelTwoTowersChainedBarrelFiresAfterItsFirst()
    {
        Drag("Black", "A1");
        Drag("Black", "A2");
        Drag("A2", "A1");
        ws.NextWave();
        Enemy enemy = WaitForEnemies(1)[0];
        enemy.hp = 50;
        // The wait stops at 44 or below, so an exact 44 shows the hits add up to 6 without going
        // past it.
        RunUntil(() => enemy.hp <= 44);
        Assert.Equal(44f, enemy.hp);
        Assert.True(Animator.played.IndexOf("Barrel1: ShootAnim") < Animator.played.IndexOf("Barrel2: ShootAnim"));
    }

    [Fact]
    public void ABlueTowersSlowBulletsDamageAndSlowWithoutStacking()
    {
        Drag("Blue", "A1");
        ws.NextWave();
        Enemy enemy = WaitForEnemies(1)[0];
        enemy.hp = 50;
        RunUntil(() => enemy.hp <= 48);
        Assert.Equal(48f, enemy.hp);
        // Two hits of slow still leave a speed of 34, so the slowing does not stack.
        Assert.Equal(34f, enemy.speed, 3);
    }

    [Fact]
    public void ARedTowersBulletDamagesEveryEnemyWithinItsRadiusOnly()
    {
        ws.waveIndex = 2;
        ws.NextWave();
        Enemy[] enemies = WaitForEnemies(3);
        // The first two enemies stand 30 apart and the third 300 further on; speed 0 keeps them
        // there.
        float[] xs = { 100, 130, 400 };
        for (int i = 0; i < 3; i++)
        {
            enemies[i].speed = 0;
            enemies[i].hp = 50;
            enemies[i].transform.position = new Vector3(xs[i], 200, 0);
        }
        Drag("Red", "A1");
        RunUntil(() => enemies[0].hp < 50);
        // The blast on the first enemy also costs the second 1 hp, while the third is outside the
        // radius.
        Assert.Equal(49f, enemies[1].hp);
        Assert.Equal(50f, enemies[2].hp);
    }

    [Fact]
    public void ABulletLeavesAnImpactInItsColourAndGoesWithItsTarget()
    {
        Drag("Yellow", "A1");
        ws.NextWave();
        Enemy enemy = WaitForEnemies(1)[0];
        enemy.hp = 50;
        RunUntil(() => GameObject.Find("Impact") != null);
        Assert.Equal(new Color(1, 1, 0, 1), GameObject.Find("Impact").GetComponentInChildren<Image>().color);
        Run(0.42f);
        Assert.Null(GameObject.Find("Impact"));

        RunUntil(() => Object.FindObjectOfType<Bullet>() != null);
        // Destroying the target while a bullet is in flight removes the bullet by the next short
        // step.
        Object.Destroy(enemy.gameObject);
        Run(0.04f);
        Assert.Null(Object.FindObjectOfType<Bullet>());
    }
}
