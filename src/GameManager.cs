using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int[] gameSpeed;
    int currentSpeedIterator = 0;
    public WaveSpawner waveSpawner;
    public GameObject nextWave, speedUp, pauseMenu;

    // Start is called before the first frame update
    void Start()
    {
        waveSpawner = FindObjectOfType<WaveSpawner>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame. When a wave ends the speed resets to 1x, unless the pause menu is up, and
        // the cycle index resets, so each wave starts at normal speed.
        if (waveSpawner.EnemiesAlive > 0)
        {
            speedUp.SetActive(true);
            nextWave.SetActive(false);
        }
        else
        {
            speedUp.SetActive(false);
            nextWave.SetActive(true);
            if (!pauseMenu.activeSelf)
            {
                Time.timeScale = 1f;
            }
            currentSpeedIterator = 0;
        }
    }

    /// <summary>
    /// The index wraps through gameSpeed, so repeated presses cycle the speeds. An empty array
    /// throws here.
    /// </summary>
    public void SpeedUp()
    {
        currentSpeedIterator++;
        Time.timeScale = gameSpeed[currentSpeedIterator % gameSpeed.Length];
    }

    public void EndScreen()
    {
        PlayerPrefs.SetString("delete", "yes");
    }

    public void Pause()
    {
        pauseMenu.SetActive(true);
        pauseMenu.GetComponent<Animator>().Play("PauseFadeIn");
        // timeScale 0 also stops the tower and bullet timers that use Time.deltaTime.
        Time.timeScale = 0f;
    }

    public void Resume()
    {
        pauseMenu.SetActive(false);
        pauseMenu.GetComponent<Animator>().Play("PauseFadeOut");
        // Restores the speed picked before pausing, not 1x.
        Time.timeScale = gameSpeed[currentSpeedIterator % gameSpeed.Length];
    }

    public void Restart()
    {
        // Wipes every saved key, including the board layout ItemSlot writes, before reloading the
        // first scene.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
    }
}
