/// <summary>
/// Row linking a source object id to a target object id and a recipe id.
/// BuildingUpgradeInteractable looks these rows up by SourceObjectId.
/// </summary>
public class UpgradeBalance
{
    public int SourceObjectId { get; set; }
    public int TargetObjectId { get; set; }
    public int RecepieId { get; set; }
}
