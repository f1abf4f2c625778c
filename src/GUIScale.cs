/*
 * Scales legacy GUITexture and GUIText elements to the screen size. Start always calls resetScale,
 * and OnGUI calls it whenever the screen differs from baseResolution. resetScale multiplies each
 * element by the ratio and then stores the current screen as baseResolution, so later passes do
 * nothing until the screen changes again.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour {
	#region textures
	public Texture2D[] pTexs;
	#endregion
	#region guiTexts & guiTextures
	public GUITexture[] guiTexs;
	public GUIText[] guiTxts;
	#endregion
	
	#region variables
	public Vector2 baseResolution;
	private Vector2 wh;
	private Vector2 resolutionRatio = Vector2.zero;
	#endregion
	//--------------------------------------------------------------------------------------------------
	#region behavior
	// Use this for initialization
	void Start () {
		resetScale ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI () {
		wh = new Vector2(Screen.width, Screen.height);
		if(wh != baseResolution) {
			resetScale ();
		}
	}
	#endregion
	//--------------------------------------------------------------------------------------------------
	#region public method
	public void resetScale() {
		// Empty arrays are filled with the active scene objects found by FindObjectsOfType; arrays
		// already assigned are kept.
		if(guiTexs.Length==0) {
			guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
		}
			
		if(guiTxts.Length==0) {
			guiTxts = FindObjectsOfType(typeof(GUIText)) as GUIText[];	
		}
		
		// Example: base 480x320 on a 960x640 screen gives ratio (2, 2), so an inset of (-50, -50,
		// 100, 100) becomes (-100, -100, 200, 200). Font size follows the horizontal ratio only,
		// truncated to int, so 15 becomes 30.
		resolutionRatio = new Vector2(Screen.width/baseResolution.x, Screen.height/baseResolution.y);
		foreach(GUITexture tt in guiTexs) {
			tt.pixelInset = new Rect(resolutionRatio.x*tt.pixelInset.x, resolutionRatio.y*tt.pixelInset.y, resolutionRatio.x*tt.pixelInset.width, resolutionRatio.y*tt.pixelInset.height );
		}
		
		foreach(GUIText tt in guiTxts) {
			tt.pixelOffset = new Vector2(resolutionRatio.x*tt.pixelOffset.x, resolutionRatio.y*tt.pixelOffset.y);
			tt.fontSize = (int)(tt.fontSize*resolutionRatio.x);
		}
		Debug.Log(":"+Screen.width+":"+Screen.height);
		baseResolution = new Vector2(Screen.width, Screen.height);
	}
	
	public void resetScaleWith(Vector2 bResolution) {
		if(guiTexs.Length==0) {
			Debug.Log ("textures are not set");
			return;
		}
		
		// Scales only the textures, by bResolution over baseResolution, and leaves baseResolution
		// unchanged, so repeated calls compound the scale.
		resolutionRatio = new Vector2(bResolution.x/baseResolution.x, bResolution.y/baseResolution.y);
		
		Debug.Log ("ratio : "+resolutionRatio);
		foreach(GUITexture tt in guiTexs) {
			if(tt==null) continue;
			tt.pixelInset = new Rect(resolutionRatio.x*tt.pixelInset.x, resolutionRatio.y*tt.pixelInset.y, resolutionRatio.x*tt.pixelInset.width, resolutionRatio.y*tt.pixelInset.height );
		}
	}
	
	public void createGUITextures() {
		GameObject obj;
		GUITexture obj_t;
		foreach(Texture2D tt in pTexs) {
			if(tt==null) continue;
			obj = new GameObject("Gui_"+tt.name);
			// The object sits at the viewport center with zero x/y scale, so the GUITexture is
			// placed only by its pixel inset, which is centered by half the texture size.
			obj.transform.position = new Vector3(.5f, .5f, 0);
			obj.transform.localScale = new Vector3(0,0,1);
			obj_t = obj.AddComponent(typeof(GUITexture)) as GUITexture;
			obj_t.texture = tt;
			obj_t.pixelInset= new Rect(-tt.width/2, -tt.height/2, tt.width, tt.height);
		}
	}
	
	public void fixGuiTextsByTexture() {
		foreach(GUIText tt in guiTxts) {
			// Only texts sharing a GameObject with a GUITexture move, to the center of that
			// texture's inset.
			if(tt.guiTexture == null) continue;
			tt.pixelOffset = new Vector2(tt.guiTexture.pixelInset.x + tt.guiTexture.pixelInset.width/2, tt.guiTexture.pixelInset.y + tt.guiTexture.pixelInset.height/2);
		}
	}
	
	public void scanAll() {
		// Overwrites both arrays, unlike resetScale, which fills only empty ones.
		guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
		guiTxts = FindObjectsOfType(typeof(GUIText)) as GUIText[];
	}
	#endregion
}
