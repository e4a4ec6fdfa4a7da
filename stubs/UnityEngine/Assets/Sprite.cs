// Engine stand-in: UnityEngine.Sprite, a named part of a texture; art is a blank placeholder.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }

        // a blank sprite standing for missing art
        internal static Sprite Placeholder(string name)
        {
            Texture2D tex = new Texture2D(4, 4) { name = name };
            Sprite s = Create(tex, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
