/*
 * Admin panel controller that adds no members to UIController.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.UI;
using GALMEZA.Services.Analytics;
using UnityEngine;

public class ServiciesAdminUIController : UIController
{
}
