using UnityEngine;

using UnityEngine.SceneManagement;




public class StartButtonScript : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// The scene is loaded by the name "Game", so a scene by that name must be in the build.
    /// </summary>
    public void putStartBtn()
    {
        // Game へ遷移を開始
        SceneManager.LoadScene("Game");
    }

}
