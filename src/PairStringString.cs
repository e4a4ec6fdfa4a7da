/// <summary>
/// A serializable key/value pair of strings (bundle config's scene-to-bundle map, remote config).
/// </summary>
[System.Serializable]
public class PairStringString
{
    public string key;
    public string value;
}
