// Engine stand-in: UnityEngine.TextAnchor and TextGenerator (what a Text's last layout used).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public sealed class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }
}
