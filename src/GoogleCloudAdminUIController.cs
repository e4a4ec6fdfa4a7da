/*
 * Button handlers for manual cloud save tests. Save writes tempData under tempData_key through
 * CloudServicesManager, Load requests that key with no callback, and OpenUI opens the Google Play
 * saved-games UI.
 */
using System;
using GALMEZA.Portable.Singletons;
using SA.Common.Pattern;
using UnityEngine;

public class GoogleCloudAdminUIController : MonoBehaviour
{
    public String tempData = "TEST_STRING";
    public String tempData_key = "TEST_KEY";

    public void Save()
    {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.SaveData(tempData_key, tempData);
    }

    public void Load()
    {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.LoadData(tempData_key, null);
    }

    public void OpenUI()
    {
        // Caps how many saved games the UI lists.
        int maxNumberOfSavedGamesToShow = 5;
        Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI("See My Saves", maxNumberOfSavedGamesToShow,true,true);
    }
}
