/*
 * Runs a bomb that falls onto the track, is picked up by the riding player and explodes near its
 * target. Update plays the megabomb pulse, moves the bomb, handles pickup by distance and triggers
 * _bang once hit_npc's x comes within 0.25. _bang kills bikes in a radius, strips the boss's big
 * head or flag, schedules _FB snapshots and hides the mesh. Nothing runs after that, because the
 * enabled state of the mesh renderer gates all of Update.
 */
using UnityEngine;

public class bomb : MonoBehaviour {

	public GameObject bang;
	public GameObject bangX2;
	
	private GAME _GM;
	
	internal GameObject hit_npc;
	internal bool megabomb;

	/// <summary>
	/// The z the bomb eases toward while loose; when the target is the boss, pos_z+90 is also used
	/// as a heading in degrees.
	/// </summary>
	internal float pos_z = 4f;
	
	private float start_scale;
	
	/// <summary>
	/// Per-frame y step; it starts rising at 0.075 and drops by deltaTime each frame.
	/// </summary>
	private float vel_y = 0.075f;
	
	private Vector3 ang_vel = default(Vector3);

	private void Start () {
	
		start_scale = transform.localScale.x;
	
		transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
		transform.eulerAngles = new Vector3(270,0,0);
		_GM = GameObject.Find("GAME").GetComponent<GAME>();
		bang.active = false;
		bangX2.active = false;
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
	
	private void Update () {
	
		if (megabomb) {
			// A megabomb pulses its scale by 0.3 around 1.2 times the start size and swings its
			// tint between grey and red.
			transform.localScale = new Vector3(start_scale,start_scale,start_scale)*1.2f+new Vector3(0.3f,0.3f,0.3f)*Mathf.Sin(Time.time*12-120);
			Color col = new Color(0.5f+Mathf.Abs(Mathf.Sin(Time.time*6))*0.25f,0.5f-Mathf.Abs(Mathf.Sin(Time.time*6))*0.25f,0.5f-Mathf.Abs(Mathf.Sin(Time.time*6))*0.25f);
			transform.GetChild(3).GetComponent<Renderer>().material.SetColor("_TintColor",col);
		}
	
		if (transform.Find("mesh").gameObject.GetComponent<Renderer>().enabled) {
		
			bool it_is_PLAYER = false;
			
			// It is the player's bomb when no target is set and the player's motobike holds this
			// object.
			if (!hit_npc) {
				motobike plm = _GM.player.GetComponent<motobike>();
				if (plm.bomb == gameObject) {
					it_is_PLAYER = true;
				}
			}
			
			if (hit_npc || it_is_PLAYER) {
				transform.Find("sparcles").GetComponent<ParticleSystem>().emissionRate = 50;
			} else {
				transform.Find("sparcles").GetComponent<ParticleSystem>().emissionRate = 0;
			}
		
			// The bomb falls and slides only when it is unassigned and not held, or aimed at the
			// player; y stops at 0.25.
			if ((hit_npc == _GM.player && !it_is_PLAYER)  ||  (!hit_npc && !it_is_PLAYER)) {
				
				float _posz = transform.position.z;
				float _posy = transform.position.y;
				
				vel_y -= Time.deltaTime;
				_posy += vel_y;
				if (_posy < 0.25f) {
					_posy = 0.25f;
					ang_vel += ((new Vector3(0,0,0)-ang_vel)*line_cof(4));
				}
				
				// At 60 fps, line_cof(4) is about 0.067, so a bomb 3 units from pos_z moves 0.2 on
				// the first frame.
				_posz += ((pos_z-_posz)*line_cof(4));
				transform.position = new Vector3(transform.position.x, _posy, _posz);
			}
			
			// Aimed at the boss, the bomb also flies at 18 units per second along the heading
			// pos_z+90.
			if (hit_npc == _GM.boss) {
				transform.position += (new Vector3(
						Mathf.Sin((pos_z+90)*Mathf.Deg2Rad),
						0,
						Mathf.Cos((pos_z+90)*Mathf.Deg2Rad)
					))*Time.deltaTime*18;
			}
			
			// Pickup needs a riding player within 0.8 on the x-z plane; the sound plays only when
			// the bomb changes hands, and the bomb is detached from its parent.
			if (!hit_npc) {
				if (new Vector2(_GM.player.transform.position.x-transform.position.x, _GM.player.transform.position.z-transform.position.z).magnitude < 0.8f) {
					motobike pl = _GM.player.GetComponent<motobike>();
					if (pl.rides) {
					
						if (pl.bomb != gameObject) {
							_GM.s_play(_GM.snd.take_bomb);
						}
					
						pl.bomb = gameObject;
						transform.parent = null;
						if (_GM.Spe.megabomb) {
							megabomb = true;
						}
					}
				}
			}
			
			// Explodes when the target's x is within 0.25, whatever the z.
			if (hit_npc) {
				if (Mathf.Abs(hit_npc.transform.position.x-transform.position.x)<0.25f) {
					_bang();
				}
			}
		}
	}
	
	/// <summary>
	/// Kill radius is 1, or 1.5 against the boss, and 1.75 times that for a megabomb, so 2.625 for
	/// a megabomb on the boss, measured in 3D to each bike-tagged object.
	/// </summary>
	public void _bang () {
	
		if (!megabomb) {
			_GM.s_play(_GM.snd.s_bang);
		} else {
			_GM.s_play(_GM.snd.s_bangX2);
		}
	
		GameObject[] bikers = GameObject.FindGameObjectsWithTag("bike");
		foreach (GameObject biker in bikers) {
		
			float RR = 1;
			if (hit_npc == _GM.boss) {
				RR = 1.5f;
			}
			
			if (megabomb) {
				RR *= 1.75f;
			}
			
			if ((transform.position-biker.transform.position).magnitude < RR) {
				motobike _biker = biker.GetComponent<motobike>();
				
				// The boss first loses its big head and only dies on a later blast, throwing off
				// its flag; either case schedules a snapshot 0.1 to 0.5 s later.
				if (biker == _GM.boss) {
				
					_GM._FB.timer = Random.Range(0.1f,0.5f);
				
					if (_biker.big_head) {
						_biker.speed = 13;
						_biker.rider.transform.GetChild(0).gameObject.active = true;
						_biker.big_head = false;
						_GM.s_play_pitch(_GM.snd.s_start_game, 2);
					} else {
						_biker.god = false;
						
						GameObject flag = biker.transform.Find("flag").gameObject;
						flag.transform.parent = _GM.GO_obj.transform;
						flag.GetComponent<Rigidbody>().isKinematic = false;
						flag.GetComponent<Rigidbody>().velocity = new Vector3(3,3,0);
						flag.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f))*5;
						
						_biker.kill(transform.position-biker.transform.position);
					}
				} else if (!_biker.god) {
					_biker.kill(transform.position-biker.transform.position);
					
					if ((!_GM._FB.boss_shot) & (Random.Range(0,4)==0)) {
						_GM._FB.timer = Random.Range(0.05f,0.3f);
					}
				}
			}
		}
		
		// Lays the bomb flat at y 0 with mesh and shadow hidden, leaving the bang effects showing.
		transform.eulerAngles = new Vector3(270,30,0);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		transform.Find("mesh").gameObject.GetComponent<Renderer>().enabled = false;
		transform.Find("shadow").gameObject.GetComponent<Renderer>().enabled = false;
		bang.active = true;
		
		if (megabomb) {
			bangX2.active = true;
		}
		
		transform.Find("sparcles").GetComponent<ParticleSystem>().emissionRate = 0;
	}
}
