/*
 * Shows a craft's remaining time as rounded whole-number text and fills the bar by the elapsed
 * fraction, e.g. 30 of 40 seconds left gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable.UI;

public class CraftProgressUIConroller : UIController
{

    public Text ProgressText;
    public Image ProgressFill;

    public void UpdateCraftProgress(double timeLeft, double craftTime)
    {

        ProgressText.text = timeLeft.ToString("0.");
        ProgressFill.fillAmount = (float)((craftTime - timeLeft)/craftTime);

    }

}
