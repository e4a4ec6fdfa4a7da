/*
 * Shows or hides the build menu and opens or closes its recipe list with it; Initialize leaves the
 * menu hidden, which also closes the recipes.
 */
using GALMEZA.Portable.UI;

public class BuildMenuUIController : UIControllerParent
{
    public BuildRecepiesUIController buildRecepiesUIController;

    public override void Initialize()
    {
        base.Initialize();
        SetActive(false);
    }

    public override void SetActive(bool state)
    {
        base.SetActive(state);

        if (state)
        {
            buildRecepiesUIController.Init();
        }
        else
        {
            buildRecepiesUIController.Close();
        }
    }
}
