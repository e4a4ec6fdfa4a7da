/*
 * Keeps the player's display name in PlayerPrefs and cloud saves and shows it in an InputField. On
 * enable it loads or generates a name and saves it, a Google Play player name is adopted only when
 * no name is stored, and edits pass through Check before they are saved.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.PlayServices;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameManager : MonoBehaviour
{
    public InputField InputField;

    public const string DEFAULT_PLAYER_NAME = "Player";
    public const string NAME_KEY = "PLAYER_NAME";
    public string GetPreseted()
    {
        // Without a stored name, returns Player plus a random six-digit number, e.g. Player482913,
        // which changes on every call until SetName stores one.
        return PlayerPrefs.GetString(NAME_KEY, DEFAULT_PLAYER_NAME + UnityEngine.Random.Range(100000, 999999));
    }

    private void SetDefaults()
    {
        var name = GetPreseted();
        InputField.text = name;
        SetName(name);
    }

    private void OnEnable()
    {
        SetDefaults();
        GALMEZA.Services.PlayServices.GoogleServicesManager.OnConnect += ListenGooglePlayServiciesConnect;
        GooglePlayManager.OnPlayerDataRecived+= ListenPlayer;
    }

    private void OnDisable()
    {
        GALMEZA.Services.PlayServices.GoogleServicesManager.OnConnect -= ListenGooglePlayServiciesConnect;
        GooglePlayManager.OnPlayerDataRecived -= ListenPlayer;
    }

    /// <summary>
    /// Only fills an unset name, so a stored name is never overwritten.
    /// </summary>
    private void ListenPlayer(GooglePlayerTemplate obj)
    {
        if (!PlayerPrefs.HasKey(NAME_KEY))
            SetName(obj.name);
    }

    private void ListenGooglePlayServiciesConnect(bool state)
    {
        if (PlayerPrefs.HasKey(NAME_KEY))
        {
            InputField.text = PlayerPrefs.GetString(NAME_KEY);
        }
    }

    void Load()
    {
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.LoadData(NAME_KEY, LoadResult);
    }

    void LoadResult(GP_Snapshot result)
    {
        if (result != null)
            InputField.text = result.meta.Title;
        else
        {
            InputField.text = "BAD CONNECTION";
        }
    }

    /// <summary>
    /// Accepts 1 to 12 letters or digits. Anything else shows WRONG INPUT and reloads the cloud
    /// name, which LoadResult puts in the field as the snapshot title, or BAD CONNECTION when there
    /// is no result.
    /// </summary>
    public void Check(InputField inputField)
    {
        var resultString = inputField.text;
        // Math.Max makes empty text still enter the loop once, so the length check rejects it.
        for (int i = 0; i < Math.Max(inputField.text.Length, 1); i++)
        {
            if (resultString.Length == 0 || !char.IsLetterOrDigit(inputField.text, i) || resultString.Length > 12)
            {
                InputField.text = "WRONG INPUT";
                Debug.Log("Wrong Name");
                Load();
                return;
            }
        }
        SetName(resultString);
    }

    public void SetName(string name)
    {
        PlayerPrefs.SetString(NAME_KEY, name);
        // Saves the name both locally and to the cloud, as bytes in the platform's default
        // encoding.
        AutoSingletonMonoBehaviour<CloudServicesManager>.Instance.SaveData(NAME_KEY, Encoding.Default.GetBytes(name));
    }
}
