// Camera follow, on the main camera of every level: keeps the camera behind and above the player.
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public float distance = 8f;
	public float height = 4f;
	
	private bool following = true;
	private Transform player;
	
	// After the player has moved, so the camera is where the player ends the frame.
	void LateUpdate () {
		if(following){
			if(!player){
				GameObject found = GameObject.FindWithTag("Player");
				if(!found){
					return;
				}
				player = found.transform;
			}
			transform.position = player.position - player.forward * distance + Vector3.up * height;
			transform.rotation = Quaternion.LookRotation(player.position - transform.position);
		}
	}
	
	public void DisableFollow(){
		following = false;
	}
	
	public void EnableFollow(){
		following = true;
	}
}
