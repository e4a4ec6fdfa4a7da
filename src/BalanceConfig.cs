/// <summary>
/// The balance config the server serves as JSON: its version and the balance files to download.
/// </summary>
[System.Serializable]
public class BalanceConfig
{
    public int version;
    public string[] BalanceFiles;
}
