/*
 * Empty MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

namespace GALMEZA.Game.Craft
{
    public class CraftWorkbenchManager : MonoBehaviour
    {
  
    }

}
