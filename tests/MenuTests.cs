using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void FirstStartGoesToTheIntroOnce() {
		Load("Menu");
		Engine.Run(0.2f);
		Assert.Contains("[scene] Intro", Out);
	}
}
