/*
 * Homing projectile. Seek stores the target, Update steps toward it at speed units per second, and
 * when the remaining gap fits in one frame's step the bullet hits. A hit spawns a short impact
 * effect tinted to the bullet's colour, damages the target alone or every Enemy-tagged collider
 * within explosionRadius, and destroys the bullet. If the target disappears first, the bullet is
 * removed with no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet : MonoBehaviour
{

    private Transform target;

    public float speed = 70f;
    public int damage = 50;
    public float explosionRadius;
    public GameObject impactEffect;

    public void Seek(Transform _target)
    {
        target = _target;
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed target compares equal to null, so a bullet whose enemy died in flight
        // vanishes.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 dir = target.position - transform.position;
        float distanceThisFrame = speed * Time.deltaTime;

        // Hitting when the gap is within one step avoids overshooting; at speed 70 and 60 frames
        // per second the step is about 1.17 units.
        if (dir.magnitude <= distanceThisFrame)
        {
            HitTarget();
            return;
        }


        transform.Translate(dir.normalized * distanceThisFrame);
    }

    void HitTarget()
    {
        GameObject effect = Instantiate(impactEffect, transform.position, transform.rotation);
        foreach (Image img in effect.GetComponentsInChildren<Image>())
            img.color = GetComponent<Image>().color;
        effect.transform.SetParent(GameObject.Find("Canvas").transform);
        // The effect is moved onto the target, which can be up to one step from where the bullet
        // stopped.
        effect.transform.position=target.transform.position;
        effect.transform.localScale = Vector3.one;
        // The impact effect is removed after 0.4 s.
        Destroy(effect, 0.4f);

        // A zero radius means single-target damage.
        if (explosionRadius > 0f)
        {
            Explode();
        }
        else
        {
            Damage(target);
        }

        Destroy(gameObject);

    }

    void Explode()
    {
        // Uses 3D physics colliders; only those tagged Enemy are hit, and each takes the full
        // damage.
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider collider in colliders)
        {
            if (collider.tag == "Enemy")
            {
                Damage(collider.transform);
            }
        }
    }

    /// <summary>
    /// Virtual so subclasses can change what a hit does; objects without an Enemy component are
    /// skipped.
    /// </summary>
    protected virtual void Damage(Transform enemy)
    {
        Enemy e = enemy.GetComponent<Enemy>();
        if (e != null)
        {
            e.TakeDamage(damage);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
