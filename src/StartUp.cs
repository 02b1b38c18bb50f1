using UnityEngine;
using UnityEngine.SceneManagement;

public class StartUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Resolution and frame rate are set before the "Game" scene loads and apply to it as well.
        // The scene must be listed in the build settings.
        Screen.SetResolution(1280, 720, Screen.fullScreen);
        Application.targetFrameRate = 60;
        SceneManager.LoadScene("Game");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
