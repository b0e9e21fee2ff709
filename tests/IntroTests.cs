/*
 * Checks the Intro scene and the Conversationalist dialogue box. Talk builds a camera and starts a
 * talk whose statuses are recorded in seen, and LabelLines turns each "[label]" log line into its
 * count of wrapped lines by splitting on " / ". Tests step time and taps to walk the status
 * sequence and paging. They also check the box's fit on several screens, a talk chained from
 * Closed, and Escape leaving the intro.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest {
	/// <summary>
	/// 21 words, enough to need more than one page.
	/// </summary>
	const string Long = "Elf: one two three four five six seven eight nine ten eleven twelve thirteen fourteen fifteen sixteen seventeen eighteen nineteen twenty";
	readonly List<ConversationalistStatus> seen = new List<ConversationalistStatus>();

	void Talk(string text, Action<ConversationalistStatus> then = null) {
		Engine.Build(() => Scenes.Camera());
		Conversationalist.Instance.Talk(text, s => { seen.Add(s); then?.Invoke(s); });
	}

	int[] LabelLines() => Out.Split('\n').Where(l => l.StartsWith("[label]")).Select(l => l.Split(" / ").Length).ToArray();

	[Fact]
	public void IntroReachesTheMenuWhenEveryLineIsTapped() {
		Load("Intro");
		Play("wait 12");
		// Taps every 4 s, at most 20 times, until the Menu loads, so the loop ends even if the
		// Menu never comes.
		for (int i = 0; i < 20 && !Out.Contains("[scene] Menu"); i++) Play("tap\nwait 4");
		Assert.Contains("[sound] hit", Out);
		Assert.Contains("[label] Santa: Would you do / that for us?", Out);
		Assert.Contains("[scene] Menu", Out);
	}

	[Fact]
	public void TalkPagesAndClosesWithTaps() {
		UnityEngine.Random.seed = 1;
		GameObject elf = new GameObject("Elf");
		// The shaker's Swallow is passed as the follow-up callback. It tilts the speaker while
		// talking, and by the end it is removed with the rotation back to identity.
		Talk(Long, elf.AddComponent<CharacterTalkShaker>().Swallow);
		List<float> tilt = new List<float>();
		for (int i = 0; i < 10; i++) { Play("wait 0.1"); tilt.Add(elf.transform.rotation.z); }
		Play("wait 5\ntap\nwait 6\ntap\nwait 1");
		Assert.Contains(tilt, z => z != 0);
		Assert.Null(elf.GetComponent<CharacterTalkShaker>());
		Assert.Equal(Quaternion.identity, elf.transform.rotation);
		Assert.Equal(new[] { ConversationalistStatus.Showing, ConversationalistStatus.Talking, ConversationalistStatus.WaitingForNewText,
			ConversationalistStatus.Talking, ConversationalistStatus.Done, ConversationalistStatus.Hiding, ConversationalistStatus.Closed }, seen);
		// The first page label shows 4 lines and the second 7.
		Assert.Equal(new[] { 4, 7 }, LabelLines());
	}

	[Fact]
	public void EachPageHoldsMaxLinesMoreAndATapWhileTypingFillsThePage() {
		Talk(Long + " " + Long);
		// A tap while text is still being typed fills the page at once, moving to
		// WaitingForNewText.
		Play("wait 0.8\ntap\nwait 0.2");
		Assert.Equal(ConversationalistStatus.WaitingForNewText, Conversationalist.Instance.status);
		Play("tap\nwait 8\ntap\nwait 8");
		// With twice the text, the page labels show 4, 8 and then 12 lines.
		Assert.Equal(new[] { 4, 8, 12 }, LabelLines());
	}

	/// <summary>
	/// Reads a private instance field of the live Conversationalist by reflection.
	/// </summary>
	T Field<T>(string name) => (T)typeof(Conversationalist).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Conversationalist.Instance);

	[Fact]
	public void TheBoxAndItsPageFitEachScreenAndItsButtonsCollapseWithIt() {
		Talk("Elf: hello");
		Play("wait 2");
		GameObject box = Field<GameObject>("box"), ok = Field<GameObject>("btnOK");
		foreach (string screen in new[] { "1280 720", "640 480", "960 640" }) {
			Play("screen " + screen);
			// Half the visible width is 3.2 times the aspect ratio, and half the height is 3.2.
			// Box and OK button must lie inside on each screen, and the label rect must hold 4
			// label heights.
			float w = 3.2f * Screen.width / Screen.height;
			foreach (Bounds b in new[] { box.renderer.bounds, ok.renderer.bounds }) {
				Assert.True(b.min.x >= -w && b.max.x <= w && b.min.y >= -3.2f && b.max.y <= 3.2f, screen);
			}
			Assert.True(Field<Rect>("lblRect").height >= 4 * Field<Vector2>("sizeOfLabel").y, screen);
		}
		Play("tap\nwait 1");
		// Once closed, the OK button's bounds are zero high.
		Assert.Equal(0, ok.renderer.bounds.size.y);
	}

	[Fact]
	public void ATalkStartedOnClosedKeepsItsOwnCallback() {
		List<ConversationalistStatus> second = new List<ConversationalistStatus>();
		// A new talk started inside the Closed callback keeps its own callback: the first list
		// sees Closed once, and the second ends with Closed.
		Talk("Elf: hello", s => { if (s == ConversationalistStatus.Closed) Conversationalist.Instance.Talk("Santa: ho", second.Add); });
		Play("wait 2\ntap\nwait 2\ntap\nwait 1");
		Assert.Single(seen, ConversationalistStatus.Closed);
		Assert.Equal(ConversationalistStatus.Closed, second.Last());
	}

	[Fact]
	public void EscapeDuringALineGoesToTheMenuWithoutClosed() {
		Load("Intro");
		Play("wait 10.5");
		// Swaps in a recording callback mid-line; Escape then loads the Menu with no Closed status
		// and without the next line.
		Conversationalist.Instance.callback = seen.Add;
		Play("key Escape\nwait 2");
		Assert.DoesNotContain(ConversationalistStatus.Closed, seen);
		Assert.DoesNotContain("Santa: Oh no", Out);
		Assert.Contains("[scene] Menu", Out);
	}
}
