/*
 * Keeps lives and score across scene loads as a single persisting object, and updates their text
 * and life icons. A player death either costs a life and reloads the current scene or, on the last
 * life, clears ScenePersist and restarts from scene 0.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSession : MonoBehaviour
{
    [SerializeField] private int playerLive = 3;
    [SerializeField] private List<Image> lifeImages= new List<Image>();

    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private TextMeshProUGUI livesText;
    [SerializeField] private int score;



    private void Awake()
    {
        int numGameSession = FindObjectsOfType<GameSession>().Length;
        // A session carried over from an earlier scene is already counted, so the new copy
        // destroys itself and lives and score are kept.
        if (numGameSession > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        UpdateLifeDisplay();
    }
    // Start is called before the first frame update
    void Start()
    {
        livesText.text = playerLive.ToString();
        scoreText.text = score.ToString();
    }

    public void CalculateScore()
    {
        score++;
        scoreText.text= score.ToString();
    }

    public void PlayerDeath()
    {
        if (playerLive>1)
        {
            TakeLife();
        }
        else
        {
            ResetGameSession();
        }
    }

    private void ResetGameSession()
    {
        FindObjectOfType<ScenePersist>().ResetScenePersist();
        SceneManager.LoadScene(0);
        // Destroying this session lets scene 0's own copy start with default lives and score.
        Destroy(gameObject);
    }

    private void TakeLife()
    {
        playerLive--;
        livesText.text = playerLive.ToString();
        UpdateLifeDisplay();
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(currentSceneIndex);
    }

    private void UpdateLifeDisplay()
    {
        // Icons with an index below playerLive stay shown: with 2 lives and 3 icons, icons 0 and 1
        // show and icon 2 hides.
        for (int i = 0; i < lifeImages.Count; i++)
        {
            if (i < playerLive)
            {
                lifeImages[i].enabled = true;
            }
            else
            {
                lifeImages[i].enabled = false; // hide 
            }
        }
    }

}
