using UnityEngine;

public class SlowBullet : Bullet
{
    public float slowpercent;

    /// <summary>
    /// Slows from startSpeed, so hits do not stack.
    /// </summary>
    protected override void Damage(Transform enemy)
    {
        base.Damage(enemy);
        Enemy e = enemy.GetComponent<Enemy>();
        if (e != null)
        {
            e.speed = e.startSpeed * (1f - slowpercent);
        }
    }
}
