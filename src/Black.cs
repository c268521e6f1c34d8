/*
 * Drives one shooter of a tower item. Every half second it picks the nearest object tagged
 * enemyTag. Each frame, once the drag handlers on it and its parents report the item bought, it
 * refreshes damage, fire rate and upgrade price from the Item level, then fires a homing Bullet.
 * Shooters are chained: the firstPoint one fires on its own countdown and raises previousShoot,
 * and each other one waits for its previousPoint's flag, runs a short delay, fires and clears that
 * flag, so the group fires in sequence. ItemSlot reads upgradeCost when two equal items are
 * merged.
 */
using UnityEngine;

public class Black : MonoBehaviour
{
    private Transform target;
    private Enemy targetEnemy;

    public int upgradeCost;

    [Header("Unity Setup Fields")]

    public string enemyTag = "Enemy";

    [Header("Use Bullets (default)")]
    public GameObject bulletPrefab;
    /// <summary>
    /// Seconds until the first point's next shot; Start seeds it with fireRate, and after each shot
    /// it restarts at 1 / fireRate.
    /// </summary>
    private float fireCountdown;
    public int dmg;
    public float fireRate = 1f;
    public Transform firePoint;

    Animator anim;

    public bool firstPoint;
    /// <summary>
    /// Shooter whose shot triggers this one; it must be assigned whenever firstPoint is false,
    /// because Update reads it unchecked.
    /// </summary>
    public Black previousPoint;
    /// <summary>
    /// The inspector value only seeds waitTimer in Start; Update overwrites it every frame.
    /// </summary>
    public float waitTime;
    private float waitTimer;
    [HideInInspector]
    public bool previousShoot;

    /// <summary>
    /// Level source for stats and timing, looked up on the parent and then the grandparent; Update
    /// needs it found.
    /// </summary>
    Item item;

    // Start is called before the first frame update
    void Start()
    {
        waitTimer = waitTime;
        fireCountdown = fireRate;
        anim = GetComponent<Animator>();
        // Targeting runs at once and then every 0.5 s rather than per frame, so the chosen enemy
        // can be up to half a second stale.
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
    /// Linear scan for the closest tagged enemy. The strict comparison keeps the first one found on
    /// a tie, and with no enemies target becomes null, which stops firing in Update.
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
        // Uses the fireRate left by the previous frame's UpdateStats, or the inspector value on
        // the first frame. At level 3, fireRate is 2 / 3, so 1 / fireRate = 1.5 s, and dividing by
        // 3 gives a 0.5 s chain delay.
        waitTime = (1f / fireRate) / item.level;


        // Nothing updates or fires while a DragHandler on this object, its parent or its
        // grandparent reports the item unbought, so a shop item stays idle.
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

        // Stats are refreshed before the target check, so damage and upgradeCost stay current even
        // with nothing to shoot.
        UpdateStats();
        if (target == null)
        {
            return;
        }

        LockOnTarget();

        // Intervals from 1 / fireRate grow with level: 0.67 s at level 1, 1.33 s at level 2, 2 s
        // at level 6.
        if (firstPoint)
        {
            if (fireCountdown <= 0f)
            {
                Shoot();
                fireCountdown = 1f / fireRate;
            }
            // The decrement comes after the check, so the countdown can go below zero and the shot
            // lands on the first frame at or past the deadline.
            fireCountdown -= Time.deltaTime;
        }
        else
        {
            // Followers fire only after their predecessor has shot; the 0.03 s threshold lets the
            // shot through just before the timer reaches zero.
            if (previousPoint.previousShoot)
            {
                waitTimer -= Time.deltaTime;
                if (waitTimer <= 0.03f)
                {
                    Shoot();
                    waitTimer = waitTime;
                    // Rearming the timer and clearing the predecessor's flag together make the
                    // follower wait for that predecessor's next shot.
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
        GameObject bulletGO = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        Bullet bullet = bulletGO.GetComponent<Bullet>();
        // Bullets live under the object named Canvas; SetParent keeps world scale, so local scale
        // is reset to one afterwards.
        bulletGO.transform.SetParent(GameObject.Find("Canvas").transform);
        bulletGO.transform.localScale = Vector3.one;
        bullet.damage = dmg;
        if (bullet != null)
        {
            // Raising this flag is what releases the next shooter in the chain.
            previousShoot = true;
            bullet.Seek(target);
            anim.Play("ShootAnim");
        }

    }

    /// <summary>
    /// Maps item.level to damage, fire rate and the price of merging up to the next level. Levels
    /// outside 1 to 6 leave the fields unchanged, and level 6 has no cost entry, so upgradeCost
    /// keeps its previous value there.
    /// </summary>
    void UpdateStats()
    {
        switch (item.level)
        {
            case 1:
                dmg = 1;
                fireRate = 1.5f/item.level;
                break;
            case 2:
                dmg = 3;
                fireRate = 1.5f / item.level;
                break;
            case 3:
                dmg = 6;
                fireRate = 2f / item.level;
                break;
            case 4:
                dmg = 10;
                fireRate = 2.5f / item.level;
                break;
            case 5:
                dmg = 16;
                fireRate = 3f / item.level;
                break;
            case 6:
                dmg = 25;
                fireRate = 3f / item.level;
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
