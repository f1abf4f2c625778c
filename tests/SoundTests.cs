/*
 * Checks that AudioStore logs nothing before the scene's first frame and logs clips after it, and
 * that with bSoundOff set it logs nothing for either Play overload.
 */
using Xunit;

public class SoundTests : Harness {
	[Fact]
	public void AudioStorePlaysNamedClipsOnceStartedAndHonoursSoundOff() {
		Open("brick");
		AudioStore.Play("crash");
		Assert.DoesNotContain("sound", Logged());
		Assert.Contains("sound: zigzig", Play("wait 0.02"));
		AudioStore.Play("crash");
		Assert.Contains("sound: crash", Logged());
		GameSetting.bSoundOff = true;
		AudioStore.Play("crash");
		Assert.DoesNotContain("sound", Logged());
		AudioStore.Play("crash", 1);
		Assert.DoesNotContain("sound", Logged());
	}
}
