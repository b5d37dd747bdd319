// Stand-in for Unity's rendering and audio components (Sprite, renderers, TextMesh, Canvas, Font,
// Material, AudioClip, AudioSource): holders of what is set. It draws nothing; AudioSource.Play
// prints the clip's name unless muted.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public string sortingLayerName = "Default";
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play()
        {
            if (!mute && clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }
}
