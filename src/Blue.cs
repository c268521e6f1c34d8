/*
 * Follows the same shooter scheme as Black for a tower whose bullets slow enemies. It retargets
 * the nearest tagged enemy every half second, stays idle until the item is bought, refreshes stats
 * from the Item level on its parent or grandparent, and fires SlowBullet projectiles that carry
 * both damage and slowpercent. A firstPoint shooter fires on its own countdown and raises
 * previousShoot; the others wait for their previousPoint's flag, delay, fire and clear it.
 * ItemSlot reads upgradeCost for merges.
 */
using UnityEngine;

public class Blue : MonoBehaviour
{
    private Transform target;
    private Enemy targetEnemy;

    public int upgradeCost;

    [Header("Unity Setup Fields")]

    public string enemyTag = "Enemy";

    [Header("Use Bullets (default)")]
    public GameObject bulletPrefab;
    /// <summary>
    /// Start does not set it, so it begins at zero and a firstPoint shooter fires on the first
    /// frame it has a target.
    /// </summary>
    private float fireCountdown;
    public int dmg;
    public float fireRate = 1f;
    public Transform firePoint;

    Animator anim;

    public bool firstPoint;
    /// <summary>
    /// Fraction copied into each SlowBullet; UpdateStats sets it from the level, from 0.15 at level
    /// 1 up to 0.5 at level 6.
    /// </summary>
    public float slowpercent;
    /// <summary>
    /// Must be assigned whenever firstPoint is false, because Update reads it unchecked.
    /// </summary>
    public Blue previousPoint;
    public float waitTime;
    private float waitTimer;
    [HideInInspector]
    public bool previousShoot;

    Item item;

    // Start is called before the first frame update
    void Start()
    {
        // The inspector waitTime only seeds the first chained delay; Update recomputes waitTime
        // every frame.
        waitTimer = waitTime;
        anim = GetComponent<Animator>();
        // Retargets immediately and then every 0.5 s.
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
        if (transform.parent.GetComponent<Item>() != null)
        {
            item = transform.parent.GetComponent<Item>();
        }
        else if (transform.parent.parent.GetComponent<Item>() != null)
        {
            item = transform.parent.parent.GetComponent<Item>();
        }
    }

    /// <summary>
    /// Keeps the first of equally near enemies; with none, target becomes null and Update stops
    /// firing.
    /// </summary>
    void UpdateTarget()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag(enemyTag);
        float shortestDistance = Mathf.Infinity;

        GameObject nearestEnemy = null;
        foreach (GameObject enemy in enemies)
        {
            float distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);
            if (distanceToEnemy < shortestDistance)
            {
                shortestDistance = distanceToEnemy;
                nearestEnemy = enemy;
            }
        }

        if (nearestEnemy != null)
        {
            target = nearestEnemy.transform;
            targetEnemy = nearestEnemy.GetComponent<Enemy>();
        }
        else
        {
            target = null;
        }
    }

    void Update()
    {
        // Since UpdateStats sets fireRate = 1 / level, this is level / level, so the chain delay
        // is always 1 s. Only the first frame differs, using the inspector fireRate, for example 1
        // / level with the default of 1.
        waitTime = (1f / fireRate) / item.level;


        // Stays idle while a DragHandler on this object, its parent or its grandparent reports the
        // item unbought.
        if (transform.GetComponent<DragHandler>() != null)
        {
            if (!transform.GetComponent<DragHandler>().isBought)
            {
                return;
            }
        }
        if (transform.parent.GetComponent<DragHandler>() != null)
        {
            if (!transform.parent.GetComponentInParent<DragHandler>().isBought)
            {
                return;
            }
        }
        if (transform.parent.parent.GetComponent<DragHandler>() != null)
        {
            if (!transform.parent.parent.GetComponentInParent<DragHandler>().isBought)
            {
                return;
            }
        }

        // Stats are refreshed before the target check, so damage, slow and upgradeCost stay
        // current with nothing to shoot.
        UpdateStats();
        if (target == null)
        {
            return;
        }

        LockOnTarget();

        // Intervals from 1 / fireRate grow with level: 1 s at level 1, 2 s at level 2, 6 s at
        // level 6, while damage and slow rise.
        if (firstPoint)
        {
            if (fireCountdown <= 0f)
            {
                Shoot();
                fireCountdown = 1f / fireRate;
            }
            // The decrement comes after the check, so the shot lands on the first frame at or past
            // the deadline.
            fireCountdown -= Time.deltaTime;
        }
        else
        {
            // Followers fire only after their predecessor has shot, once waitTimer is within 0.03
            // s of zero; the flag is then cleared so they wait for its next shot.
            if (previousPoint.previousShoot)
            {
                waitTimer -= Time.deltaTime;
                if (waitTimer <= 0.03f)
                {
                    Shoot();
                    waitTimer = waitTime;
                    previousPoint.previousShoot = false;
                }
            }
        }
    }

    void LockOnTarget()
    {
        Vector3 dir = target.position - transform.position;
    }

    void Shoot()
    {
        // Without a fire point no bullet is made and previousShoot stays false, so followers in
        // the chain do not fire either.
        if (firePoint == null)
        {
            return;
        }

        GameObject bulletGO = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        SlowBullet bullet = bulletGO.GetComponent<SlowBullet>();
        // Bullets live under the object named Canvas; SetParent keeps world scale, so local scale
        // is reset to one.
        bulletGO.transform.SetParent(GameObject.Find("Canvas").transform);
        bulletGO.transform.localScale = Vector3.one;
        // Slow and damage are copied at spawn, so later stat changes leave bullets already in
        // flight unaffected.
        bullet.slowpercent = slowpercent;
        bullet.damage = dmg;
        if (bullet != null)
        {
            bullet.Seek(target);
            anim.Play("ShootAnim");
            // Raising this flag releases the next shooter in the chain.
            previousShoot = true;
        }

    }

    /// <summary>
    /// Damage and slow rise with level while fireRate is 1 / level. Level 6 has no cost entry, so
    /// upgradeCost keeps its previous value there.
    /// </summary>
    void UpdateStats()
    {
        switch (item.level)
        {
            case 1:
                dmg = 1;
                slowpercent = 0.15f;
                fireRate = 1f / item.level;
                break;
            case 2:
                dmg = 2;
                slowpercent = 0.2f;
                fireRate = 1f / item.level;
                break;
            case 3:
                dmg = 4;
                slowpercent = 0.25f;
                fireRate = 1f / item.level;
                break;
            case 4:
                dmg = 6;
                slowpercent = 0.3f;
                fireRate = 1f / item.level;
                break;
            case 5:
                dmg = 8;
                slowpercent = 0.4f;
                fireRate = 1f / item.level;
                break;
            case 6:
                dmg = 11;
                slowpercent = 0.5f;
                fireRate = 1f / item.level;
                break;
        }

        switch (item.level)
        {
            case 1:
                upgradeCost = 100;
                break;
            case 2:
                upgradeCost = 200;
                break;
            case 3:
                upgradeCost = 450;
                break;
            case 4:
                upgradeCost = 900;
                break;
            case 5:
                upgradeCost = 2000;
                break;

        }
    }
}
