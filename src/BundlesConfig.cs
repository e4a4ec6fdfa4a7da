/// <summary>
/// The bundles config the server serves as JSON: its version, the manifest bundle's name, the
/// bundles loaded at start, which bundle holds each scene, and the download size shown to the
/// player.
/// </summary>
[System.Serializable]
public class BundlesConfig
{
    public int version;
    public string ManifestBundlesName;
    public string[] BaseBundles;
    public PairStringString[] PossibleScenes;
    public string Size;
}
