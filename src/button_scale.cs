/*
 * Eases the local scale back toward start_scale every frame, so scale kicks applied elsewhere
 * settle.
 */
using UnityEngine;

public class button_scale : MonoBehaviour {
	
	public Vector3 start_scale;
	
	void Update () {
		transform.localScale += (start_scale-transform.localScale)*line_cof(10);
	}
	
	public float line_cof (float A) {
		A *= Time.deltaTime;
		if (A > 1) {
			A = 1;
		}
		if (A < 0.001f) {
			A = 0.001f;
		}
		return A;
	}
}
