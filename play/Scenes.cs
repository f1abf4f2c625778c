// The scenes "Menu", "brick" and "EndGame", built in code from the game's classes as the scene files
// would hold them: only what the scripts look up or are handed. The art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// These are layer numbers. The masks below shift 1 by them, so the UI mask is 32, bricks 256
	/// and walls 512.
	/// </summary>
	public const int UI = 5, Bricks = 8, Walls = 9;

	/// <summary>
	/// The order of registration sets the build indices: Menu 0, brick 1, EndGame 2.
	/// Application.LoadLevel(int) and loadedLevel count them this way.
	/// </summary>
	public static void Register() {
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("brick", Brick);
		Engine.AddScene("EndGame", EndGame);
	}

	static GameObject Obj(string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x and y are world coordinates even under a
		// parent.
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// A prefab: an inactive object that the scene holds only to clone.
	static GameObject Prefab(string name, string tag) {
		GameObject go = Obj(name, null, 0, 0);
		go.tag = tag;
		// Once inactive, the prefab is skipped by GameObject.Find, FindGameObjectsWithTag and
		// raycasts, so only its active clones answer to its tag and layer.
		go.SetActive(false);
		go.AddComponent<Renderer>();
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y) {
		return Obj(name, parent, x, y).AddComponent<TextMesh>();
	}

	static Texture2D Art(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	// Portrait 480 x 800 pixels at 20 a unit: pixel (240, 400) looks at the point (-1, -5).
	static void MainCamera() {
		GameObject go = Obj("Main Camera", null, -1, -5);
		go.tag = "MainCamera";
		// The camera sits at z -10, so its rays, which run along +z, meet the colliders at z 0.
		// Its view reaches 20 units up and down and 12 units left and right (20 x 480 / 800), so x
		// runs from -13 to 11 and y from -25 to 15.
		go.transform.position = new Vector3(-1, -5, -10);
		go.AddComponent<Camera>().orthographicSize = 20;
		go.AddComponent<AudioSource>();
	}

	static GUIButton Button(string name, Transform parent, float x, float y) {
		GameObject go = Obj(name, parent, x, y);
		go.layer = UI;
		go.AddComponent<Renderer>();
		// A UI-layer button with a 6 x 2 collider covers 120 x 40 pixels. For example,
		// btnStartBack at (-1, 1) takes pixels x 180 to 300, y 500 to 540.
		go.AddComponent<Collider>().size = new Vector3(6, 2, 1);
		return go.AddComponent<GUIButton>();
	}

	static void Menu() {
		MainCamera();
		MenuManager menu = Obj("MenuManager", null, 0, 0).AddComponent<MenuManager>();
		menu.hitLayer = 1 << UI;
		menu.buttons.Add(Button("btnStartBack", null, -1, 1));
		menu.buttons.Add(Button("btnMoreBack", null, -1, -5));
		menu.buttons.Add(Button("btnAppsBack", null, -1, -11));
		Obj("MainMenuCode", null, 0, 0).AddComponent<MainMenuCode>();

		// The spinner's position is given in world terms, so it sits on its parent at (-1, -17).
		Obj("spinner", Obj("Loading", null, -1, -17).transform, -1, -17).AddComponent<LoadingSpinner>();
		AnimSet1 balls = Obj("balls", null, -1, -20).AddComponent<AnimSet1>();
		GameObject[] ball = new GameObject[4];
		for(int i = 0; i < 4; i++) {
			ball[i] = Obj("ball_" + (i + 1), balls.transform, i * 2 - 4, -20);
			ball[i].AddComponent<Animation>();
		}
		balls.ball_1 = ball[0];
		balls.ball_2 = ball[1];
		balls.ball_3 = ball[2];
		balls.ball_4 = ball[3];
		GameObject anim = Obj("AnimSet2", null, -1, 7);
		anim.AddComponent<Renderer>();
		AnimSet2 titles = anim.AddComponent<AnimSet2>();
		titles.animTexs = new List<Texture2D> { Art("title_0", 256, 64), Art("title_1", 256, 64) };
		titles.spd = 0.5f;

		GUIScale scale = Obj("GUIScale", null, 0, 0).AddComponent<GUIScale>();
		scale.baseResolution = new Vector2(480, 800);
		GameObject logo = Obj("logo", null, 0, 0);
		scale.guiTexs = new[] { logo.AddComponent<GUITexture>() };
		scale.guiTexs[0].pixelInset = new Rect(-100, 300, 200, 100);
		scale.guiTxts = new[] { logo.AddComponent<GUIText>() };
		scale.guiTxts[0].pixelOffset = new Vector2(0, 200);
		scale.guiTxts[0].fontSize = 24;
		scale.pTexs = new[] { Art("badge", 101, 60) };

		GameObject ads = Obj("MoreGamers", null, 0, 0);
		ads.AddComponent<MoreGamersListener>();
		ads.AddComponent<Example>();
	}

	static void Brick() {
		MainCamera();
		AudioStore audio = Obj("AudioStore", null, 0, 0).AddComponent<AudioStore>();
		foreach(string name in new[] { "zigzig", "winopen1", "bonus", "down", "up", "stone", "bomb", "crash", "gameover", "levelclear", "levelblock", "levelclear2" })
			audio.store.Add(new AudioPack { name = name, clip = new AudioClip { name = name } });
		// This is one of two objects named txt_level. The other, under _NextLevel, is inactive, so
		// GameObject.Find gives this one.
		Text("txt_level", Obj("LevelBar", null, -1, 13).transform, -1, 13);

		GameObject items = Obj("ItemDatabase", null, 0, 0);
		// An item's ID is its index here: 0 Sword, 1 Buckler, 2 Helmet.
		items.AddComponent<InvDatabase>().items = new List<InvBaseItem> {
			new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 5 },
			new InvBaseItem { name = "Buckler", slot = InvBaseItem.Slot.Shield, minItemLevel = 2, maxItemLevel = 4 },
			new InvBaseItem { name = "Helmet", slot = InvBaseItem.Slot.Head, minItemLevel = 1, maxItemLevel = 3 },
		};

		BrickMatch match = Obj("BrickMatch", null, 0, 0).AddComponent<BrickMatch>();
		GameObject next = Obj("_NextLevel", match.transform, -1, -5);
		Text("txt_level", next.transform, -1, -5);
		// Deactivated after its text child exists, so the child is inactive with it. No Awake or
		// OnEnable runs while the scene is being built.
		next.SetActive(false);
		Text("txt_score", match.transform, -1, 11);
		match.brickPrefab = Prefab("brick", "brick");
		match.brickPrefab.layer = Bricks;
		// Bricks get a 2 x 1 collider on their own layer, so a ray cast with brickLayer (256) hits
		// only active brick clones, never the inactive prefab.
		match.brickPrefab.AddComponent<Collider>().size = new Vector3(2, 1, 1);
		match.scorePrefab = Prefab("score", "Untagged");
		// The prefab is at the origin, so each clone carries these texts at (-1, 0) and (-1, -1)
		// from its own position.
		Text("txt_0", match.scorePrefab.transform, -1, 0);
		Text("txt_1", match.scorePrefab.transform, -1, -1);
		match.scorePrefab.AddComponent<ShowScore>();
		match.sparksPrefab = Prefab("sparks", "Untagged");
		SpriteC sprite = match.sparksPrefab.AddComponent<SpriteC>();
		sprite.numOfTotalFrames = 4;
		sprite.playMode = SpritePlayMode.Loop;
		sprite.aniationPlayTime = 0.2f;
		match.sparksPrefab.AddComponent<AutoDestroy>().lifeTime = 0.8f;
		match.wallPrefab = Prefab("wall", "lastWall");
		match.brickLayer = 1 << Bricks;
		match.wallLayer = 1 << Walls;
		match.hitItems = new List<Transform>();
		match.moveItems = new List<Transform>();
		match.movedBricks = new List<Transform>();
		// There are three levels, each ten bricks wide, the same as the ten wall columns below.
		match.levelInfo = new[] {
			new Quest { wid = 10, hei = 4, lifeTime = 20, itemCnt = 4, bombRate = 0.02f, stoneRate = 0.05f, point = 1500 },
			new Quest { wid = 10, hei = 5, lifeTime = 15, itemCnt = 5, bombRate = 0.02f, stoneRate = 0.08f, point = 3000 },
			new Quest { wid = 10, hei = 6, lifeTime = 10, itemCnt = 5, bombRate = 0.03f, stoneRate = 0.1f, point = 5000 },
		};

		GameObject hero = Obj("Character", null, -10, -11.8f);
		hero.AddComponent<Renderer>();
		InvEquipment equipment = hero.AddComponent<InvEquipment>();
		// IDs 0 and 2 are Sword and Helmet. ID 7 lies past the three items, so FindByID gives null
		// for it.
		hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 2, 7 };
		match.character = hero.transform;
		match.rayObj = Obj("rayObj", null, -10, -12).transform;
		Obj("btnRandomItem", null, 0, 0).AddComponent<EquipRandomItem>().equipment = equipment;
		UIEquipmentSlot slot = Obj("slotWeapon", null, 0, 0).AddComponent<UIEquipmentSlot>();
		slot.equipment = equipment;
		slot.slot = InvBaseItem.Slot.Weapon;

		match.retryMenu = Obj("retryMenu", null, -1, -5);
		match.retryMenu.AddComponent<MainMenuCode>();
		match.completeMenu = Obj("completeMenu", null, -1, -5);
		match.completeMenu.AddComponent<MainMenuCode>();

		// The walls of the columns: "wall_col_N", the column as the name's third field.
		for(int c = 0; c < 10; c++) {
			// Column c sits at x = -10 + 2c and is two units wide, so wall_col_3 covers x -5 to
			// -3. Each wall spans y -14 to 4. The renderer is off, but the collider still stops
			// rays cast with the walls mask.
			GameObject wall = Obj("wall_col_" + c, null, -10 + 2 * c, -5);
			wall.tag = "wall";
			wall.layer = Walls;
			wall.AddComponent<Renderer>().enabled = false;
			wall.AddComponent<Collider>().size = new Vector3(2, 18, 1);
		}

		GUIManager gui = Obj("GUIManager", null, 0, 0).AddComponent<GUIManager>();
		gui.hitLayer = 1 << UI;
		// Button centres in pixels are btn_start (240, 400), btnPauseBack (400, 760) and
		// btnQuitBack (80, 760). btnRetryBack sits at the same spot as btn_start but is inactive
		// while retryMenu is.
		gui.buttons.Add(Button("btn_start", null, -1, -5));
		gui.buttons.Add(Button("btnRetryBack", match.retryMenu.transform, -1, -5));
		gui.buttons.Add(Button("btnPauseBack", null, 7, 13));
		gui.buttons.Add(Button("btnQuitBack", null, -9, 13));
		Obj("_Start", null, -1, -5);
		gui.pauseMenu = Obj("pauseMenu", null, -1, -5);
		gui.pauseMenu.SetActive(false);
		// Deactivated only after btnRetryBack has been placed under it; completeMenu stays active.
		match.retryMenu.SetActive(false);

		// The timer: a 2 s looping clip whose last moment asks AnimMessage to send AddRow.
		match.objTimer = Obj("timer", null, -1, 14);
		AnimationClip clip = new AnimationClip { name = "anim_timer", length = 2f, wrapMode = WrapMode.Loop };
		// The event time equals the clip's length, so the event fires on the frame the clip's time
		// reaches 2 s, about 100 frames in, and again on each loop. The clip is only added here,
		// so it fires only once a script plays "anim_timer".
		clip.AddEvent(new AnimationEvent { time = 2f, functionName = "SendMsg", stringParameter = "AddRow" });
		match.objTimer.AddComponent<Animation>().AddClip(clip, "anim_timer");
		match.objTimer.AddComponent<AnimMessage>().receiver = match.gameObject;
	}

	static void EndGame() {
		MainCamera();
		Obj("MainMenuCode", null, 0, 0).AddComponent<MainMenuCode>();
	}
}
