/*
 * Turns taps and left clicks into named actions by raycasting from the main camera. Update runs
 * only on a frame where a touch begins or the mouse goes down. For each active entry it builds the
 * ray, and if the first collider hit on hitLayer belongs to that entry, it passes the GameObject
 * name to ButtonAction, or to KeyAction for the keys list.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuManager : MonoBehaviour {
	public List<GUIButton> buttons = new List<GUIButton>();
	public GUIButton touchedButton;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	public List<GUIButton> keys = new List<GUIButton>();
	public List<GUITexture> levelTexs = new List<GUITexture>();
	private bool keyDown;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDowned ()) 
			return;
		// Inactive objects and buttons with a disabled renderer are skipped. A button with no
		// renderer is still tested, by its collider alone.
		for(int i=0;i<buttons.Count;++i) {
			if(!buttons[i].gameObject.activeInHierarchy)
				continue;
			if(buttons[i].renderer!=null) {
				if(!buttons[i].renderer.enabled) {
					continue;	
				}
				SetRay();
				// The raycast reports only the nearest collider on hitLayer, so a button covered
				// by another collider on that layer does not fire.
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)) {
					if(hit.collider == buttons[i].collider) {
						touchedButton = buttons[i];
						ButtonAction(buttons[i].name);				
					}
				}			
			}
			else {
				SetRay();
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)) {
					if(hit.collider == buttons[i].collider) {
						touchedButton = buttons[i];
						ButtonAction(buttons[i].name);				
					}
				}						
			}
		}
		
		for(int i=0;i<keys.Count;++i) {
			if(!keys[i].gameObject.activeInHierarchy)
				continue;
			
			if(keys[i].renderer!=null) {
				if(!keys[i].renderer.enabled) {
					continue;	
				}
				SetRay();
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)) {
					if(hit.collider == keys[i].collider) {
						touchedButton = keys[i];
						KeyAction(keys[i].name);				
					}
				}					
			} else {
				SetRay();
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)) {
					if(hit.collider == keys[i].collider) {
						touchedButton = keys[i];
						KeyAction(keys[i].name);				
					}
				}						
			}
		}
	}
	
	public bool isTouched() {
		for(int i=0;i<Input.touches.Length;++i) {
			ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Uses the first touch that began this frame and hits hitLayer. If no began touch hits, the
	/// last began touch's ray is kept. The mouse is used only when there are no touches, and with
	/// neither, ray keeps its previous value.
	/// </summary>
	public void SetRay() {
		for(int i=0;i<Input.touches.Length;++i) {
			if(Input.touches[i].phase != TouchPhase.Began) continue;
			ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)){
				break;
			}
		}
		
		if(Input.touches.Length == 0 && Input.GetMouseButtonDown(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
	}
	
	public bool isDowned() {
		for(int i=0;i<Input.touches.Length;++i) {
			if(Input.touches[i].phase == TouchPhase.Began) {
				return true;
			}
		}
		
		if(Input.GetMouseButtonDown(0)) {
			return true;
		}
		return false;
	}
	
	public void ButtonAction(string act) {
		Debug.Log("touched : "+act);
		// Actions are chosen by GameObject name, so renaming a button in the scene stops its
		// action; btn_grab and unknown names do nothing.
		switch(act) 
		{
		case "btnStartBack":
			Application.LoadLevel("brick");
			break;

		case "btnMoreBack":
			Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
			Analytics.gua.addEventCategory("More Games");
			Analytics.gua.addScreenName("Clicked");
			Analytics.gua.addSessionControl(false);
			Analytics.gua.sendHit();
			Application.OpenURL("http://www.games-portal.example");
			break;

		case "btnAppsBack":
			Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
			Analytics.gua.addEventCategory("More Apps");
			Analytics.gua.addScreenName("Clicked");
			Analytics.gua.addSessionControl(false);
			Analytics.gua.sendHit();
			Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleDeveloper");
			break;

		case "btn_grab":
			break;

		default:
		break;
		}
	}
	
	public void KeyAction(string act) {
		
	}
	
	public void CompleteStage(int nowScore) {
	
	}
	
	public void FailStage(int nowScore) {
	}
}
