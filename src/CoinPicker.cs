/*
 * Scores one point through GameSession when a User-tagged collider touches the coin, then removes
 * it.
 */
using UnityEngine;

public class CoinPicker : MonoBehaviour
{
    [SerializeField] private AudioClip coinPickupSFX;
    private bool wasCollected = false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "User"&& !wasCollected)
        {
            // The flag keeps the coin to one point even if several User colliders enter it.
            wasCollected= true;
            FindObjectOfType<GameSession>().CalculateScore();
            Destroy(gameObject);
            AudioSource.PlayClipAtPoint(coinPickupSFX, Camera.main.transform.position);
        }
    }
}
