/*
 * Spins a loading indicator in nine discrete 40-degree steps rather than a smooth rotation,
 * nudging the position slightly at each step.
 */
using UnityEngine;

//Rotation : 0, 40, 80, 120, 160, 200, 240, 280, 320

public class LoadingSpinner : MonoBehaviour {
	private float rotateTimer;
	private float rotatePosition;
	Vector3 pos;

	void Start () {
	// Every step's offset is added to this starting position, not to the current one, so the
	// nudges never accumulate.
	pos = transform.position;
	}

	void Update () {
	rotateTimer = rotateTimer + Time.deltaTime;
	
	// Advances one step every 0.075 s. Resetting the timer to zero drops any overshoot, so a full
	// turn of nine steps takes at least 0.675 s.
	if(rotateTimer >= 0.075f){
		rotateTimer = 0;
		rotatePosition = rotatePosition +1;
		}
		
	// Wraps after step 8, so only steps 0 to 8 are drawn; each branch below sets one fixed angle
	// and offset.
	if(rotatePosition == 9){
		rotatePosition = 0;
		}
		
		
	if(rotatePosition == 0){
		transform.rotation = Quaternion.Euler(0,0,0);
		transform.position = new Vector3 (pos.x+0.012f, pos.y, pos.z);
		}
		
	if(rotatePosition == 1){
		transform.rotation = Quaternion.Euler(0,0,40);
		transform.position = new Vector3 (pos.x+0.011f, pos.y, pos.z);
		}
		
	if(rotatePosition == 2){
		transform.rotation = Quaternion.Euler(0,0,80);
		transform.position = new Vector3 (pos.x+0.012f, pos.y, pos.z);
		}
		
	if(rotatePosition == 3){
		transform.rotation = Quaternion.Euler(0,0,120);
		transform.position = new Vector3 (pos.x+0.010f, pos.y, pos.z);
		}
		
	if(rotatePosition == 4){
		transform.rotation = Quaternion.Euler(0,0,160);
		transform.position = new Vector3 (pos.x+0.008f, pos.y, pos.z);
		}
		
	if(rotatePosition == 5){
		transform.rotation = Quaternion.Euler(0,0,200);
		transform.position = new Vector3 (pos.x+0.004f, pos.y, pos.z);
		}
		
	if(rotatePosition == 6){
		transform.rotation = Quaternion.Euler(0,0,240);
		transform.position = new Vector3 (pos.x+0.005f, pos.y-0.005f, pos.z);
		}
		
	if(rotatePosition == 7){
		transform.rotation = Quaternion.Euler(0,0,280);
		transform.position = new Vector3 (pos.x+0.008f, pos.y-0.005f, pos.z);
		}
		
	if(rotatePosition == 8){
		transform.rotation = Quaternion.Euler(0,0,320);
		transform.position = new Vector3 (pos.x+0.011f, pos.y-0.005f, pos.z);
		}
	}
}
