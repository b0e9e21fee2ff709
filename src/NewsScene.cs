/*
 * Plays a single line spoken by the presentator with the wobble effect, then loads the Menu level
 * once the box has closed.
 */
using UnityEngine;
using System.Collections;
using ExtensionMethods;

public class NewsScene : MonoBehaviour, IMovieScene {

	public GameObject presentator;

	IEnumerator Movie() {
		
		// The shaker forwards statuses from the callback, starting a wobble on Talking and
		// removing itself after Done.
		var cth = presentator.AddComponent<CharacterTalkShaker>();
		
		bool convComplete = false;
		
		Conversationalist.Instance.Talk("A number of reports indicate that people in the city have seen Santa Claus flying around with a bunny instead of his reindeers! We currently dont know what's going on or what this means for Christmas.", (status) => {
			
			cth.Swallow(status);
			
			// The loop below polls this captured local every 0.1 s.
			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});
		
		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		Manager.LoadLevel("Menu");

	}
	
	public void PlayMovie() {
		gameObject.SetActive(true);
		StartCoroutine(Movie());
	}

}
