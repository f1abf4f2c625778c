/*
 * Turns a fresh touch or mouse press into button commands. Update raycasts the press against each
 * active, visible button and passes the hit button's name to ButtonAction. ButtonAction starts a
 * match, reloads or leaves the scene, or pauses the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	public List<GUIButton> buttons = new List<GUIButton>();
	public List<GUIButton> keys = new List<GUIButton>();
	
	public List<GUITexture> levelTexs = new List<GUITexture>();
	
	public GUIButton touchedButton = null;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	public static bool paused = false;
	public GameObject pauseMenu;
	
	private bool keyDown = false;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		// Only presses that began this frame count, so holding a touch does not repeat an action.
		if(!isDowned()) return;
				
		for(int i=0; i < buttons.Count; i++){
			if(!buttons[i].gameObject.activeInHierarchy)
				continue;
			if(buttons[i].renderer != null){
				if(!buttons[i].renderer.enabled)
					continue;
				// SetRay uses the first new touch that hits hitLayer, otherwise the last new
				// touch, and uses the mouse only when there are no touches.
				SetRay();
				if(Physics.Raycast (ray, out hit,Mathf.Infinity , hitLayer)){
					if(hit.collider == buttons[i].collider){
						touchedButton = buttons[i];
						ButtonAction(buttons[i].name);
					}
				}
			}
		}
		
	}
	
	public bool isTouched(){
		// True when any current touch, in any phase, hits hitLayer; it leaves that ray and hit in
		// the fields.
		for(int i=0; i < Input.touches.Length; i++){
			ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
			
			if(Physics.Raycast (ray, out hit, Mathf.Infinity , hitLayer)){
				return true;
			}	
		}
		
		return false;
	}
	
	public void SetRay(){
		for(int i=0; i < Input.touches.Length; i++){
			if(Input.touches[i].phase == TouchPhase.Began){
				ray = Camera.main.ScreenPointToRay(Input.touches[i].position);	
				if(Physics.Raycast (ray, out hit, Mathf.Infinity , hitLayer)){
					break;
				}
			}
		}
		if(Input.touches.Length == 0){
			if(Input.GetMouseButtonDown(0)){
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
		}
		
	}
	
	public bool isDowned(){
		for(int i=0; i < Input.touches.Length; i++){
			if(Input.touches[i].phase == TouchPhase.Began){
				return true;
			}	
		}
		
		if(Input.GetMouseButtonDown(0))
			return true;
		
		return false;
	}
	
	public void ButtonAction(string act){
		Debug.Log("touched : "+act);
		switch(act){
		// Hides the start button and the _Start object before handing control to BrickMatch.
		case "btn_start":{
			touchedButton.gameObject.SetActive(false);
			GameObject.Find("_Start").SetActive(false);
			BrickMatch.use.StartMatch();
		}
			break;
		
		case "btnRetryBack":			
			Application.LoadLevel(Application.loadedLevel);
			break;
			
		case "btnPauseBack":
			pauseMenu.SetActive(true);
			// Zeroing timeScale freezes scaled-time play while the pause menu shows, and the
			// static paused flag exposes that state.
			Time.timeScale = 0f;
			paused = true;
		break;
		
		case "btnQuitBack":
			Application.LoadLevel("Menu");
		break;
		
		case "Character":{
			break;
		}
		
		}
	}
	
	public void KeyAction(string act){
	}
	
	public void CompleteStage(int nowScore){
	
	}
	
	public void FailStage(int nowScore){
		
	}
}
