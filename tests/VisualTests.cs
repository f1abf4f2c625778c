/*
 * Tests that open the Menu, brick and EndGame scenes and read transforms, renderers and GUI
 * components after timed waits, checking each frame count against the timings in the test names.
 * Frames copies the sparks prefab after setting its play mode and samples the frame index every
 * 0.06 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Loading animations, GUIScale and the sparks' effects.
public class VisualTests : Harness {
	static void At(float x, float y, float angle, Transform t) {
		// The angle must match exactly; positions must match only to four decimals.
		Assert.Equal(angle, t.rotation.eulerAngles.z);
		Assert.Equal(x, t.position.x, 4);
		Assert.Equal(y, t.position.y, 4);
	}

	[Fact]
	public void SpinnerStepsFortyDegreesEvery75Milliseconds() {
		Open("Menu");
		Transform spinner = Find("spinner").transform;
		Play("wait 0.24");
		// 0.24 s holds three whole 75 ms steps, or 120 degrees; 0.56 s holds seven, or 280; 0.72 s
		// holds nine, or 360, which reads as 0.
		At(-1 + 0.010f, -17, 120, spinner);
		Play("wait 0.32");
		At(-1 + 0.008f, -17 - 0.005f, 280, spinner);
		Play("wait 0.16");
		At(-1 + 0.012f, -17, 0, spinner);
	}

	[Fact]
	public void BallFourEndsTheCycleAtZeroScale() {
		Open("Menu");
		Play("wait 0.9");
		Assert.Equal(1f, Find("ball_4").transform.localScale.x);
		Play("wait 0.2");
		// Compared through ToString, which rounds to one decimal, so a scale within 0.05 of zero
		// passes.
		Assert.Equal(Vector3.zero.ToString(), Find("ball_4").transform.localScale.ToString());
		Assert.Equal(1f, Find("ball_3").transform.localScale.x);
	}

	[Fact]
	public void AnimSet2ShowsEachTextureForSpdSeconds() {
		Open("Menu");
		Renderer r = Find("AnimSet2").renderer;
		Play("wait 0.1");
		// title_0 at 0.1 s, title_1 at 0.6 s and title_0 again at 1.1 s.
		Assert.Equal("title_0", r.material.mainTexture.name);
		Play("wait 0.5");
		Assert.Equal("title_1", r.material.mainTexture.name);
		Play("wait 0.5");
		Assert.Equal("title_0", r.material.mainTexture.name);
	}

	[Fact]
	public void GUIScaleFollowsTheScreenAndCreatesCentredTextures() {
		Open("Menu");
		GameObject logo = Find("logo");
		Play("wait 0.02", "screen 960 1600");
		// Doubling the screen from 480 by 800 doubles the inset of (-100, 300, 200, 100), while
		// the font size stays at 48.
		Assert.Equal(new Rect(-200, 600, 400, 200).ToString(), logo.GetComponent<GUITexture>().pixelInset.ToString());
		Assert.Equal(48, logo.GetComponent<GUIText>().fontSize);
		Assert.Equal(new Vector2(0, 400), logo.GetComponent<GUIText>().pixelOffset);
		Play("send GUIScale fixGuiTextsByTexture");
		// fixGuiTextsByTexture moves the text's offset from (0, 400) to (0, 700).
		Assert.Equal(new Vector2(0, 700), logo.GetComponent<GUIText>().pixelOffset);
		Find("GUIScale").GetComponent<GUIScale>().resetScaleWith(new Vector2(480, 800));
		// Scaling back to 480 by 800 restores the first inset.
		Assert.Equal(new Rect(-100, 300, 200, 100).ToString(), logo.GetComponent<GUITexture>().pixelInset.ToString());
		Assert.Equal(48, logo.GetComponent<GUIText>().fontSize);
		Play("send GUIScale createGUITextures");
		Assert.Equal(new Rect(-50, -30, 101, 60).ToString(), Find("Gui_badge").GetComponent<GUITexture>().pixelInset.ToString());
		Play("send GUIScale scanAll");
		Assert.Equal(2, Find("GUIScale").GetComponent<GUIScale>().guiTexs.Length);
	}

	// The sparks prefab's frames, one reading for each step of its animation.
	List<float> Frames(SpritePlayMode mode, int count) {
		Open("brick");
		Find("sparks").GetComponent<SpriteC>().playMode = mode;
		// The copy takes the play mode set on the scene's sparks just above.
		Renderer r = ((GameObject)Object.Instantiate(Find("sparks"))).renderer;
		List<float> seen = new List<float>();
		Play("wait 0.04");
		for(int i = 0; i < count; i++) {
			Assert.Equal(0.25f, r.sharedMaterial.mainTextureScale.x);
			// A texture scale of 0.25 means four frames across, so the offset times 4 is the frame
			// index: an offset of 0.5 reads as frame 2.
			seen.Add(r.sharedMaterial.mainTextureOffset.x * 4);
			Play("wait 0.06");
		}
		return seen;
	}

	[Fact]
	public void SparksStepThroughTheirFramesInOnceLoopAndPingpong() {
		// Once stays on frame 0 after its last frame, Loop starts over, and Pingpong shows each
		// end frame twice as it turns.
		Assert.Equal(new List<float> { 0, 1, 2, 3, 0, 0 }, Frames(SpritePlayMode.Once, 6));
		Assert.Equal(new List<float> { 0, 1, 2, 3, 0, 1 }, Frames(SpritePlayMode.Loop, 6));
		Assert.Equal(new List<float> { 0, 1, 2, 3, 3, 2, 1, 0, 0 }, Frames(SpritePlayMode.Pingpong, 9));
	}

	[Fact]
	public void SparksWaitForTheirDelayAndGoAfterTheirDestroyTimeOrLifeTime() {
		Open("brick");
		// Made before the delay and destroy times change, so it keeps the prefab's own timing.
		GameObject first = (GameObject)Object.Instantiate(Find("sparks"));
		SpriteC sprite = Find("sparks").GetComponent<SpriteC>();
		sprite.delayTime = 0.1f;
		sprite.destoryTime = 0.3f;
		GameObject spark = (GameObject)Object.Instantiate(Find("sparks"));
		Play("wait 0.06");
		// Hidden at 0.06 s, inside the 0.1 s delay, and shown at 0.16 s.
		Assert.False(spark.renderer.enabled);
		Play("wait 0.1");
		Assert.True(spark.renderer.enabled);
		// Gone by 0.56 s, after the 0.1 s delay and the 0.3 s destroy time, while the first copy
		// lasts until somewhere between 0.56 s and 0.86 s.
		Play("wait 0.4");
		Assert.True(spark == null);
		Assert.False(first == null);
		Play("wait 0.3");
		Assert.True(first == null);
	}

	[Fact]
	public void SpriteInEditModeGuessesItsFramesAndPreviewsThem() {
		Open("EndGame");
		Application.isPlaying = false;
		Application.isEditor = true;
		GameObject go = new GameObject("sprite");
		go.AddComponent<Renderer>().sharedMaterial.mainTexture = new Texture2D(512, 128);
		SpriteC sprite = go.AddComponent<SpriteC>();
		// A 512 by 128 texture is four frames of 128 along X.
		Assert.Equal(4, sprite.numOfTotalFrames);
		Assert.Equal(SpriteAxisType.X, sprite.frameAxis);
		sprite.playMode = SpritePlayMode.Loop;
		Play("wait 0.04");
		// In edit mode the preview runs too: one 0.04 s wait moves a looping sprite to frame 1, at
		// offset 0.25.
		Assert.Equal(0.25f, go.renderer.sharedMaterial.mainTextureOffset.x);
	}
}
