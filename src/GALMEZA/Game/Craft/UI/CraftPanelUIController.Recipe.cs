// The craft panel's recipe part: the resources a recipe needs, with what the inventory holds.
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;

namespace GALMEZA.Game.Craft.UI
{
    public partial class CraftPanelUIController
    {
        private void CreateRecipeSlots(CraftPivot[] pivots)
        {
            // With no pivots the panel is handed null records and the method returns early,
            // leaving the craft button and time untouched.
            if (pivots == null || pivots.Length == 0)
            {
                checkPanelController.SpawnRecepies(null);
                return;
            }

            // Only the first pivot's recipe id selects records; every pivot still goes to
            // CanCraft.
            CraftRecord[] records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(
                rec => rec.RecepieId == pivots[0].RecepieId);

            checkPanelController.SpawnRecepies(records);

            checkPanelController.SetActiveCraftButton(
                Singleton<CraftManager>.Instance.CanCraft(pivots, records), pivots[0]);

            // The first pivot's Time times the current multiplier, e.g. 10 at 1.5 shows 15.
            checkPanelController.UpdateCraftTime(
                (pivots[0].Time * Singleton<CraftManager>.Instance.CurrentMultiplier).ToString());
        }
    }
}
