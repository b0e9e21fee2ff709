/*
 * Plays a scripted scene: the bunny is pushed left until something sets collidedWithGift, then a
 * hit reaction plays and five dialogue lines follow in turn between elf, bunny and Santa. Each
 * line follows the same pattern: a CharacterTalkShaker is added to the speaker,
 * Conversationalist.Talk gets a callback that forwards every status to the shaker, and the
 * coroutine polls a shared local flag until Closed arrives. Between the first and second lines the
 * bunny shakes. The scene then deactivates itself and loads the Menu level.
 */
using UnityEngine;
using System.Collections;
using ExtensionMethods;

public class CastleScene2 : MonoBehaviour, IMovieScene {

	public Bunny bunny;
	public bool collidedWithGift;
	public AudioSource hitSound;
	public GameObject santa;
	public GameObject elf;
	public NewsScene scene;

	IEnumerator Movie() {

		// A single impulse sends the bunny left. The loop below polls the public collidedWithGift
		// flag every 0.1 s, and this class only reads that flag.
		bunny.direction = BunnyDirection.Left;
		bunny.rigidbody2D.AddForce(new Vector2(-300.0f, 0.0f));

		while (!collidedWithGift) {

			yield return new WaitForSeconds(0.1f);

		}

		hitSound.ManagedPlay();
		bunny.gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
		bunny.GetComponent<tk2dSprite>().spriteId = 12;
		santa.GetComponent<tk2dSprite>().HFlip(true);
		yield return new WaitForSeconds(0.5f);

		// The shaker makes the speaker wobble while the text is Talking. It removes itself after
		// Done.
		var cth = elf.AddComponent<CharacterTalkShaker>();
		
		bool convComplete = false;

		// convComplete is a local captured by the lambda, so setting it on Closed lets the wait
		// loop below see the change and exit.
		Conversationalist.Instance.Talk("Elf: Wow watch it!", (status) => {

			cth.Swallow(status);

			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}

		});

		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		// The bunny shakes for 1.5 s in all, and the shake is widened by 0.01 after the first 0.5
		// s.
		var shake = bunny.gameObject.AddComponent<Shake>();
		shake.interval= 0.02f;
		shake.StartShake();

		yield return new WaitForSeconds(0.5f);

		shake.shakeWidth += 0.01f;

		yield return new WaitForSeconds(1.0f);

		shake.shaking = false;
		GameObject.Destroy(shake);
		shake = null;

		bunny.animation.StopAndResetFrame();
		// The flag must be reset before each new Talk, otherwise the next wait loop would exit at
		// once.
		convComplete = false;

		cth = bunny.gameObject.AddComponent<CharacterTalkShaker>();

		Conversationalist.Instance.Talk("Bunny: Sorry! I didn't know it was christmas already! Is something wrong?", (status) => {

			cth.Swallow(status);

			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});

		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		convComplete = false;

		cth = elf.AddComponent<CharacterTalkShaker>();

		Conversationalist.Instance.Talk("Elf: Yes! Our reindeers are exausted! There are so many kids without presents!", (status) => {

			cth.Swallow(status);

			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});
		
		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		convComplete = false;

		cth = santa.AddComponent<CharacterTalkShaker>();
		
		Conversationalist.Instance.Talk("Santa: And without elf dust we can't make them fly again!", (status) => {
			
			cth.Swallow(status);
			
			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});
		
		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		convComplete = false;

		cth = bunny.gameObject.AddComponent<CharacterTalkShaker>();
		
		Conversationalist.Instance.Talk("Bunny: Maybe I can help! I saw elf dust a few blocks away from here! And besides, I'm not even close to tired!", (status) => {
			
			cth.Swallow(status);
			
			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});
		
		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}


		convComplete = false;
		
		cth = santa.AddComponent<CharacterTalkShaker>();
		
		Conversationalist.Instance.Talk("Santa: Would you do that for us? Thanks! I think it's worth the shot.", (status) => {
			
			cth.Swallow(status);
			
			if(status == ConversationalistStatus.Closed) {
				convComplete = true;
			}
			
		});
		
		while (!convComplete) {
			yield return new WaitForSeconds(0.1f);
		}

		gameObject.SetActive(false);
		Manager.LoadLevel("Menu");
		
	}

	public void PlayMovie() {
		gameObject.SetActive(true);
		StartCoroutine(Movie());
	}
}
