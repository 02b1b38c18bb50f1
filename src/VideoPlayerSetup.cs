/*
 * Copies the inspector settings onto the VideoPlayer on the same GameObject in Start, switches its
 * source to the assigned clip, and starts playback when playOnAwake is set.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerSetup : MonoBehaviour
{
    public VideoClip clip;
    public string url;
    public bool playOnAwake;
    public bool waitForFirstFrame;
    public bool loop;

    private VideoPlayer videoPlayer;

    // Start is called before the first frame update
    void Start()
    {
        videoPlayer = GetComponent<VideoPlayer>();

        videoPlayer.playOnAwake = playOnAwake;
        videoPlayer.waitForFirstFrame = waitForFirstFrame;
        videoPlayer.isLooping = loop;

        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.clip = clip;
        // Start runs after Awake, so the player's own play-on-awake has already passed and
        // playback is started explicitly here.
        if (playOnAwake)
        {
            videoPlayer.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
