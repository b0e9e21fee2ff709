/*
 * Alert buttons: Yes loads CityPicker, No hides this alert.
 */
using UnityEngine;

public class KaartAlert : MonoBehaviour {

	void Yes () 
    {
        Manager.LoadLevel("CityPicker");	
	}

    void No()
    {
        GetComponent<Alert>().Hide();
    }
}
