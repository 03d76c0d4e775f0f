using Assets.Scripting.Variables;
using UnityEngine;

public class ArrowMovement : MonoBehaviour
{
    public GameStateVariable GameState;
    public Vector3 movementDirection = Vector3.right;
    public float speed = 0.1f;    
    public float distanceTraveledToDeath = 3f;

    private float distanceTraveled = 0f;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameState.isRunning())
            return;

        // Moves at speed units per second; at 0.1 and 3 units it lasts 30 seconds.
        var translation = movementDirection * speed * Time.deltaTime;
        transform.position += translation;
        distanceTraveled += translation.magnitude;

        if (distanceTraveled >= distanceTraveledToDeath)
        {
            // Hides the arrow at once; it leaves the scene at the end of the frame.
            Destroy(gameObject);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any trigger contact ends the arrow, whatever the other collider is.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        Destroy(gameObject);
        gameObject.SetActive(false);
    }
}
