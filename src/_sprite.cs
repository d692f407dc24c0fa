/*
 * Turns the object toward the Main Camera every LateUpdate, looking the camera up again if lost.
 */
using UnityEngine;

public class _sprite : MonoBehaviour {

	private GameObject cam;
	
	void Start () {
		cam = GameObject.Find("Main Camera");
	}
	
	void LateUpdate () {

		if (!cam) {
			cam = GameObject.Find("Main Camera");
		}	
	
		transform.LookAt(cam.transform.position);
	}
}
