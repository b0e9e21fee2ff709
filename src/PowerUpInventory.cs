/*
 * Records the selected power-up and its name, and moves the vink marker to the icon's local
 * position plus vinkOffset.
 */
using UnityEngine;

public class PowerUpInventory : MonoBehaviour {
    public GameObject vink;
    public GameObject currentPowerUp;
    public string currentPowerUpName;
    public Vector3 vinkOffset;
	
    public void SelectPowerUp(string name, GameObject pickupIcon, GameObject powerUp)
    {
        vink.transform.localPosition = pickupIcon.transform.localPosition + vinkOffset;
        currentPowerUp = powerUp;
        currentPowerUpName = name;
    }
    
    void Start () {
	
	}
	
	void Update () {
	
	}
}
