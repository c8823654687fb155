using UnityEngine;

public class BGMScript : MonoBehaviour
{
    private static BGMScript soundInstance;

    public static BGMScript SoundInstance
    {
        get { return soundInstance; }
    }

    public bool DontDestroyEnabled = true;

    private void Awake() // Called at the creation of the object
    {
        if (soundInstance != null && soundInstance != this) // Check if the instance the class is already defined or not
        {
            // A later copy destroys its whole GameObject and returns, so the first instance keeps
            // playing and is never paused by the newcomer.
            GameObject.Destroy(this.gameObject);
            return;
        }
        soundInstance = this;

        // Requires an active object named "SoundToggle" with SoundToggleScript in the scene at
        // Awake.
        if (!GameObject.Find("SoundToggle").GetComponent<SoundToggleScript>().isBGM())
            pauseBGM();
    }

    private void Start() // Called only once for the first frame
    {
        if (DontDestroyEnabled)
            DontDestroyOnLoad(this); // Prevent the object from being destroyed when calling a load scene
    }

    private void Update() // Called at every frames
    {

    }

    /// <summary>
    /// All three controls need an AudioSource on this GameObject.
    /// </summary>
    public void PlayBGM()
    {
        GetComponent<AudioSource>().Play();
    }

    public void pauseBGM()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void stopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }
}
