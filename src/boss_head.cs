/*
 * Shakes the head each frame, keeping x between -10.5 and -3.5 degrees and y within 10.5.
 */
using UnityEngine;

public class boss_head : MonoBehaviour {

	private void Update () {	
		transform.localEulerAngles = new Vector3(Mathf.Sin(Time.time*15)*0.5f-1,Mathf.Cos(Time.time*20)*1.5f,0)*7;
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
	}}
