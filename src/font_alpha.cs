/*
 * Pulses the scale by 2.5% around its starting size, with offset shifting the phase.
 */
using UnityEngine;

public class font_alpha : MonoBehaviour {
	
	public float offset;
	private Vector3 size;
	
	void Start () {
		size = transform.localScale;
	}
	
	void Update () {
		float scale = 1+Mathf.Sin(Time.time*5+offset)*0.025f;
		transform.localScale = size*scale;
	}

}
