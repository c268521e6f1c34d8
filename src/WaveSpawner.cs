/*
 * Starts waves and spawns enemies under this object. NextWave registers a reward callback on
 * AdsMgr and shows an ad, and the wave begins only when that callback runs. The callback advances
 * waveIndex, sets the count, and either spawns one boss on every tenth wave or starts a coroutine
 * that spawns normal enemies a second apart. Update shows EnemiesAlive in an alive / total
 * counter; GameManager and ItemSlot read the same field to detect a wave's end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WaveSpawner : MonoBehaviour
{

    public int EnemiesAlive;
    int allEnemy;

    public Transform spawnPoint;
    public GameObject enemy;
    public int waveIndex = 0;
    public Text alivePerAllText, whichWaveText;
    public Animator wayAnim;

    public void NextWave()
    {
        // Assignment replaces any earlier callback, so only the latest registration starts a wave
        // when the reward arrives.
        AdsMgr.Inst.onGetReward = (string a) =>
        {
            wayAnim.Play("WayFadeIn");
            waveIndex++;
            alivePerAllText.gameObject.SetActive(true);
            whichWaveText.gameObject.SetActive(false);
            // Hidden now and shown when the wave ends, so it names the round after this one.
            whichWaveText.text = I2.Loc.ScriptLocalization.txtRound + (waveIndex + 1).ToString();
            if (waveIndex % 10 == 0)
            {
                EnemiesAlive = allEnemy = 1;
                SpawnBoss();
            }
            else
            {
                // Integer Random.Range excludes its maximum. For waves 1 to 9, waveIndex / 10 is 0
                // and Range(w, w) returns w, so wave 7 has exactly 7 enemies; wave 25 draws from
                // 23 to 26.
                allEnemy = EnemiesAlive = Random.Range(waveIndex - waveIndex / 10, waveIndex + waveIndex / 10);
                StartCoroutine(SpawnWave());
            }
        };
        AdsMgr.Inst.ShowAd(string.Empty);
    }

    void Start()
    {

    }

    void Update()
    {
        if (EnemiesAlive > 0)
        {
            // Shows the counter while enemies remain; at zero it is hidden and the next round
            // label is shown instead.
            alivePerAllText.text = EnemiesAlive.ToString() + " / " + allEnemy.ToString();
        }
        else
        {
            alivePerAllText.gameObject.SetActive(false);
            whichWaveText.gameObject.SetActive(true);
        }
    }

    IEnumerator SpawnWave()
    {
        // One second of lead-in, then one enemy per second, so a wave of n lasts about n + 1
        // seconds.
        // The count is kept, so a wave started during the last second spawns no more here.
        int count = allEnemy;
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < count; i++)
        {
            SpawnEnemy(i);
            yield return new WaitForSeconds(1f);
        }
    }

    void SpawnBoss()
    {
        GameObject clone = Instantiate(enemy, spawnPoint.position, spawnPoint.rotation);
        // Boss health comes from CalculateBossHp rather than the random range.
        clone.GetComponent<Enemy>().hp = CalculateBossHp();
        clone.GetComponent<Image>().color = Color.red;
        // Index 1 is the first child Image, because the root's own Image comes first in
        // GetComponentsInChildren; the prefab needs at least two Images.
        clone.GetComponentsInChildren<Image>()[1].color = Color.red;
        clone.transform.SetParent(this.transform);
        // The boss is drawn at 1.4 times the spawner's scale.
        clone.transform.localScale = this.transform.localScale * 1.4f;
    }

    void SpawnEnemy(int num)
    {
        GameObject clone = Instantiate(enemy, spawnPoint.position, spawnPoint.rotation);
        // Uses the same integer range as the wave size, so at wave 25 health is 23 to 26.
        clone.GetComponent<Enemy>().hp = Random.Range(waveIndex - waveIndex / 10, waveIndex + waveIndex / 10);
        clone.transform.SetParent(this.transform);
        clone.transform.localScale = this.transform.localScale;
        // From wave 11 on, a roll of 1 to 99 below 15 (14 in 99) makes the enemy 1.4 times faster
        // and green.
        if (waveIndex > 10)
        {
            int fastRandom = Random.Range(1, 100);
            if (fastRandom < 15)
            {
                clone.GetComponent<Enemy>().startSpeed *= 1.4f;
                clone.GetComponent<Image>().color = Color.green;
                clone.GetComponentsInChildren<Image>()[1].color = Color.green;
            }
        }
        // After wave 50 a second roll gives a 9 in 99 chance of another speed boost, which stacks
        // with the first to 1.82 times speed, and a 7 in 99 chance of a tougher magenta enemy.
        if (waveIndex > 50)
        {
            int fastRandom = Random.Range(1, 100);

            if (fastRandom < 10)
            {
                clone.GetComponent<Enemy>().startSpeed *= 1.3f;
                clone.GetComponent<Image>().color = Color.green;
                clone.GetComponentsInChildren<Image>()[1].color = Color.green;
            }
            else if (fastRandom < 17)
            {
                // This is the float Range: at wave 60, health is drawn between 54 * 1.75 = 94.5
                // and 66 * 2 = 132.
                clone.GetComponent<Enemy>().hp = Random.Range((waveIndex - waveIndex / 10) * 1.75f, (waveIndex + waveIndex / 10) * 2);
                clone.GetComponent<Image>().color = Color.magenta;
                clone.GetComponentsInChildren<Image>()[1].color = Color.magenta;
            }
        }
    }

    /// <summary>
    /// Health is waveIndex squared, divided by 1 + (waveIndex - 30) / 100 from wave 30 on, then
    /// truncated: wave 20 gives 400, wave 40 gives 1600 / 1.1 = 1454.
    /// </summary>
    int CalculateBossHp()
    {
        float denominator = 1.0f;

        if (waveIndex >= 30)
        {
            denominator += (waveIndex - 30) / 100f;
        }

        return (int)((waveIndex * waveIndex) / denominator);
    }
}
