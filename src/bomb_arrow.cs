/*
 * Points a bobbing arrow at the last parented bomb found without hit_npc.
 */
using UnityEngine;


public class bomb_arrow : MonoBehaviour {
		
	private float size;
	private float size_go;
	
	private GameObject oldbomb;
	private GameObject bbomb;

	
	void LateUpdate () {
	
		size = 0;
		bbomb = null;
		
		GameObject[] bombs = GameObject.FindGameObjectsWithTag("bomb");
		if (bombs.Length > 0) {
			
			foreach (GameObject bomb in bombs) {
		
				bomb _bomb = bomb.GetComponent<bomb>();
				if ((!_bomb.hit_npc) && (bomb.transform.parent)) {
					bbomb = bomb;
				}
			}
		}
		
		if (bbomb) {
			size = 2.5f;
			transform.position = bbomb.transform.position;
		}
		
		// Restarting from -2 when the bomb changes or none exists means the eased size must cross
		// 0 before the arrow shows.
		if (size == 0 || oldbomb != bbomb) {
			size_go = -2;
		}
		
		oldbomb = bbomb;
		
		size_go+=((size-size_go)*line_cof(9));
		
		float _scale = size_go; if (_scale < 0) {_scale = 0;}
		transform.eulerAngles = new Vector3(270, Mathf.Sin(Time.time*3.5f+0.5f)*20+45, 0);
		transform.localScale = new Vector3(_scale,_scale,_scale) * (1 + (Mathf.Abs(Mathf.Sin(Time.time*3.5f)*0.45f)));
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
