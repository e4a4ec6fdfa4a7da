/// <summary>
/// Serializable integer triple whose constructor copies x, y and z into the same-named fields.
/// </summary>
[System.Serializable]
public struct IntVector3
{
    public int z, x, y;

    public IntVector3(int x, int y, int z)
    {
        this.z = z;
        this.x = x;
        this.y = y;
    }
}
