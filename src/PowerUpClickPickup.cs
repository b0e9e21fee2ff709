/*
 * Power-up button: reads the owned count from the save by object name, shows it as x plus the
 * count, and goes half transparent when none are owned.
 */
using UnityEngine;

public class PowerUpClickPickup : MonoBehaviour {

    public PowerUpInventory inventory;
    public GameObject toActivate;
    public TextMesh count;
    public Alert alert;
    
    private int amount;
    
    void Start ()
    {
        PowerUp pu = SaveFile.current.PowerUpByName(gameObject.name);
        amount = pu.amount;
        count.text = "x" + pu.amount;
        if (pu.amount <= 0)
        {
            tk2dSprite spr = GetComponent<tk2dSprite>();
            Color c = spr.color;
            c.a = 0.5f;
            spr.color = c;
        }
    }
    
	void Activate () {
        if (amount <= 0)
        {
            alert.text = "You dont have this item yet! You can get items in the Bunny" 
                  + " Store in main menu.";
            alert.Show();
            return;    
        }
        if (Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver)
        {
            return;
        }
        // Passes the parent as the icon so the inventory marker lines up with it.
        inventory.SelectPowerUp(gameObject.name, gameObject.transform.parent.gameObject, toActivate);
	}
}
