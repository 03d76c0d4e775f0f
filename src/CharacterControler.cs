/*
 * Moves one player character from keyboard input, toggles its light variable and handles its
 * death. Update turns the held keys into a force on the rigidbody and flips the light with E or
 * Right Control. It then shows or hides the child lights and drives the animator and step sounds.
 * A report from the child death monitor or from a killer sets game over and starts a coroutine
 * that pushes the body down until the game runs again.
 */
using Assets.Scripting.Variables;
using System.Collections;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class CharacterControler : MonoBehaviour
{
    private Light2D[] characterLight;
    private Rigidbody2D rigidBody;
    private Animator anim;
    public bool ArrowsControlls;
    public bool WASTControlls = true;
    public bool isSinglePlayer;
    public float speed = 5f;
    public bool startsWithLight;
    private Vector2 movement;
    public BoolVariable LightState;
    public GameStateVariable GameState;
    public CharacterDeathMonitor deathMonitor;

    //Sound
    AudioSource audioSource;
    public AudioClip[] stepClips;
    public AudioClip deathClip;
    float sinceLastStep;

    public Material lit;
    public Material unlit;

    private void Awake()
    {
        // This runs in Awake so the light variable holds its start value before any Start method
        // reads it.
        LightState.Value = startsWithLight;
    }

    internal void CollisionReport(GameObject source)
    {
        // Only a collider named exactly "Death", or an object carrying CharacterKiller, ends the
        // game. Any other collision only snaps the character, which CharacterDeathMonitor has
        // already done.
        if (source.name.Equals("Death"))
        {
            Debug.Log(name + " character died.");
            GameState.SetGameOver();
            PlayDeath();
            StartCoroutine(Death());
        }
        else if(source.GetComponent<CharacterKiller>() != null)
        {
            Debug.Log(name + " character killed by " + source.name);
            GameState.SetGameOver();
            PlayDeath();
            StartCoroutine(Death());
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        try
        {
            characterLight = transform.GetComponentsInChildren<Light2D>();
        }
        catch (System.Exception ex)
        {

            Debug.LogError(name + " character light missing!");
            // The exception is rethrown after logging, so the rest of Start is skipped.
            throw ex;
        }

        if (!gameObject.TryGetComponent(out rigidBody))
        {
            Debug.LogError(name + " character RigidBody2D missing!");
        }

        if(gameObject.GetComponentInChildren<Animator>() == null)
            Debug.LogError(name + " character Animator missing!");
        else
            anim = gameObject.GetComponentInChildren<Animator>();

        if(LightState == null)
        {
            Debug.LogError(name + " character LighState BoolVariable missing!");
        }

        deathMonitor = gameObject.GetComponentInChildren<CharacterDeathMonitor>();
        if (!deathMonitor)
            Debug.LogError(name + " Character Death Monitor missing!");

        if (!gameObject.TryGetComponent(out audioSource))
        {
            Debug.LogError(name + " Character Audio Manager missing!");
        }

        if (WASTControlls && ArrowsControlls)
        {
            Debug.LogError(name + " Pick only one method of controll.");
        }

        if(WASTControlls == false && ArrowsControlls == false)
        {
            Debug.LogError(name + " Pick a method of controll.");

        }

        // The lights follow the start value, and a character that starts dark also has its
        // material swapped once.
        foreach (var item in characterLight)
        {
            item.gameObject.SetActive(LightState.Value);
        }
        if (!LightState.Value)
        {
            SwapMaterial();
        }
    }

    internal void SnapInDirection(Vector3 direction)
    {
        // The character moves one cell and is centred on it. From (3.4, 2.6) going down, (3.4,
        // 1.6) floors to (3, 1) and becomes (3.5, 1.5).
        transform.position = (transform.position + direction).ToGrid() + new Vector3(0.5f, 0.5f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // In single-player only the lit character takes input, so the one set of keys steers
        // whichever character has the light.
        if (isSinglePlayer && !LightState.Value)
            return;

        if (!GameState.isRunning())
            return;
        Movement();
        LightControls();
        // The child lights are set again every frame, so they follow the variable after any change
        // to it.
        foreach (var item in characterLight)
        {
            item.gameObject.SetActive(LightState.Value);
        }
        SetAnimState();
        SetAudio();
    }

    private void LightControls()
    {
        // With two players, the WASD character toggles with E and the other with Right Control;
        // single-player listens to both keys. Each toggle swaps the material on both players, not
        // only on this one.
        if (WASTControlls || isSinglePlayer)
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                LightState.Value = !LightState.Value;

                GameManagement.instance.playerOne.SwapMaterial();
                GameManagement.instance.playerTwo.SwapMaterial();
            }
        }
        if (!WASTControlls || isSinglePlayer)
        {
            if (Input.GetKeyUp(KeyCode.RightControl))
            {
                LightState.Value = !LightState.Value;

                GameManagement.instance.playerOne.SwapMaterial();
                GameManagement.instance.playerTwo.SwapMaterial();
            }
        }
    }

    private bool Movement()
    {
        float y = 0f;
        float x = 0f;

        // Later checks win: holding A and D gives x = 1, and in single-player an arrow key
        // overrides the opposite WASD key.
        if (WASTControlls || isSinglePlayer)
        {
            if (Input.GetKey(KeyCode.A))
                x = -1f;
            if (Input.GetKey(KeyCode.D))
                x = 1f;
            if (Input.GetKey(KeyCode.W))
                y = 1f;
            if (Input.GetKey(KeyCode.S))
                y = -1f;
        }

        if (!WASTControlls || isSinglePlayer)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
                x = -1f;
            if (Input.GetKey(KeyCode.RightArrow))
                x = 1f;
            if (Input.GetKey(KeyCode.UpArrow))
                y = 1f;
            if (Input.GetKey(KeyCode.DownArrow))
                y = -1f;
        }
        movement = new Vector2(x, y);

        // A force, not a position change, so the character speeds up while a key is held, as far
        // as the rigidbody's drag allows. Each frame adds its share of a physics step, so the push
        // is the same at any frame rate.
        rigidBody.AddForce(movement * speed * (Time.deltaTime / Time.fixedDeltaTime));
        // The result is true when the push is larger than 0.2; with speed 5, pressing any one key
        // gives 5.
        return (movement * speed).magnitude > .2;
    }

    private void SetAnimState()
    {
        if (!GameState.isRunning())
        {
            anim.SetTrigger("Ded");
            return;
        }

        anim.SetFloat("Horizontal", movement.x);
        anim.SetFloat("Vertical", movement.y);
        anim.SetBool("Idle", movement.magnitude < .1f);
        anim.SetBool("Dark", !LightState.Value);
    }

    void SetAudio()
    {
        sinceLastStep += Time.deltaTime;
        if (movement.magnitude > 0.1f)
        {
            PlayStep();
        }
    }

    void PlayStep() {
        // At most one step sound plays every half second, and none while another clip is still
        // playing. sinceLastStep grows every frame, so the first step after standing still plays
        // at once.
        if (!audioSource.isPlaying && sinceLastStep > .5f)
        {
            // The integer form of Random.Range leaves out the upper bound, so every index in
            // stepClips can be picked.
            audioSource.PlayOneShot(stepClips[UnityEngine.Random.Range(0, stepClips.Length)]);
            sinceLastStep = 0;
        }
    }

    void PlayDeath() {
        audioSource.Stop();
        audioSource.PlayOneShot(deathClip);
    }

    void SwapMaterial()
    {
        SpriteRenderer spriteRenderer = anim.gameObject.GetComponent<SpriteRenderer>();
        // Shader names are compared instead of materials because reading .material gives a
        // per-renderer copy. A sprite whose shader is not lit's shader gets lit.
        if (spriteRenderer.material.shader.name == lit.shader.name)
        {
            spriteRenderer.material = unlit;
        }
        else
        {
            spriteRenderer.material = lit;
        }
    }
    IEnumerator Death()
    {
        // Each frame the body is pushed down ten times as hard as a one-key move while the game is
        // not running. When the state is set back to running, as LoadCheckpoint does, the loop
        // ends.
        while (!GameState.isRunning())
        {
            rigidBody.AddForce(Vector2.down * speed * 10f * (Time.deltaTime / Time.fixedDeltaTime));
            yield return null;
        }
    }
}
