/*
 * Defines SQLite row types that hold one named property value as text per row; the empty
 * subclasses reuse these columns under other table names.
 */
using SQLite4Unity3d;

[Table("UltimateData")]
public class UltimateData
{
    public int Id { get; set; }
    public string PropertyName { get; set; }
    public string Value { get; set; }

    /// <summary>
    /// Appends rec2's text onto rec1 itself, which is then returned.
    /// </summary>
    public static UltimateData operator +( UltimateData rec1, UltimateData rec2 )
    {
        rec1.Value += rec2.Value;
        return rec1;
    }
    public override string ToString () => $"Id {Id} ; Name {PropertyName} ; Value {Value}";
}

[Table("ConfigData")]
public class ConfigData : UltimateData
{
}
[Table("InventoryData")]
public class InventoryData : UltimateData
{
}
[Table("CraftData")]
public class CraftData : UltimateData
{
}
