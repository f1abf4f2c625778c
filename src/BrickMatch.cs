/*
 * Runs a column-stacking match game on a grid allocated 10 wide and 32 deep, of which heights 0 to
 * 15 are in play. MakeStage fills a stage from the current Quest entry. Input from Update or
 * GrabItem lifts the lowest run of same-value bricks from one column (PopItem) and drops it into
 * another (PushItem). PushItem then clears the whole column for a bomb, or runs RemoveConnected,
 * which clears groups and closes gaps through MoveDownItems for every brick that moved. AddRow
 * pushes new rows in until a column overflows, and passing the point target builds bonus walls and
 * starts the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrickMatch : MonoBehaviour {
	
	/// <summary>
	/// Cell values are 0 for empty and 1 to itemCnt for ordinary bricks. A value of 10 clears a
	/// column when dropped, and 11 cannot be lifted. itemTable holds the Transform for the same
	/// cell, or null.
	/// </summary>
	public int[][] levelState;
	public Transform[][] itemTable;
	public GameObject brickPrefab;
	
	/// <summary>
	/// Set from the Quest while a stage is generated, then reset to 10 and 32, so every later scan
	/// covers the whole allocated grid.
	/// </summary>
	public int lvlW = 10;
	public int lvlH;
	
	public Quest[] levelInfo;
	public int curLevel;
	public float lifeTime;
	
	public bool testCheck;
	
	public bool canTouch = false;
	
	public float hitTime = 0f;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask brickLayer;
	public LayerMask wallLayer;
	
	public Transform hitItem = null;
	public int hitState;
	/// <summary>
	/// PushItem resets this to 0 and each cleared group raises it, so the n-th group of one chain
	/// scores 100*n per brick.
	/// </summary>
	public int combo = 1;
	/// <summary>
	/// Bricks currently held, with hitItem first. CanGo requires one more free cell than this
	/// count.
	/// </summary>
	public List<Transform> hitItems;
	public List<Transform> moveItems;
	/// <summary>
	/// Queue of bricks to test for matches after a drop: the dropped brick, then every brick
	/// MoveDownItems shifts.
	/// </summary>
	public List<Transform> movedBricks;
	
	public int score = 0;
	public int totalScore = 0;
	public GameObject scorePrefab;
	public GameObject sparksPrefab;
	public GameObject wallPrefab;
	public GameObject objTimer;
	public Transform character;
	public Transform rayObj;
	
	private Collider colWall;
	
	/// <summary>
	/// Set in Start; GUIManager reaches the instance through it to start a match.
	/// </summary>
	public static BrickMatch use = null;
	
	void Start(){
		use = this;
		// Update stays off until MakeStage enables the component after the level banner.
		enabled = false;
		AudioStore.Play("zigzig");
	}
	
	void Update () {
		// Only acts once a finished stage has set levelEnded, and is cleared so the stage is built
		// once.
		if(moveToNextLevel && levelEnded){
			moveToNextLevel = false;
			completeMenu.SetActive(false);
			StartCoroutine(MakeStage());
		}
		
		if(levelEnded)
			return;
		
		// A public toggle that rebuilds the current stage once and clears itself.
		if(testCheck){
			testCheck = false;
			StartCoroutine(MakeStage());
		}
		if(!canTouch) return;
		
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		if(Physics.Raycast (ray, out hit, Mathf.Infinity, wallLayer)){
			colWall = hit.collider;
			// Wall colliders must carry the column index as the third underscore-separated field
			// of their name.
			int col = int.Parse(colWall.name.Split(new char[]{'_'})[2]);
			// Reject a column that the held stack cannot reach from the current column curCol,
			// either because the target or a column in between has too little free space.
			if(!CanGo(curCol, col)){
				// Clearing colWall also makes GrabItem ignore input until a reachable column is
				// hovered again.
				colWall = null;
				// Grid layout: levelState and itemTable are indexed [column][height], height 0 at
				// the top of the board, growing downward. GetColumn returns the first index and
				// GetHeight the second.
				return;
			}
			// Only the hovered wall stays visible as the column highlight, and the character moves
			// under it.
			foreach(GameObject wall in GameObject.FindGameObjectsWithTag("wall")){
				wall.renderer.enabled = false;
			}
			colWall.renderer.enabled = true;
			character.position = new Vector3(colWall.transform.position.x, -11.8f, 0.5f);
			curCol = col;
			if(Input.GetMouseButtonDown(0)){				
		
				if(!hitItem){
					// Scans up from height 15, the lowest playable cell, so the grab takes the
					// bottom brick of the column. A stone there blocks the grab entirely.
					for(int i=15; i >= 0; i--){
						if(itemTable[col][i]){
							if(levelState[col][i] == 11){
							   	AudioStore.Play("stone");
							   	break;
							}
							hitItem = itemTable[col][i];
							PopItem();
							break;
						}
					
					}
				}
				else if(hitItem){
					PushItem();
				}
				
			}
			
			// The held stack is drawn below the board, at y -12 under the hovered column.
			if(hitItem && colWall){
				hitItem.position = new Vector3(colWall.transform.position.x, -12f, 0f);
			}
		}
	}
	
	private int curCol;
	
	/// <summary>
	/// Prints height 0 first, with no separators between cells, so the values 10 and 11 print as
	/// two characters each.
	/// </summary>
	public void PrintState () {
		string str = string.Empty;
		for(int j=0; j < lvlH; j++){
			for(int i=0; i < lvlW; i++){
				str = str + levelState[i][j] + string.Empty;
			}
			str += "\n";
		}
		Debug.Log ("LevelState: \n"+str);
	}
	
	public void PopItem(){
		AudioStore.Play("down");
		// Cancels the grab and leaves hitItem null when the cell just below the chosen brick has a
		// nonzero state.
		if(levelState[GetColumn(hitItem)][GetHeight(hitItem)+1] != 0){
			hitItem = null;
			return;
		}
		Debug.Log(hitItem.name+":"+GetConnected(hitItem).Count);
		hitState = levelState[GetColumn(hitItem)][GetHeight(hitItem)];
		// The unbroken run of same-value bricks above hitItem in its column is parented to hitItem,
		// so the whole run is lifted as one stack. GetComponentsInChildren then includes hitItem itself.
		foreach (Transform t in GetConnected(hitItem)){
			// Example: hitItem sits at height 5, heights 2 to 5 hold value 3, and height 1 holds
			// 4. FindLastIndex searching back from 5 returns 1, so connected same-column bricks at
			// heights 2 to 4 are parented. A same-value brick at height 0 is not.
			if(t != hitItem && GetColumn(hitItem) == GetColumn(t) && System.Array.FindLastIndex(levelState[GetColumn(t)], GetHeight(hitItem), v => v != hitState) < GetHeight(t)){
				t.parent = hitItem;
			}	
		}
		hitItems.Clear();
		foreach (Transform t in hitItem.GetComponentsInChildren<Transform>()){
			// The lifted cells are cleared before the stack is placed, so CanGo and GetColumnSpace
			// see the hand as empty space.
			levelState[GetColumn(t)][GetHeight(t)] = 0;
			itemTable[GetColumn(t)][GetHeight(t)] = null;
			hitItems.Add(t);
		}
	}
	
	/// <summary>
	/// Drops the held stack into the hovered column from its first empty height, then resolves a
	/// bomb or a match chain.
	/// </summary>
	public void PushItem(){
		AudioStore.Play("up");
		// Unparents the run lifted in PopItem, so each brick can be looked up and positioned on
		// its own.
		hitItem.DetachChildren();
		hitItem = null;
		int col = int.Parse(colWall.name.Split(new char[]{'_'})[2]);
		int firstEmpty = 0;
		// firstEmpty becomes the first empty height, counted from the top. If the column is full
		// it stays 0 and the stack would overwrite height 0.
		for(int i=0; i < lvlH; i++){
			if(levelState[col][i] == 0){
				firstEmpty = i;
				break;
			}
		}
		
		// Fills downward from firstEmpty. For example, with firstEmpty 6 and three held bricks,
		// heights 6, 7 and 8 take hitState, and hitItems[0] lands at 6.
		for(int i=firstEmpty; i < firstEmpty + hitItems.Count; i++){
			levelState[col][i] = hitState;
			itemTable[col][i] = hitItems[i-firstEmpty];
		}
		movedBricks.Clear();
		movedBricks.Add(hitItems[0]);
		// FixTable recomputes names and positions from the table; GetColumn/GetHeight below find bricks
		// by table position, so it must run first.
		FixTable();
		combo = 0;
		// A dropped bomb clears every brick in the target column, itself included, at combo 1.
		// Each brick scores 100, and for five bricks the popup reads "5 x 100".
		if(levelState[GetColumn(hitItems[0])][GetHeight(hitItems[0])] == 10){
			AudioStore.Play("bomb");
			
			List<Transform> brickGroup = new List<Transform>();
			combo = 1;
			
			for(int i=0; i < lvlH; i++){
				if(levelState[col][i] == 0)
					continue;
				brickGroup.Add(itemTable[col][i]);
			}
			foreach (Transform tr in brickGroup){
				Instantiate(sparksPrefab, tr.position, tr.rotation);
				levelState[GetColumn(tr)][GetHeight(tr)] = 0;
				itemTable[GetColumn(tr)][GetHeight(tr)] = null;
				Destroy(tr.gameObject);
				ShowUp_Score(100 * combo);
			}
			GameObject scoreGo = Instantiate(scorePrefab) as GameObject;
			scoreGo.transform.Find("txt_0").GetComponent<TextMesh>().color = new Color(Random.value, Random.value, Random.value, 1f);
			scoreGo.transform.Find("txt_0").GetComponent<TextMesh>().text = brickGroup.Count + " x " + combo+"00";
			scoreGo.transform.Find("txt_1").GetComponent<TextMesh>().text = brickGroup.Count + " x " + combo+"00";
			Destroy(scoreGo, 2f);
			FixTable();
		}
		else
			StartCoroutine(RemoveConnected(movedBricks[0]));
		hitState = -1;
		hitItems.Clear();
		Debug.Log("drag up on "+col+"::"+firstEmpty);
		FixTable();
		PrintState();
	}
	
	public static bool moveToNextLevel;
	public static bool levelEnded;
	public void StartMatch(){
		StartCoroutine(MakeStage());
	}
	/// <summary>
	/// Destroys all bricks and bonus walls and drops the grid arrays and the stage score, while
	/// totalScore carries over. Anything that touches levelState or itemTable afterwards needs
	/// MakeStage to reallocate them.
	/// </summary>
	public void ClearStage(){
		foreach(GameObject brick in GameObject.FindGameObjectsWithTag("brick")){
			Destroy(brick);
		}
		foreach(GameObject wall in GameObject.FindGameObjectsWithTag("lastWall")){
			Destroy(wall);
		}
			
		itemTable = null;
		levelState = null;
		hitItems.Clear();
		objTimer.animation.Stop();
		
		score = 0;
		character.gameObject.SetActive(false);
	}
	
	public GameObject retryMenu;
	public GameObject completeMenu;
	
	public bool firstAd;
	
	IEnumerator MakeStage(){
	
		buildingWall = false;
		
		AdmobAd.Instance().LoadInterstitialAd(true);
		canTouch = false;
		ClearStage();
		// Destroy takes effect at the end of the frame, so waiting one frame lets the old bricks
		// vanish before the banner and the new grid appear.
		yield return null;
		transform.Find("_NextLevel").gameObject.SetActive(true);
		retryMenu.SetActive(false);
		transform.Find("_NextLevel").Find("txt_level").GetComponent<TextMesh>().text = "LEVEL "+ (curLevel+1);
		GameObject.Find("LevelBar").transform.Find("txt_level").GetComponent<TextMesh>().text = "LEVEL "+ (curLevel+1);
		
		Camera.main.audio.mute = true;
		AudioStore.Play("winopen1");
		yield return new WaitForSeconds(0.5f);
		AudioStore.Play("zigzig");
		yield return new WaitForSeconds(2f);
		AudioStore.Play("bonus");
		transform.Find("_NextLevel").gameObject.SetActive(false);
		// Enabling the component starts Update, but canTouch stays false until every brick is
		// placed.
		enabled = true;
		Camera.main.audio.mute = false;
		character.gameObject.SetActive(true);
		
		lvlW = levelInfo[curLevel].wid;
		lvlH = levelInfo[curLevel].hei;
		lifeTime = levelInfo[curLevel].lifeTime;
		
		// The arrays are 10 by 32 whatever the Quest size, so PopItem's height+1 read at height 15
		// stays in range.
		levelState = new int[10][];
		itemTable = new Transform[10][];
		for(int i=0; i < 10; i++){
			levelState[i] = new int[32];
			itemTable[i] = new Transform[32];
		}
		
		
		int rnd = 0;
		// Integer arithmetic: with lvlW 10, px is -10, so column i sits at x = -10 + 2i (from -10
		// to 8, the limits MoveDir uses) and height j sits at y = 2 - j.
		float px = -lvlW*2/2;
		float py = 2f;
		
		for(int j=0; j < lvlH; j++){
			for(int i=0; i < lvlW; i++){
				// The integer Random.Range excludes its maximum, giving 1 to itemCnt. The bomb
				// roll comes first, so a stone also needs a failed bomb roll: with bombRate 0.1
				// and stoneRate 0.2, stones appear about 18% of the time.
				rnd = Random.Range(1, levelInfo[curLevel].itemCnt + 1);
				if(Random.value < levelInfo[curLevel].bombRate){
					rnd = 10;
				}
				else if(Random.value < levelInfo[curLevel].stoneRate){
					rnd = 11;
				}
				levelState[i][j] = rnd;
				
				GameObject go = Instantiate(brickPrefab, new Vector3(px + (2 * i), py - j, 0f), Quaternion.identity) as GameObject;
				go.name = "item_"+i+"_"+j+"_"+rnd;
				go.renderer.material.mainTexture = Resources.Load("Texture/brick/"+levelState[i][j]) as Texture2D;
				
				itemTable[i][j] = go.transform;
			
				// Yields after each brick, so the grid fills visibly at one brick per frame.
				yield return null;
				
			}
		}
		lvlW = 10;
		lvlH = 32;
		yield return null;
		
		// Playback speed is inversely proportional to lifeTime; for example, lifeTime 40 gives a
		// speed of 0.05.
		objTimer.animation["anim_timer"].speed = 2f/levelInfo[curLevel].lifeTime;
		objTimer.animation.Play("anim_timer");
		
		canTouch = true;
		levelEnded = false;

	}
	
	
	/// <summary>
	/// Checks the target column first, then each column from `from` stepping toward `to`, excluding
	/// `to`. Each must have at least 3 free cells and at least one more than the held count. Going
	/// from 2 to 5 with 3 bricks held checks 5, 2, 3 and 4 for 4 free cells each. When from equals
	/// to, the do-while still checks that column once, which AddRow relies on.
	/// </summary>
	public bool CanGo(int from, int to){
		int val;
		val = to;
		if(GetColumnSpace(val) < 3)
			return false;
		if(GetColumnSpace(val) < hitItems.Count + 1)
			return false;
		val = from;
		do{
			if(GetColumnSpace(val) < 3)
				return false;
			if(GetColumnSpace(val) < hitItems.Count + 1)
				return false;
			if(val < to)
				val++;
			else if(val > to)
				val--;
		} while(val != to);

		return true;
	}
	
	public int GetColumnSpace(int col){
		int cnt = 0;
		// This counts empty cells upward from height 15 until the first brick, which is the free
		// space at the bottom of column col.
		for(int i=15; i >= 0; i--){
			if(levelState[col][i] == 0)
				cnt++;
			else break;
		}
		// An empty column returns 16, and a brick at height 15 gives 0.
		return cnt;
	}
	
	/// <summary>
	/// Moves rayObj one column (2 units) left for false or right for true, kept within the column x
	/// range of -10 to 8.
	/// </summary>
	public void MoveDir(bool dir){
		if(!dir){
			if(rayObj.position.x > -10)
				rayObj.position += Vector3.left * 2;
		}
		
		
		if(dir){
			if(rayObj.position.x < 8)
				rayObj.position += Vector3.right * 2; 
		
		}
	}
	/// <summary>
	/// Button-driven version of the click path in Update. It acts on the wall last hovered in
	/// Update and changes neither curCol nor the character position.
	/// </summary>
	public void GrabItem(){
		if(!colWall)
			return;
			
		int col = int.Parse(colWall.name.Split(new char[] { '_' })[2]);
		

		if(!CanGo(curCol, col)){
			colWall = null;
			return;
		}
		
		if(hitItem == null){
			for (int i = 15; i >= 0; i--) {
				if (itemTable[col][i]) {
					if (levelState[col][i] == 11) {
						AudioStore.Play("stone");
						break;
					}
					hitItem = itemTable[col][i];
					PopItem();
					break;
				}

			}
		}
		else{
			PushItem();
		}
		
		if(hitItem && colWall){
			hitItem.position = new Vector3(colWall.transform.position.x, -12f, 0f);
		}
	}
	
	public void AddRow(){
		if(!canTouch || !enabled){
			return;
		}		
		GameObject go;
		int rnd = 0;
		float px = -lvlW*2/2;
		float py = 2f;
		
		for(int i=0; i < lvlW; i++){
			
			// Shifts each column down by one height, working from the bottom up, so every cell is
			// copied before it is overwritten. Row 0 is left duplicated and is replaced below.
			for(int j = lvlH-1; j > 0; j--){				
				if(itemTable[i][j-1]){
					itemTable[i][j-1].position += Vector3.down;
					// A brick entering height 15 or beyond, or the current column losing the room
					// CanGo needs for the held stack, ends the game. The stage is cleared, Update
					// is disabled and the retry menu is shown.
					if(j > 14 || (i == curCol && !CanGo(curCol, curCol))){
						ClearStage();
						enabled = false;
						retryMenu.SetActive(true);
						AdmobAd.Instance().ShowInterstitialAd();
						foreach(GameObject wall in GameObject.FindGameObjectsWithTag("wall")){
							wall.renderer.enabled = false;
						}
						AudioStore.Play("gameover");
						Camera.main.audio.mute = true;
						
						return;
					}
				}
				
				itemTable[i][j] = itemTable[i][j-1];
				levelState[i][j] = levelState[i][j-1];
			}
		}
		
		// The new row enters at height 0, the top, with the same value odds as MakeStage.
		int l = 0;
		for(int i=0; i < lvlW; i++){
			rnd = Random.Range(1, levelInfo[curLevel].itemCnt + 1);
				if(Random.value < levelInfo[curLevel].bombRate){
					rnd = 10;
				}
				else if(Random.value < levelInfo[curLevel].stoneRate){
					rnd = 11;
				}
			
			levelState[i][l] = rnd;
			

			go = Instantiate(brickPrefab, new Vector3(px+(2*i), py-l, 0f), Quaternion.identity) as GameObject;
			go.name = "item_"+i+"_"+l+"_"+rnd;
			go.renderer.material.mainTexture = Resources.Load("Texture/brick/"+levelState[i][l]) as Texture2D;
			
			itemTable[i][l] = go.transform;
			
		}
		
		
		// FixTable renames the shifted bricks so their names match their new heights.
		FixTable();
		
	}
	
	IEnumerator RemoveConnected(Transform brick){
		canTouch = false;
		List<Transform> brickGroup = GetConnected(brick);
		
		// Only groups of four or more clear. Since PushItem set combo to 0, the first group scores
		// 100 per brick and a chained second group 200, so four bricks in the second group add
		// 800.
		if(brickGroup.Count > 3){
			combo++;
			AudioStore.Play("crash");
			foreach (Transform tr in brickGroup){
				Instantiate(sparksPrefab, tr.position, tr.rotation);
				levelState[GetColumn(tr)][GetHeight(tr)] = 0;
				itemTable[GetColumn(tr)][GetHeight(tr)] = null;
				Destroy(tr.gameObject);
				ShowUp_Score(100 * combo);
			}
			GameObject scoreGo = Instantiate(scorePrefab) as GameObject;
			scoreGo.transform.Find("txt_0").GetComponent<TextMesh>().color = new Color(Random.value, Random.value, Random.value, 1f);
			scoreGo.transform.Find("txt_0").GetComponent<TextMesh>().text = brickGroup.Count + " x " + combo+"00";
			scoreGo.transform.Find("txt_1").GetComponent<TextMesh>().text = brickGroup.Count + " x " + combo+"00";
			Destroy(scoreGo, 2f);
			FixTable();
			// Waiting for MoveDownItems lets it append every shifted brick to movedBricks before
			// the queue continues below.
			yield return StartCoroutine(MoveDownItems());
		}
		
		// Recurses on the next queued brick, nesting one coroutine per entry until the queue
		// empties.
		movedBricks.Remove(brick);
		if(movedBricks.Count > 0){
			yield return StartCoroutine(RemoveConnected(movedBricks[0]));
		}
		
		canTouch = true;
		// score covers only this stage, so the stage is won once it exceeds the Quest's point
		// value.
		if(score > levelInfo[curLevel].point){
			canTouch = false;
			
			colWall.renderer.enabled = false;
			objTimer.animation.Stop();
			yield return null;
			curLevel++;
			if(curLevel == levelInfo.Length){
				Application.LoadLevel("EndGame");
			}
			
			int lastHeight = -1;
			float px = -lvlW*2/2;
			float py = 2f;
			// lastHeight is the lowest height, counted from the top, that holds any brick, or -1
			// when the board is empty.
			for(int j=lvlH-1; j >= 0; j--){
				for(int i=0; i < lvlW; i++){
					if(levelState[i][j] != 0){
						lastHeight = j;
						break;
					}
				}
				if(lastHeight >= 0){
					break;
				}
			}
			
			Debug.Log("lastcol : " + lastHeight);
			
			AudioStore.Play("levelclear");
			yield return null;
			
			GameObject go;
			
			// One wall block fills each empty height from 15 up to lastHeight, with a 500-point
			// bonus for each.
			for(int j=15; j > lastHeight; j--){
				AudioStore.Play("levelblock");	
				go = Instantiate(wallPrefab, new Vector3(-1, py-j, 0), Quaternion.identity) as GameObject;
				// If lastHeight is 9, six blocks fill heights 15 to 10 for 3000 points. An empty
				// board gives sixteen blocks.
				ShowUp_Score(500);
				buildingWall = true;
				yield return new WaitForSeconds(0.2f);
			}
			AudioStore.Play("levelclear2");
			yield return new WaitForSeconds(2f);
			// levelEnded makes Update return early and lets a moveToNextLevel request rebuild the
			// stage.
			levelEnded = true;
			if(AdmobAdListener.adRecieved){
				AdmobAd.Instance().ShowInterstitialAd();
				// With timeScale at 0, the WaitForSeconds calls in MakeStage, which use scaled
				// time, do not finish until the scale is raised again.
				Time.timeScale = 0.0f;
			}
			StartMatch();
		}
	}
	
	/// <summary>
	/// Collects every brick that has an empty cell anywhere above it (at a lower height) in its
	/// column, in ascending height within each column.
	/// </summary>
	public bool ExistMoves(){
		moveItems.Clear();
		for(int i=0; i < lvlW; i++){
			for(int j=0; j < lvlH; j++){
				if(levelState[i][j] != 0)
					continue;
				for(int k = j+1; k < lvlH; k++){
					if(itemTable[i][k] != null && !moveItems.Contains(itemTable[i][k])){
						moveItems.Add(itemTable[i][k]);
					}
				}
			}	
		}
		if(moveItems.Count > 0)
			return true;
		return false;
		
	}
	
	/// <summary>
	/// Closes gaps by one cell per pass toward height 0, easing each pass over about 0.2 seconds,
	/// until ExistMoves finds nothing.
	/// </summary>
	IEnumerator MoveDownItems(){
		List<Vector3> nextPos = new List<Vector3>();
		while(ExistMoves()){
			nextPos.Clear();
		
			for(int i=0; i < moveItems.Count; i++){
				int col = GetColumn(moveItems[i]);
				int height = GetHeight(moveItems[i]);
				// Subtracting Vector3.down moves the brick up one world unit, which matches a
				// higher grid height sitting lower on screen: here it moves to height-1.
				Vector3 nPos = itemTable[col][height].position - Vector3.down; 
				nextPos.Add(nPos);
			}
			
			float t = 0.2f;
			
			while( t > 0){
				for(int i=0; i < moveItems.Count; i++){
					int col = GetColumn(moveItems[i]);
					int height = GetHeight(moveItems[i]);
					// The Lerp only eases toward the target; the snap after the loop puts each
					// brick exactly on it.
					itemTable[col][height].position = Vector3.Lerp(itemTable[col][height].position,nextPos[i], Time.deltaTime*5);
				}
				t -= Time.deltaTime;	
				yield return null;
			}
			
			for(int i=0; i < moveItems.Count; i++){
				int col = GetColumn(moveItems[i]);
				int height = GetHeight(moveItems[i]);
				itemTable[col][height].position = nextPos[i];
				// Every shifted brick is queued so that RemoveConnected tests it again for
				// matches.
				if(!movedBricks.Contains(moveItems[i]))
					movedBricks.Add(moveItems[i]);
			}
			
			// Height h moves to h-1 before h+1 moves into h, because moveItems is in ascending
			// height order, so nothing is overwritten. A gap at 3 with bricks at 4 and 5 leaves
			// them at 3 and 4 after one pass.
			foreach(Transform item in moveItems){
				int col = GetColumn(item);
				int height = GetHeight(item);
				
				levelState[col][height-1] = levelState[col][height];
				levelState[col][height] = 0;
				
				itemTable[col][height-1] = itemTable[col][height];
				itemTable[col][height] = null;
				
			}
			yield return null;
		}
		
	}
	/// <summary>
	/// Snaps every brick to its cell's grid position and renames it item_col_height_state, the
	/// format the string overloads below parse.
	/// </summary>
	public void FixTable(){
		float px = -lvlW*2/2;
		float py = 2f;
		
		for(int i=0; i < lvlH; i++){
			for(int j=0; j < lvlW; j++){
				if(itemTable[j][i] == null){
					continue;
				}
				
				itemTable[j][i].transform.position = new Vector3(px + (2 * j), py-i, 0);
				itemTable[j][i].name = "item_"+j+"_"+i+"_"+levelState[j][i];
				
			}
		}		

	}
	
	/// <summary>
	/// Flood fill over the four neighbours holding the same levelState value, repeating passes over
	/// the growing set until a pass adds nothing. The result includes itemFrom, and stones and
	/// bombs connect to their own kind.
	/// </summary>
	public List<Transform> GetConnected(Transform itemFrom){
		List<Transform> connects = new List<Transform>();
		List<Transform> currConnects = new List<Transform>();
		connects.Clear();
		currConnects.Clear();
		int col = GetColumn(itemFrom);
		int height = GetHeight(itemFrom);
		int cnt = 0;
		
		connects.Add(itemFrom);
		while(connects.Count != cnt){
			cnt = connects.Count;
			currConnects.Clear();
			AddLists(currConnects, connects);
			foreach(Transform tr in currConnects){
				col = GetColumn(tr);
				height = GetHeight(tr);
				if(col > 0 && itemTable[col-1][height] != null && levelState[col][height] == levelState[col-1][height] && !connects.Contains(itemTable[col-1][height])){
					connects.Add(itemTable[col-1][height]);
				}
				if(height > 0 && itemTable[col][height-1] != null && levelState[col][height] == levelState[col][height-1] && !connects.Contains(itemTable[col][height-1])){
					connects.Add(itemTable[col][height-1]);
				}
				if(col < lvlW-1 && itemTable[col+1][height] != null && levelState[col][height] == levelState[col+1][height] && !connects.Contains(itemTable[col+1][height])){
					connects.Add(itemTable[col+1][height]);
				}
				if(height < lvlH-1 && itemTable[col][height+1] != null && levelState[col][height] == levelState[col][height+1] && !connects.Contains(itemTable[col][height+1])){
					connects.Add(itemTable[col][height+1]);
				}
			}
		}
		return connects;
	}
	
	public void AddLists(List<Transform> listA, List<Transform> listB){
		foreach (Transform tr in listB){
			if(!listA.Contains(tr)  && listB != null){
				listA.Add(tr);
				}
		}
	}
	
	/// <summary>
	/// Linear search of itemTable, up to 320 cells per call, returning -1 for a Transform that is
	/// not in the grid.
	/// </summary>
	public int GetColumn(Transform tr){
		for(int i=0; i < lvlW;i++){
			for(int j=0; j < lvlH; j++){
				if(itemTable[i][j] == tr){
					return i;
				}
			}			
		}
		return -1;
	}
	/// <summary>
	/// For a name such as item_3_7_2 this returns 3, and GetHeight(string) returns 7.
	/// </summary>
	public int GetColumn(string itemName){
		return int.Parse(itemName.Split(new char[] { '_' })[1]);
	}
	
	public int GetHeight(Transform tr){
		for(int i=0; i < lvlW;i++){
			for(int j=0; j < lvlH; j++){
				if(itemTable[i][j] == tr){
					return j;
				}
			}			
		}
		return -1;
	}
	public int GetHeight(string itemName){
		return int.Parse(itemName.Split(new char[] { '_' })[2]);
	}
	
	/// <summary>
	/// Set true while bonus walls are built; MakeStage resets it.
	/// </summary>
	public static bool buildingWall;
	
	/// <summary>
	/// Adds to the stage score, which is checked against the Quest target, and to the running total
	/// shown on screen.
	/// </summary>
	public void ShowUp_Score(int ups){
		score += ups;
		totalScore += ups;
		transform.Find("txt_score").GetComponent<TextMesh>().text = totalScore + " points"; 
	}
	
}
