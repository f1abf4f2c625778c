/// <summary>
/// One level of BrickMatch.levelInfo: board size, timer, brick kinds and odds, and the points to pass.
/// </summary>
[System.Serializable]
public class Quest {
	public int wid;
	public int hei;
	public float lifeTime;
	public int itemCnt;
	public float bombRate;
	public float stoneRate;
	public int point;
}
