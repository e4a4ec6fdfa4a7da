/*
 * Muzzle flash: shows go for 0.05 seconds at a random roll of 0 to 180 degrees about its forward
 * axis.
 */
using UnityEngine;
using System.Collections;

public class ShootingWeapon : MonoBehaviour {
    public GameObject go;
    WaitForSeconds wait = new WaitForSeconds(0.05f);
    public IEnumerator Flicker()
    {
        go.transform.rotation = Quaternion.Euler(go.transform.rotation.eulerAngles + Vector3.forward * Random.value * 180f);
        go.SetActive(true);
        yield return wait;
        go.SetActive(false);
    }
}
