/// <summary>
/// Player settings that the scripts read.
/// </summary>
public static class GameSetting {
	public static bool bSoundOff;
}
