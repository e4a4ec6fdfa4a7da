using GALMEZA.Services.Billings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shared own classes as the game uses them.
public class SharedClassesTests
{
    [Fact]
    public void TwoAsksWhileTheDialogSceneLoadsShareOneLoadAndTheWindowCloses()
    {
        var run = new Player();
        Assert.False(GameDialog.HasInstance);

        // the billing verification's LoadError answer, twice before the dialog scene is there
        BillingManager.Instance.ShowVerificationDialog();
        BillingManager.Instance.ShowVerificationDialog();
        run.Do("wait 0.1");
        Assert.Single(Object.FindObjectsOfType<GameDialog>());
        Assert.Equal("Payment Verification", GameObject.Find("DialogCanvas/Dialog/Title").GetComponent<Text>().text);
        run.Do("tap Cancel");
        Assert.Null(GameObject.Find("DialogCanvas/Dialog"));
    }
}
