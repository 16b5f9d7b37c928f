/*
 * Drives the player from Input System messages: OnMove stores the input that Update turns into run
 * and climb velocity, while OnJump and OnFire act at once. Each frame it also checks the body
 * collider against deadly layers. A hit clears playerIsAlive, which halts Update and the input
 * handlers, launches the body and after half a second hands control to GameSession.PlayerDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float playerSpeed = 8f;
    [SerializeField] private float jumpSpeed = 16.5f;
    [SerializeField] private float climbSpeed = 4f;
    [SerializeField] private bool playerIsAlive = true;
    [SerializeField] private Vector2 deathDive = new Vector2(10f, 20f);

    [SerializeField] GameObject bullet;
    [SerializeField] Transform gun;

    [SerializeField] private AudioClip deathSFX;

    private Vector2 moveInput;

    private Rigidbody2D playerRigidbody;
    private float defaultPlayerGravity;

    private Animator animator;
    private CapsuleCollider2D playerBodyCollider;
    private BoxCollider2D playerFeetCollider;
    // Start is called before the first frame update
    void Start()
    {
        playerRigidbody=GetComponent<Rigidbody2D>();
        animator=GetComponent<Animator>();
        playerBodyCollider = GetComponent<CapsuleCollider2D>();
        playerFeetCollider = GetComponent<BoxCollider2D>();  
        // Saved so gravity can be restored after ladder climbing sets it to zero.
        defaultPlayerGravity = playerRigidbody.gravityScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Once dead, skipping Update also keeps PlayerDies from starting the death coroutine
        // again.
        if(!playerIsAlive) { return; }
        Move();
        FlipPlayer();
        ClimbLadder();
        PlayerDies();
    }

    private void ClimbLadder()
    {
        if (!playerFeetCollider.IsTouchingLayers(LayerMask.GetMask("Ladder")))
        {

            PlayerLadderClimbingAnimation(false);
            playerRigidbody.gravityScale = defaultPlayerGravity;
        }
        else
        {
            // On a ladder, vertical speed comes only from input, and zero gravity stops the player
            // sliding down when input is zero.
            Vector2 climbVelocity = new Vector2(playerRigidbody.velocity.x, moveInput.y * climbSpeed);
            playerRigidbody.velocity = climbVelocity;
            playerRigidbody.gravityScale = 0f;

            // The climb animation plays only while moving up or down.
            bool playerHasVerticalSpeed = Mathf.Abs(playerRigidbody.velocity.y) > Mathf.Epsilon;
            PlayerLadderClimbingAnimation(playerHasVerticalSpeed);


        }
    }
    private void FlipPlayer()
    {
        // Facing changes only while moving, so a standing player keeps the last direction, which
        // bullets read from localScale.
        if(Mathf.Abs(playerRigidbody.velocity.x) > Mathf.Epsilon)
        {
            transform.localScale = new Vector2(Mathf.Sign(playerRigidbody.velocity.x), 1f);
        }
    }
    private void Move()
    {       
        // Horizontal speed is replaced by input each frame, but vertical speed is kept so jumps
        // and falls continue.
        Vector2 playerVelocity = new Vector2(moveInput.x * playerSpeed, playerRigidbody.velocity.y);
        playerRigidbody.velocity = playerVelocity;

        bool playerHasHorizontalSpeed = Mathf.Abs(playerRigidbody.velocity.x) > Mathf.Epsilon;
        PlayerRunningAnimation(playerHasHorizontalSpeed);


    }

    void OnMove(InputValue value)
    {
        if (!playerIsAlive) { return; }
        moveInput= value.Get<Vector2>();
    }

    private void OnJump(InputValue value)
    {
        if (!playerIsAlive) { return; }
        // Jumps are allowed only while the feet touch Ground, and the boost adds to the current
        // vertical speed.
        if (!playerFeetCollider.IsTouchingLayers(LayerMask.GetMask("Ground"))) { return; }

        if(value.isPressed)
        {
            playerRigidbody.velocity += new Vector2(0f, jumpSpeed);
        }
    }

    private void OnFire(InputValue value)
    {
        if (!playerIsAlive) { return; }
        // The bullet takes its direction from this object's scale in its own Start, not from the
        // rotation passed here.
        Instantiate(bullet, gun.position, transform.rotation); 
    }

    private void PlayerRunningAnimation(bool isRunning)
    {
        animator.SetBool("isRunning", isRunning);
    }

    private void PlayerLadderClimbingAnimation(bool isClimbing)
    {
        animator.SetBool("isClimbing", isClimbing);
    }

    private void PlayerDies()
    {
        if( playerBodyCollider.IsTouchingLayers(LayerMask.GetMask("Enemies","Hazard", "WaterHazard")))
        {
            StartCoroutine(DeathAlgorithm());
        }

    }

    IEnumerator DeathAlgorithm()
    {
        playerIsAlive = false;
        animator.SetTrigger("isDead");
        AudioSource.PlayClipAtPoint(deathSFX, Camera.main.transform.position);
        // With Move no longer running, this upward and sideways throw is not overwritten.
        playerRigidbody.velocity = deathDive;
        yield return new WaitForSecondsRealtime(0.5f);
        FindObjectOfType<GameSession>().PlayerDeath();

    }
}
