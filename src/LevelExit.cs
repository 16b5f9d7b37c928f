/*
 * Sends the player to the next scene after a delay when a User-tagged collider reaches the exit,
 * wrapping to scene 0 after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelExit : MonoBehaviour
{
    [SerializeField] private float LoadDelay = 1.5f;
    [SerializeField] private AudioClip teleportSFX;

    private PlayerController controller;
    private bool isExiting = false;

    // Start is called before the first frame update
    void Start()
    {
        controller= FindObjectOfType<PlayerController>();
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // Body and feet colliders both enter the trigger; the flag keeps it to one load.
        if (other.tag=="User" && !isExiting)
        {
            isExiting = true;
            StartCoroutine(LoadNextLevel());
        }
    }

    IEnumerator LoadNextLevel()
    {
        AudioSource.PlayClipAtPoint(teleportSFX, Camera.main.transform.position);
        // A realtime wait, so the delay holds even if the time scale changes.
        yield return new WaitForSecondsRealtime(LoadDelay);


        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        int nextSceneIndex = currentSceneIndex+1;

        // With 3 scenes, leaving index 2 gives 3, which equals the count, so play returns to scene
        // 0 and the session is destroyed so lives and score restart.
        if(nextSceneIndex==SceneManager.sceneCountInBuildSettings)
        {
            Destroy(FindObjectOfType<GameSession>().gameObject);
            nextSceneIndex = 0;
        }
        FindObjectOfType<ScenePersist>().ResetScenePersist();
        SceneManager.LoadScene(nextSceneIndex);
    }

}
