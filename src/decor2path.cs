/*
 * Pushes decor 0.5 along z, away from zero, on every physics step it stays inside a path trigger,
 * and destroys universal_gates clones on any contact.
 */
using UnityEngine;

public class decor2path : MonoBehaviour {

	private float autodestruct = 1;

	void Update () {
	
		autodestruct -= Time.deltaTime;
		if (autodestruct < 0) {
			dstr();
		}
	}
	
	public void dstr () {
		// Removes only this component, leaving the object in place.
		Destroy(this);
	}
	
	void OnTriggerStay (Collider other) {
		if (other.gameObject.tag == "path") {
			if (transform.position.z > 0) {
				transform.position += new Vector3(0,0,0.5f);
			} else {
				transform.position -= new Vector3(0,0,0.5f);
			}
			
		}
		
		if (gameObject.name == "universal_gates(Clone)") {
			Destroy(gameObject);
		}
	}
}
