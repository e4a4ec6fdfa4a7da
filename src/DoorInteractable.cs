/*
 * Component whose Start and Update methods are empty.
 */
using UnityEngine;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Person;

public class DoorInteractable : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {

    }
    
   
}
