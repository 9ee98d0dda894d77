/*
 * Drives UITypewriterEffect and UIFaderScript frame by frame through Engine and checks their
 * output at set times. The typewriter clears its Text on the first step, stays empty through its
 * 0.5 delay and then reveals its sentence a letter at a time, showing "Ch" about 0.75 in. The
 * fader's panel starts hidden; once shown and started it holds full alpha for a second, fades,
 * then hides itself with alpha back at 1 and faderState -1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiEffectsTests
{
	[Fact]
	public void TypewriterTypesItsSentenceOverGameTimeAfterItsDelay()
	{
		Harness.Fresh();
		Text text = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("typewriter");
			text = go.AddComponent<Text>();
			text.text = "old";
			UITypewriterEffect typewriter = go.AddComponent<UITypewriterEffect>();
			typewriter.sentence = "Chase";
			typewriter.startDelay = 0.5f;
		});
		Engine.Step();
		Assert.Equal("", text.text);
		Engine.Run(0.45f);
		Assert.Equal("", text.text);
		Engine.Run(0.3f);
		Assert.Equal("Ch", text.text);
		Engine.Run(1f);
		Assert.Equal("Chase", text.text);
	}

	[Fact]
	public void FaderWaitsASecondThenFadesOutAndHidesItsPanel()
	{
		Harness.Fresh();
		GameObject panel = null;
		CanvasGroup group = null;
		UIFaderScript fader = null;
		Engine.Build(() =>
		{
			panel = new GameObject("panel");
			group = panel.AddComponent<CanvasGroup>();
			fader = panel.AddComponent<UIFaderScript>();
		});
		Assert.False(panel.activeSelf);
		panel.SetActive(true);
		fader.StartFading();
		Engine.Run(1f);
		Assert.Equal(1f, group.alpha);
		Engine.Run(1f);
		Assert.InRange(group.alpha, 0.1f, 0.5f);
		Assert.True(panel.activeSelf);
		Engine.Run(3f);
		Assert.False(panel.activeSelf);
		Assert.Equal(1f, group.alpha);
		Assert.Equal(-1, fader.faderState);
	}
}
