// A stand-in for the WebGL movie-texture plug-in's class: the browser's video element is replaced by
// a clock, and the movie's duration is read from its MP4 header. No frames are decoded.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using UnityEngine;

public class WebGLMovieTexture : Texture
{
    public bool isReady;
    public bool loop;
    public float time;
    public float duration;
    private bool playing;

    public WebGLMovieTexture(string url)
    {
        // A WebGL page resolves the url against its own folder; here that is the program's folder.
        var path = Path.Combine(AppContext.BaseDirectory, url);
        if (!File.Exists(path))
        {
            return;
        }
        var data = File.ReadAllBytes(path);
        // Boxes are skipped whole, but for moov, which is entered since mvhd stands inside it.
        for (int at = 0; at + 8 <= data.Length;)
        {
            var size = (int)BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(at));
            var type = Encoding.ASCII.GetString(data, at + 4, 4);
            if (type == "mvhd")
            {
                // Version 1 has 64-bit creation and modification times and duration.
                var version1 = data[at + 8] == 1;
                float timescale = BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(at + (version1 ? 28 : 20)));
                duration = (version1 ? BinaryPrimitives.ReadUInt64BigEndian(data.AsSpan(at + 32)) : BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(at + 24))) / timescale;
                isReady = true;
                return;
            }
            if (size < 8)
            {
                return;
            }
            at += type == "moov" ? 8 : size;
        }
    }

    public void Play() => playing = true;
    public void Pause() => playing = false;
    public void Seek(float t) => time = t;

    public void Update()
    {
        if (!playing)
        {
            return;
        }
        time += Time.deltaTime;
        if (time >= duration)
        {
            playing = loop;
            time = loop ? time - duration : duration;
        }
    }
}
