/*
 * Shows one dialogue box at a time and drives it through a status machine. Talk builds the box on
 * first use, then tweens it open. ShowComplete measures the box and starts TickText, which reveals
 * the wrapped text one character per step and pauses whenever a page fills. Update reports each
 * status change to the callback, shows the matching button and turns taps into skip, next page or
 * hide. Hide collapses the box, and HideComplete passes Closed to the callback once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ExtensionMethods;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// Closed is never stored in status. HideComplete only passes it to the callback.
/// </summary>
public enum ConversationalistStatus { Idle, Showing, Talking, Skipping, WaitingForNewText, Done, Hiding, Closed }

public class Conversationalist : Singleton<Conversationalist> {

	public ConversationalistStatus status;
	public Action<ConversationalistStatus> callback;

	Rect talkBoxRect;
	Rect lblRect;

	GameObject go;
	GameObject box;
	GameObject btnContinue;
	GameObject btnOK;
	Camera talkCam;

	string displayString;
	string finalString;
	string finalStringWrap;

	GUIStyle textStyle;
	Vector2 sizeOfLabel;

	Vector2 btnContinuePosOverride;

	/// <summary>
	/// Counts the pages already shown, so the current page limit is maxLines * (1 + ticks) lines.
	/// </summary>
	int ticks;

	public float fontPercentage = 0.07f;
	int maxLines = 4;

	Vector3 scaleIn;
	Vector3 scaleOut;

	ConversationalistStatus oldStatus;

	protected Conversationalist() { }
	
	private void Show() {

		status = ConversationalistStatus.Showing;
		
		var tp = new TweenParms().Prop("localScale", scaleOut)
			.Ease(EaseType.EaseInOutSine).OnComplete(ShowComplete);

		HOTween.To(box.transform, .5F, tp);

	}
	
	/// <summary>
	/// AnimTick1 and AnimTick2 chain into each other on completion, so the continue button bobs
	/// 0.05 down and up every 0.5 s for as long as it exists.
	/// </summary>
	void AnimTick1 () {

		var lp = btnContinue.transform.localPosition;
		lp.y -= 0.05f;

		var tp = new TweenParms().Prop("localPosition", lp)
			.OnComplete(AnimTick2);

		HOTween.To(btnContinue.transform, .5F, tp);
	}
	
	void AnimTick2 () {
		
		var lp = btnContinue.transform.localPosition;
		lp.y += 0.05f;
		
		var tp = new TweenParms().Prop("localPosition", lp)
			.OnComplete(AnimTick1);

		HOTween.To(btnContinue.transform, .5F, tp);
	}

	void AnimateContinue () {

		AnimTick2();

	}
	
	/// <summary>
	/// This runs only after the box has fully scaled in, so the measured rect matches the final
	/// size before any text appears.
	/// </summary>
	void ShowComplete() {

		MakeLabelRect();
		AutoSizeButtons();
		StartCoroutine(TickText());
		
	}

	void HideComplete() {


		if(callback != null) {
			// The callback is cleared before it is invoked, so a Talk started inside it keeps its
			// own new callback.
			var callback_ = callback;
			callback = null;
			callback_(ConversationalistStatus.Closed);
		}
		
	}

	public void Hide() {

		displayString = string.Empty;
		finalStringWrap = string.Empty;
		finalString = string.Empty;

		status = ConversationalistStatus.Hiding;

		var tp = new TweenParms().Prop("localScale", scaleIn)
			.Ease(EaseType.EaseInOutSine).OnComplete(HideComplete);
		
		HOTween.To(box.transform, .5F, tp);

	}
	
	
	void MakeLabelRect() {
		
		talkBoxRect = Manager.GUIRectWithObject(box, talkCam);
		
		// Example: a box 600 px wide gives a padding of 18, leaving a text area 564 px wide.
		int padding = Mathf.CeilToInt(talkBoxRect.width * 0.03f);
		talkBoxRect.width -= padding * 2;
		talkBoxRect.height -= padding * 2;
		talkBoxRect.x += padding;
		talkBoxRect.y += padding;

		lblRect = new Rect(0.0f, 0.0f, talkBoxRect.width, talkBoxRect.height);
		
		// The font size is rounded to a multiple of 10: 564 * 0.07 / 10 = 3.948, which rounds to
		// 4, giving size 40.
		textStyle.fontSize = Mathf.RoundToInt(lblRect.width * fontPercentage / 10)*10;
		
		// The width of "0" is used as a fixed per-character width when text is wrapped.
		sizeOfLabel = textStyle.CalcSize(new GUIContent("0"));
		
	}
	
	void AutoSizeButtons() {
		
		Vector3 ok = btnOK.transform.position;
		// Insets the OK button from the box's bottom-right corner by its own width and height.
		ok.x = box.renderer.bounds.max.x - btnOK.GetComponent<tk2dSprite>().GetBounds().size.x;
		ok.y = box.renderer.bounds.min.y + btnOK.GetComponent<tk2dSprite>().GetBounds().size.y;
		btnOK.transform.position = ok;

	}
	
	/// <summary>
	/// At the end of each frame while the box exists, a change in screen extents triggers a
	/// relayout. The box width is set from the extents, capped at 156, and the label, buttons and
	/// wrapped text are rebuilt.
	/// </summary>
	IEnumerator CheckScreenExtents() {
		
		Rect oldSE = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		
		while (go != null) {
			
			var se = tk2dCamera.Instance.ScreenExtents;
			
			if(oldSE != se) {

				var sliced = box.GetComponent<tk2dSlicedSprite>();
				var dim = sliced.dimensions;
				dim.x = Mathf.Min(tk2dCamera.Instance.ScreenExtents.xMax * 100, 156.0f);
				sliced.dimensions = dim;
				
				MakeLabelRect();
				AutoSizeButtons();
				RefreshFinalStringWrap();

				oldSE = se;
				
			}
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	void CheckGO() {
		
		if (go == null) {
			
			go = Instantiate(Resources.Load("Conversationalist", typeof(GameObject))) as GameObject;
	
			box = Manager.FindInChildren(go, "Box");
			btnContinue = Manager.FindInChildren(go, "continue");
			btnOK = Manager.FindInChildren(go, "ok");

			// The box starts with zero height so that Show can grow it to full scale.
			scaleIn = new Vector3(1.0f, 0.0f, 1.0f);
			box.transform.localScale = scaleIn;

			scaleOut = new Vector3(1.0f, 1.0f, 1.0f);

			AnimateContinue();


			talkCam = Camera.main;
			
			go.transform.parent = talkCam.transform;
			textStyle = go.transform.GetComponent<ConversationalistBehaviour>().textStyle;
			
			StartCoroutine(CheckScreenExtents());
		}
		
	}
	
	public void Talk(string message, Action<ConversationalistStatus> callback) {
		
		CheckGO();

		// Resets the label to the first page. MakeLabelRect rebuilds it again once the box has
		// opened.
		lblRect = new Rect(0.0f, 0.0f, talkBoxRect.width, talkBoxRect.height);

		ticks = 0;
		finalString = message;
		displayString = string.Empty;

		this.callback = callback;

		Show();
		
	}
	
	void RefreshFinalStringWrap() {
		
		if (finalString != null) {

			// Example: a 564 px label with 20 px characters wraps at 28 characters per line.
			var len = Mathf.FloorToInt(lblRect.width / sizeOfLabel.x);

			finalStringWrap = Manager.ResolveTextSize(finalString, len);
		}
		
	}
	IEnumerator TickText() {

		status = ConversationalistStatus.Talking;

		RefreshFinalStringWrap();
		
		while (displayString.Length != finalStringWrap.Length) {
			
			var dsave = displayString;
			displayString += finalStringWrap.Substring( Mathf.Max(0, displayString.Length) , 1);

			// With maxLines 4, the fifth line breaks the limit. The character is removed and the
			// loop waits until a tap resumes Talking with ticks raised to 1, which allows 8 lines.
			if(displayString.Split("\n"[0]).Length > maxLines * (1 + ticks)) {

				status = ConversationalistStatus.WaitingForNewText;

				displayString = dsave;
				
				while(status == ConversationalistStatus.WaitingForNewText) {

					yield return new WaitForSeconds(0.05f);

				}


			}

			// While Skipping there is no per-character delay, so text fills until the page is full
			// or the text ends.
			if(status == ConversationalistStatus.Skipping) {
			}else{
				yield return new WaitForSeconds(0.05f);
			}
		}

		status = ConversationalistStatus.Done;

	}
	
	void OnGUI() {

		// The group clips the label to the padded box. A negative lblRect.y scrolls earlier pages
		// out of view.
		GUI.BeginGroup (talkBoxRect);

		GUI.Label( lblRect, displayString, textStyle);

		GUI.EndGroup ();
		
	}
	
	void Update() {

		// The callback sees only changes present when Update runs, at most one per frame.
		if(oldStatus != status) {

			oldStatus = status;

			if(callback != null) {
				callback(status);
			}

			if(status == ConversationalistStatus.WaitingForNewText) {
				btnContinue.SetActive(true);
				btnOK.SetActive(false);
			}

			if(status == ConversationalistStatus.Done) {
				btnContinue.SetActive(false);
				btnOK.SetActive(true);
			}

			if(status == ConversationalistStatus.Talking || status == ConversationalistStatus.Showing) {
				btnContinue.SetActive(false);
				btnOK.SetActive(false);
			}


		}


		if (status == ConversationalistStatus.Talking) {

			if(Input.GetMouseButtonDown(0)) {

				status = ConversationalistStatus.Skipping;

			}
		}else if(status == ConversationalistStatus.Done) {

			if(Input.GetMouseButtonDown(0)) {
				
				Hide();
				
			}

		}else if(status == ConversationalistStatus.WaitingForNewText) {

			if(Input.GetMouseButtonDown(0)) {
				
				// Moves the text up by one page of line heights.
				lblRect.y -= sizeOfLabel.y * maxLines;

				status = ConversationalistStatus.Talking;
				ticks++;
				
			}
			
		}
		
	}
	
}
