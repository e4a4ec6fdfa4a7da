// Stand-in for the Android native plugin's GooglePlayerTemplate: a signed-in Google Play player; the
// avatar pictures are blank textures, already loaded.
using System;
using UnityEngine;

public class GooglePlayerTemplate
{
    public GooglePlayerTemplate(string playerId, string name)
    {
        this.playerId = playerId;
        this.name = name;
        icon = new Texture2D(96, 96) { name = name + " icon" };
        image = new Texture2D(512, 512) { name = name + " image" };
    }

    public event Action<Texture2D> SmallPhotoLoaded;

    public string playerId { get; private set; }

    public string name { get; private set; }

    public Texture2D icon { get; private set; }

    public Texture2D image { get; private set; }

    public bool hasIconImage
    {
        get { return icon != null; }
    }

    public bool hasHiResImage
    {
        get { return image != null; }
    }
}
