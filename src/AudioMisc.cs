/*
 * Plays button and door sound effects through one AudioSource on a single shared instance, reached
 * through Instance. Awake keeps the first instance and destroys the game object of any later one.
 * The source is fetched in Start.
 */
using Assets.Scripting.Variables;
using UnityEngine;
using UnityEngine.Audio;


public class AudioMisc : MonoBehaviour
{
    private AudioSource source;
    public AudioClip buttonPress;
    public AudioClip buttonFail;
    public AudioClip openDoors;

    private static AudioMisc _instance;
    public static AudioMisc Instance { get { return _instance; } }


    private void Awake()
    {
        // A second copy removes its whole game object and leaves the first instance in place.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!gameObject.TryGetComponent(out source))
        {
            Debug.LogError(name + " audio source missing!");
        }
    }

    public void PlayOpenDoors()
    {
        // Stopping first cuts off any sound still playing, so only the newest effect is heard.
        source.Stop();
        source.PlayOneShot(openDoors);
    }

    public void PlayButtonPress()
    {
        source.Stop();
        source.PlayOneShot(buttonPress);
    }

    public void PlayButtonFail()
    {
        source.Stop();
        source.PlayOneShot(buttonFail);
    }
}
