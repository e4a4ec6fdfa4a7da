/*
 * Serializable wrapper holding an array of string pairs, defaulting to an empty array rather than
 * null.
 */
namespace GALMEZA.Plugins.Firebase.RemoteConfig
{
    [System.Serializable]
    public class PairArray
    {
        public PairStringString[] pairs = new PairStringString[0];

        public PairArray()
        {
        }

        public PairArray(PairStringString[] pairs)
        {
            this.pairs = pairs;
        }
    }
}
