// Engine stand-in: UnityEngine.TextAnchor and TextGenerator (what a Text's last layout used).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0
    }

    public sealed class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }
}
