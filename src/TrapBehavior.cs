/*
 * A trap that flips between active and inactive every timeBeforeActivation seconds of physics
 * time, updating its animator and playing a sound on each flip. While active, any object tagged
 * Player staying in its trigger makes GameBehavior destroy the player and reload the scene.
 */
using UnityEngine;

public class TrapBehavior : MonoBehaviour
{
    /// <summary>
    /// Serialized, so a starting value shifts when the first flip comes.
    /// </summary>
    [SerializeField] private float timerTrap;
    [SerializeField] private float timeBeforeActivation = 2f;
    private bool isTrapActivated;
    private BoxCollider2D boxCollider;
    private GameBehavior game;

    [SerializeField] private Animator animator;

    [SerializeField] private AudioClip trapAudio;
    private AudioSource audioSource;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        game = FindObjectOfType<GameBehavior>();
        audioSource = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        timerTrap += Time.fixedDeltaTime;
        CheckTrap();
    }

    private void CheckTrap()
    {
        if (timerTrap >= timeBeforeActivation)
        {
            // With the default 2 s, the trap is on for 2 s, then off for 2 s.
            isTrapActivated = !isTrapActivated;
            animator.SetBool("isActivated", isTrapActivated);

            audioSource.PlayOneShot(trapAudio);

            timerTrap = 0;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isTrapActivated & collision.gameObject.tag == "Player")
        {
            game.GameOver();
        }
    }
}
