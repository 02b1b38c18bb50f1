/*
 * Tests build the Video scene and check that its setup passes its fields on to the player. They
 * also check that the movie texture on the cube answers Play, Pause, seek and Loop only after its
 * file's header has been read.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class VideoTests
{
    [Fact]
    public void SetupHandsItsFieldsToThePlayerAndPlays()
    {
        GameTests.Load("Video");
        var player = Program.player;
        Assert.Equal((true, true, true, VideoSource.VideoClip, "Intro", true),
            (player.playOnAwake, player.waitForFirstFrame, player.isLooping, player.source, player.clip.name, player.isPlaying));
        // No frame runs between the load and the change, so the setup reads playOnAwake as false
        // when its scripts first run.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Video");
        Program.player.GetComponent<VideoPlayerSetup>().playOnAwake = false;
        Program.Run(1);
        Assert.False(Program.player.isPlaying);
    }

    [Fact]
    public void MovieOnTheTurningCubeAnswersItsControlsOnceReady()
    {
        var file = Path.Combine(AppContext.BaseDirectory, "StreamingAssets/Chrome_ImF.mp4");
        // With the file gone, the movie is never ready, and the Loop click leaves loop off.
        File.Move(file, file + ".away");
        GameTests.Load("Video");
        Program.Type("Loop");
        File.Move(file + ".away", file);
        var material = Program.cube.GetComponent<MeshRenderer>().material;
        Assert.False(((WebGLMovieTexture)material.mainTexture).loop);

        GameTests.Load("Video");
        material = Program.cube.GetComponent<MeshRenderer>().material;
        var movie = (WebGLMovieTexture)material.mainTexture;
        Assert.Equal(("Diffuse", 3f), (material.shader.name, movie.duration));
        Program.Type("Play");
        Program.Run(59);
        Assert.Equal(30.5f, Program.cube.transform.eulerAngles.y, 3);
        Assert.Equal(1f, movie.time, 1);
        Program.Type("Pause");
        Program.Run(30);
        Assert.Equal(1f, movie.time, 1);
        Program.Type("seek 9");
        Program.Type("Play");
        Program.Run(30);
        // Seeking past the 3 s end and playing without loop holds time at the duration.
        Assert.Equal(3f, movie.time);
        Program.Type("Loop");
        Program.Type("Play");
        Program.Run(30);
        // With loop on, time wraps past 3 to the remainder, so 30 frames end near 0.5.
        Assert.Equal(0.5f, movie.time, 1);
    }
}
