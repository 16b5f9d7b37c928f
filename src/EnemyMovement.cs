/*
 * Walks the enemy at a constant horizontal speed and turns it around when its trigger stops
 * overlapping a Ground-tagged collider.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 1f;
    private Rigidbody2D enemyRigidBody;
 
    private BoxCollider2D collisionDetector;
    // Start is called before the first frame update
    void Start()
    {
        enemyRigidBody = GetComponent<Rigidbody2D>();
        collisionDetector = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        MoveEnemy();
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag=="Ground")
        {
            moveSpeed = -moveSpeed;
            FlipEnemy();
        }
    }
    private void FlipEnemy()
    {
        // Velocity still holds the old direction here, so negating its sign gives the new facing:
        // moving right at +1 yields scale x -1.
        transform.localScale = new Vector2(-Mathf.Sign(enemyRigidBody.velocity.x), 1f);
    }

    private void MoveEnemy()
    {
        enemyRigidBody.velocity = new Vector2(moveSpeed, 0f);
    }
}
