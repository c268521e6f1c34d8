using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float hp;
    public float startSpeed = 10f;
    [HideInInspector]
    public float speed;
    public int reward;

    Transform path;
    int pointIndex;
    bool gone;
    WaveSpawner ws;

    // Start is called before the first frame update
    void Start()
    {
        speed = startSpeed;
        path = GameObject.Find("Path").transform;
        ws = FindObjectOfType<WaveSpawner>();
    }

    // Update is called once per frame
    void Update()
    {
        // Walks the points under "Path" in order, at speed units a second of game time.
        Transform point = path.GetChild(pointIndex);
        Vector3 dir = point.position - transform.position;
        float distanceThisFrame = speed * Time.deltaTime;
        if (dir.magnitude <= distanceThisFrame)
        {
            transform.position = point.position;
            pointIndex++;
            if (pointIndex >= path.childCount)
            {
                // The end of the path: it leaves the wave with no reward.
                Leave();
            }
            return;
        }
        transform.Translate(dir.normalized * distanceThisFrame);
    }

    public void TakeDamage(int amount)
    {
        hp -= amount;
        if (hp <= 0 && !gone)
        {
            FindObjectOfType<CurrencyManager>().coins += reward;
            Leave();
        }
    }

    // Counts one fewer alive only once, however many hits land in the frame it goes.
    void Leave()
    {
        if (!gone)
        {
            gone = true;
            ws.EnemiesAlive--;
            Destroy(gameObject);
        }
    }
}
