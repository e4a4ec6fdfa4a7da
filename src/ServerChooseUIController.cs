/*
 * Lets the player pick a server number, stored in PlayerPrefs with a default of 1, and connect
 * with it. SelectServer only stores the choice, and Connect hides the panel and hands the stored
 * number to ServerManager, which uses it as the global save id.
 */
using UnityEngine;
using GALMEZA.Portable.UI;

public class ServerChooseUIController : UIController
{
    public GameObject panel;
    public GameButton[] GameButtons;
    public const string DEFAULT_SERVER_KEY = "DEFAULT_SERVER";

    public int DefaultServer
    {
        get => PlayerPrefs.GetInt(DEFAULT_SERVER_KEY, 1);
        set => PlayerPrefs.SetInt(DEFAULT_SERVER_KEY, value);
        
    }

    public void OnEnable()
    {
        // Server ids are 1-based: id 2 marks GameButtons[1].
        GameButtons[DefaultServer - 1].state = true;
    }

    public void SelectServer(int id)
    {
        DefaultServer = id;
    }

    public void SetServer(int id)
    {
        ServerManager.Instance.Initialize(id);  
    }


    public void Connect()
    {
        SetActive(false);
        SetServer(DefaultServer);
   }
}
