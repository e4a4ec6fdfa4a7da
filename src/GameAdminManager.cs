/*
 * Hides the assigned admin UI controller when the scene starts, so the panel begins switched off.
 */
using GALMEZA.Game.Craft;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameAdminManager : MonoBehaviour
{
    [SerializeField] private UIController _uiController;
    private void Start()
    {
        _uiController.SetActive(false);
    }
}
