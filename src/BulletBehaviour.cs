/*
 * Moves a spinning projectile horizontally the way the player faces, and removes it on any trigger
 * or collision, also removing Enemy-tagged objects it touches.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    [SerializeField] private float bulletVelocity = 5f;


    private Rigidbody2D bulletRB;
    private float xVelocity;

    private PlayerController player;

    private void Start()
    {
        bulletRB = GetComponent<Rigidbody2D>();
        player= FindObjectOfType<PlayerController>();
        // Direction is fixed once at spawn: the player's localScale.x is ±1 from its flip, so
        // facing left with velocity 5 gives -5.
        xVelocity = player.transform.localScale.x * bulletVelocity;

        float rotationAmount = 150f;
        bulletRB.angularVelocity = rotationAmount;
    }

    private void Update()
    {
        bulletRB.velocity = new Vector2(xVelocity, 0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            Destroy(other.gameObject);
        }
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        Destroy(gameObject);
    }
}
