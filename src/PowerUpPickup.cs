using UnityEngine;
using ExtensionMethods;

public class PowerUpPickup : MonoBehaviour
{
    /// <summary>
    /// Object handed to the manager when the player collects this pickup.
    /// </summary>
    public GameObject toActivate;

    void OnTriggerEnter2D (Collider2D collision)
	{
        // Once the game is over, touching the pickup does nothing.
        if (Manager.Instance.gameStatus == GameStatus.GameOver)
        {
            return;
        }

        // Only colliders tagged "Player" collect it.
        if (collision.gameObject.tag == "Player")
		{

            GameObject.Find("Gold_Carrot_Sound").GetComponent<AudioSource>().ManagedPlay();

            Manager.Instance.ActivatePowerUp(toActivate);
            Destroy (gameObject); //Destory the pickup
			
			

		}
	}
}
