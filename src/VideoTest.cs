/*
 * Plays a movie file through WebGLMovieTexture on a spinning cube, with immediate-mode GUI
 * controls for play, pause, looping and seeking.
 */
using UnityEngine;

public class VideoTest : MonoBehaviour
{
    private WebGLMovieTexture tex;
    public GameObject cube;

    void Start()
    {
        tex = new WebGLMovieTexture("StreamingAssets/Chrome_ImF.mp4");

        cube.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        cube.GetComponent<MeshRenderer>().material.mainTexture = tex;
    }

    void Update()
    {
        // Called every frame alongside the cube's rotation.
        tex.Update();
        cube.transform.Rotate((Time.deltaTime * 10), (Time.deltaTime * 30), 0);
    }

    void OnGUI()
    {
        // Controls stay disabled until the texture reports it is ready.
        GUI.enabled = tex.isReady;
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Play"))
        {
            tex.Play();
        }
        if (GUILayout.Button("Pause"))
        {
            tex.Pause();
        }
        tex.loop = GUILayout.Toggle(tex.loop, "Loop");
        GUILayout.EndHorizontal();

        float t = tex.time;
        var t2 = GUILayout.HorizontalSlider(tex.time, 0f, tex.duration);
        // The slider returns the current time when untouched, so a seek happens only when the user
        // moves it.
        if (!Mathf.Approximately(t, t2))
        {
            tex.Seek(t2);
        }
        GUI.enabled = true;
    }
}
