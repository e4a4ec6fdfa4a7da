/*
 * Three choices, All, Volume or Children, with explicit values zero through two.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume = 1,
        Children = 2
    }
}
