/*
 * Keeps one copy across scene loads and destroys later duplicates; ResetScenePersist removes it so
 * the next loaded scene's copy takes over.
 */
using UnityEngine;

public class ScenePersist : MonoBehaviour
{
    void Awake()
    {
        int numScenePersist= FindObjectsOfType<ScenePersist>().Length;
        if(numScenePersist>1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void ResetScenePersist()
    {
        Destroy(gameObject);
    }
}
