/*
 * Rides a bike across a flat plane, switching between headings 0 and 90 degrees on each click and
 * crashing on block-tagged objects. Update either runs the crash countdown held in bang, or
 * steers, sets dirt emission, moves the bike and recycles blocks around it. LateUpdate then
 * offsets m_cam and moves cam onto the bike.
 */
using UnityEngine;

public class biker : MonoBehaviour {

	public GameObject cam;
	public GameObject m_cam;
	
	public GameObject dirt1;
	public GameObject dirt2;
	public GameObject trail1;
	public GameObject trail2;
	
	private float move_angle;
	private float move_to_angle;
	private float speed;
	private float zang;
	
	private float mcam_off;
	
	private float emrate;
	
	/// <summary>
	/// Crash countdown in frames: 90 on a hit and 0 while riding. A click once it is below 60 jumps
	/// it to 1, which resets the bike to the origin.
	/// </summary>
	private int bang;
	
	private float turn_speed = 150.0f;

	private void Start () {}

	private void Update () {
	
		if (bang > 0) {
			
			if ((Input.GetMouseButtonDown(0)) && (bang < 60)) {
				bang = 1;
			}
			
			if (bang == 1) {
				move_angle = move_to_angle;
				GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
				GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
				GetComponent<Rigidbody>().isKinematic = true;
				transform.eulerAngles = new Vector3(0,move_angle,0);
				transform.position = new Vector3(0,0,0);
					
				speed = 0;
				emrate = 0;
				dirt1.GetComponent<ParticleSystem>().emissionRate = 0;
				dirt2.GetComponent<ParticleSystem>().emissionRate = 0;
				zang = 0;
			}
			bang -= 1;
		}
		
		if (bang == 0) {
		
			// Eases speed toward 6; at 60 fps, line_cof(5) is about 0.083, so from 0 the first
			// frame adds 0.5.
			speed += ((6-speed)*line_cof(5));
			
			if (Input.GetMouseButtonDown(0)) {
				move_to_angle += 90;
				if (move_to_angle > 90) {
					move_to_angle = 0;
				}
			}
			
			// move_angle swings at 150 degrees per second toward the end move_to_angle points at
			// and is clamped to 0 to 90, so a full turn takes 0.6 s.
			if (move_to_angle > 45) {
				move_angle += Time.deltaTime*turn_speed;
			} else {
				move_angle -= Time.deltaTime*turn_speed;
			}
			
			if (move_angle > 90) {
				move_angle = 90;
			}
			if (move_angle < 0) {
				move_angle = 0;
			}
			
			// Dirt emission eases toward 250 while more than 3 degrees off target and toward 0
			// otherwise, snapping to 0 below 5.
			if (Mathf.Abs(move_angle-move_to_angle) > 3) {
				emrate += ((250-emrate)*line_cof(12));
			} else {
				emrate += ((0-emrate)*line_cof(12));
			}
			if (emrate < 5) {
				emrate = 0;
			}
			
			dirt1.GetComponent<ParticleSystem>().emissionRate = (int)emrate;
			dirt2.GetComponent<ParticleSystem>().emissionRate = ((int)emrate)*2;
			
			transform.eulerAngles += ((new Vector3(0,move_to_angle,0)-transform.eulerAngles)*line_cof(9));
			
			// Rolls the bike by half of the turn still remaining; for example, 45 degrees off
			// target eases toward a 22.5 degree roll.
			zang += ((((move_angle-move_to_angle)*0.5f)-zang)*line_cof(9));
			transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,zang);
			
			Vector3 vect = new Vector3(Mathf.Sin(move_angle*Mathf.Deg2Rad),0,Mathf.Cos(move_angle*Mathf.Deg2Rad))*Time.deltaTime*speed;
			transform.position += vect;
			
			// Blocks more than 25 units away respawn 10 to 30 units ahead in a -45 to 135 degree
			// arc, with y in -0.5 to 0.5, truncated to 0.1 steps.
			GameObject[] holes = GameObject.FindGameObjectsWithTag("block");
			
			foreach (GameObject hole in holes) {
				
				if ((transform.position-hole.transform.position).magnitude > 25) {
				
					float new_ang = Random.Range(-45f,135f);
					float new_pos = Random.Range(10f,30f);
					hole.transform.position = transform.position + (new Vector3(Mathf.Sin(new_ang*Mathf.Deg2Rad),0,Mathf.Cos(new_ang*Mathf.Deg2Rad)))*new_pos;

					hole.transform.position = new Vector3(hole.transform.position.x, Random.Range(-0.5f, 0.5f), hole.transform.position.z);
					
					float _x = (int)(hole.transform.position.x*10+0);
					float _y = (int)(hole.transform.position.y*10+0);
					float _z = (int)(hole.transform.position.z*10+0);
					hole.transform.position = new Vector3(_x*0.1f,_y*0.1f,_z*0.1f);
				} else {
				
					// A hit is a 0.75 box test on x and z; it hands the bike to physics with 75
					// times this frame's step as its velocity.
					if ((Mathf.Abs(transform.position.x-hole.transform.position.x) < 0.75f) && (Mathf.Abs(transform.position.z-hole.transform.position.z) < 0.75f)) {
						
						dirt1.GetComponent<ParticleSystem>().emissionRate = 0;
						dirt2.GetComponent<ParticleSystem>().emissionRate = 0;
						
						bang = 90;
						GetComponent<Rigidbody>().isKinematic = false;
						GetComponent<Rigidbody>().velocity = vect*75.0f;
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Turns a per-second rate into this frame's easing fraction, clamped to 0.001 to 1; for
	/// example, 9 at 60 fps gives 0.15.
	/// </summary>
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
	
	private void LateUpdate () {
		// Eases the camera's sideways offset to 0.005 per degree away from 45; a heading of 90
		// aims for 0.225.
		mcam_off += (((move_angle-45)*0.005f)-mcam_off)*0.1f; 
		m_cam.transform.localPosition = new Vector3(-mcam_off,5,-1.2f);
		cam.transform.position = transform.position;
	}
}
