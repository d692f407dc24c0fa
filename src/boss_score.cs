/*
 * Floating text that rises 3 units per second, fades over one second, then destroys itself.
 */
using UnityEngine;

public class boss_score : MonoBehaviour {

	private float life = 1;

	void Update () {
		GetComponent<TextMesh>().color = new Color(1,1,1,life);
		life -= Time.deltaTime;
		
		transform.position += new Vector3(0,3,0)*Time.deltaTime;
		
		if (life < 0) {
		
			Destroy(this.gameObject);
		}
	}
}
