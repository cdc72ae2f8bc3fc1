// The player's character, on the Paula and Justin prefabs: turns with a mouse drag and walks to the point double clicked.
using UnityEngine;

public class Character : MonoBehaviour {
	// Degrees turned per unit of "Mouse X".
	public float lookSpeed = 3f;
	// Units a second, so a casualty 50 units away is a five second walk.
	public float walkSpeed = 10f;
	// The most seconds between the two clicks of a double click.
	public float doubleClickTime = 0.3f;
	
	private bool lookActive = false;
	private bool moveActive = false;
	private bool inTutorial = false;
	private bool looking = false;
	private bool walking = false;
	private float lastClickTime = -100f;
	private Vector3 walkTarget;
	
	public void DeactivateCharacter(){
		lookActive = false;
		moveActive = false;
		looking = false;
		walking = false;
	}
	
	public void ActivateLook(){
		lookActive = true;
	}
	
	public void ActivateCharacter(){
		lookActive = true;
		moveActive = true;
	}
	
	// From now on the tutorial hears of each look and each move.
	public void ActivateTutorial(){
		inTutorial = true;
	}
	
	public void ResetCharacterRotation(Vector3 rotation){
		transform.eulerAngles = rotation;
	}
	
	public void ResetCharacterPosition(Vector3 position){
		walking = false;
		transform.position = position;
	}
	
	void Update () {
		if(lookActive){
			// The frame the button goes down only starts the drag, so a click never turns.
			if(Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)){
				float turn = Input.GetAxis("Mouse X") * lookSpeed;
				if(turn != 0f){
					transform.eulerAngles = transform.eulerAngles + new Vector3(0f, turn, 0f);
					looking = true;
				}
			} else if(looking && !Input.GetMouseButton(0)){
				looking = false;
				Report("LookComplete");
			}
		}
		
		if(moveActive && Input.GetMouseButtonDown(0)){
			if(Time.time - lastClickTime <= doubleClickTime){
				lastClickTime = -100f;
				WalkToMouse();
			} else {
				lastClickTime = Time.time;
			}
		}
		
		if(walking){
			transform.position = Vector3.MoveTowards(transform.position, walkTarget, walkSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.position, walkTarget) < 0.01f){
				walking = false;
				Report("MoveComplete");
			}
		}
	}
	
	// Walks, at the character's own height, to the point under the mouse, facing the way it goes.
	private void WalkToMouse(){
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			walkTarget = new Vector3(hit.point.x, transform.position.y, hit.point.z);
			if(Vector3.Distance(transform.position, walkTarget) > 0.1f){
				transform.rotation = Quaternion.LookRotation(walkTarget - transform.position);
			}
			walking = true;
		}
	}
	
	private void Report(string message){
		if(inTutorial){
			GameObject.Find("PlayManager").SendMessage(message);
		}
	}
}
