/*
 * Copies the Main Camera's rotation every LateUpdate, so the object stays parallel to the view.
 */
using UnityEngine;

public class _sprite2 : MonoBehaviour {

	private GameObject cam;
	
	void Start () {
		cam = GameObject.Find("Main Camera");
	}
	
	void LateUpdate () {

		if (!cam) {
			cam = GameObject.Find("Main Camera");
		}	
	
		transform.eulerAngles = cam.transform.eulerAngles;
	}
}
