/*
 * Reads raw axis input each frame, moves the Rigidbody2D at a fixed speed in physics steps, plays
 * random footstep clips at random intervals while moving, and drives the animator through a
 * two-state standing and walking machine. Update fills movement, which FixedUpdate then uses for
 * both the position step and the footstep check. The last nonzero direction is remembered so the
 * standing animation keeps facing where the player last walked. Pressing the quote key toggles
 * logging of state transitions.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rb;
    [SerializeField] private float _speedPlayer = 5f;
    public Animator animator;
    private Vector2 movement;
    public enum State
    {
        STANDING,
        WALKING,
    };
    /// <summary>
    /// Starts as STANDING, the enum's default value.
    /// </summary>
    private State _currentState;

    [SerializeField] private bool _isDebug;
    /// <summary>
    /// Last nonzero walking direction, fed to the animator while standing.
    /// </summary>
    private float _memoryXaxis;
    private float _memoryYaxis;

    #region SOUND
    // Audio
    [SerializeField] private AudioClip[] pas;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private float timeMinBeforeNextSound = 0.5f;
    [SerializeField] private float timeMaxBeforeNextSound = 0.6f;
    /// <summary>
    /// Current random gap between steps, at first equal to the minimum; timerBeforeNextSound counts
    /// up toward it.
    /// </summary>
    private float timeBeforeNextSound;
    private float timerBeforeNextSound;
    #endregion


    private void Start()
    {
        // Replaces any inspector-assigned AudioSource with the one on this object.
        audioSource = GetComponent<AudioSource>();
        timeBeforeNextSound = timeMinBeforeNextSound;
    }

    private void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");
        // Normalizing keeps diagonal speed equal to straight speed: (1,1) becomes about
        // (0.707,0.707), length 1.
        movement.Normalize();

        if (Input.GetKeyDown(KeyCode.Quote)){
            _isDebug = !_isDebug;
        }

        OnStateUpdate(_currentState);

    }
    private void FixedUpdate() // FixedUpdated est appelée 50 fois par secondes. 
    {
        // Speed 5 with a 0.02 s step moves 0.1 units per physics step.
        _rb.MovePosition(_rb.position + movement * _speedPlayer * Time.fixedDeltaTime); // Fonction mouvement pour déplacer mon joueur via le component Rigidbody 
        ManageStepSound();
    }

    private void ManageStepSound()
    {
        timerBeforeNextSound += Time.fixedDeltaTime;
        // The timer keeps counting while idle, so the first step after standing still can sound at
        // once.
        if (movement.magnitude > 0 & timerBeforeNextSound > timeBeforeNextSound)
        {
            audioSource.PlayOneShot(pas[UnityEngine.Random.Range(0, pas.Length)]);
            // The next gap is picked in the min to max range, 0.5 to 0.6 s by default.
            timeBeforeNextSound = UnityEngine.Random.Range(timeMinBeforeNextSound, timeMaxBeforeNextSound);
            timerBeforeNextSound = 0;
        }
    }

    private void OnStateEnter(State state)
    {
        switch (_currentState)
        {
            case State.STANDING:
                break;
            case State.WALKING:
                break;
            default:
                Debug.LogError("Je suis dans le default du OnStateEnter");
                break;
        }
    }
    private void OnStateExit(State state)
    {
        switch (_currentState)
        {
            case State.STANDING:
                break;
            case State.WALKING:
                break;
            default:
                Debug.LogError("Je suis dans le default du OnStateExit");
                break;
        }
    }
    private void OnStateUpdate(State state)
    {
        switch (_currentState)
        {
            case State.STANDING:
                // Standing shows the last walking direction so the idle pose keeps its facing.
                animator.SetFloat("Horizontal", _memoryXaxis);
                animator.SetFloat("Vertical", _memoryYaxis);
                if (movement.x != 0 || movement.y != 0)
                {
                    TransitionToState(State.STANDING, State.WALKING);
                }
                break;
            case State.WALKING:
                // After normalization this is 1 when moving and 0 when not.
                animator.SetFloat("Speed", movement.sqrMagnitude);
                animator.SetFloat("Horizontal", movement.x);
                animator.SetFloat("Vertical", movement.y);
                // Only a nonzero direction is stored, so stopping does not reset the facing to
                // zero.
                if (movement.x != 0 || movement.y != 0)
                {
                    _memoryXaxis = movement.x;
                    _memoryYaxis = movement.y;
                }
                if (movement.x == 0 && movement.y == 0)
                {
                    TransitionToState(State.WALKING, State.STANDING);
                }
                break;
            default:
                Debug.LogError("Je suis dans le default du OnStateUpdate");
                break;
        }
    }
    private void TransitionToState(State fromState, State toState)
    {
        if (_isDebug)
        {
            Debug.Log($"Exiting : {fromState} to {toState}");
        }
        OnStateExit(fromState);
        // The state changes between the exit and enter calls.
        _currentState = toState;
        OnStateEnter(toState);


    }
}
