/*
 * Eases the local position back toward start_pos every frame, so offsets applied elsewhere spring
 * back.
 */
using UnityEngine;

public class button_offseter : MonoBehaviour {
	
	public Vector3 start_pos;
	
	private void Update () {
		transform.localPosition += (start_pos-transform.localPosition)*line_cof(10);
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
