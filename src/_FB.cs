/*
 * Takes one-off snapshot frames of the action and shares them. bomb.cs sets timer, and LateUpdate
 * counts it down and calls take_shot. take_shot places this rig near the player or between the
 * player and the boss, renders child 0's camera once and sets some_shot. Once _GM._moto.rides
 * turns false, add_score shows the score label and renders a second frame with the rig 1000 units
 * lower. my_share reads RT into a PNG file and, outside the editor, hands it to an Android share
 * intent.
 */
using UnityEngine;

public class _FB : MonoBehaviour {

	/// <summary>
	/// my_share reads its pixels, and its width and height set the PNG size.
	/// </summary>
	public RenderTexture RT;
	/// <summary>
	/// Set when a boss-framed shot is taken; bomb.cs schedules shots for ordinary kills only while
	/// this is false.
	/// </summary>
	internal bool boss_shot;
	
	/// <summary>
	/// some_shot marks that a frame was rendered; added_score limits add_score to one call per
	/// shot, and take_shot clears it again.
	/// </summary>
	internal bool some_shot;
	internal bool added_score;
	/// <summary>
	/// Seconds until the next take_shot; zero or less means no shot is pending.
	/// </summary>
	internal float timer;

	internal Texture2D screenShot;
	
	private GAME _GM;
	
	/// <summary>
	/// Starts with the capture camera off and both child 1 and the score label inactive, so the rig
	/// draws nothing until take_shot switches them on.
	/// </summary>
	private void Start () {
		_GM = GameObject.Find("GAME").GetComponent<GAME>();
		
		transform.GetChild(0).GetComponent<Camera>().enabled = false;
		transform.GetChild(0).transform.GetChild(0).gameObject.active = false;
		transform.GetChild(0).GetComponent<Camera>().enabled = false;
		transform.GetChild(1).gameObject.active = false;
	}

	private void LateUpdate () {

		// Adds the score once per shot, on the first frame _GM._moto.rides is false, passing
		// _GM.stat_cur_score as read on that frame.
		if (some_shot && !added_score && !_GM._moto.rides) {
			add_score(_GM.stat_cur_score);		
		}
		
		// Fires exactly one shot on the frame the countdown crosses zero: for example, 0.3 at 60
		// fps fires after about 18 frames, and the timer then stays at or below zero.
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				take_shot();
			}
		}
	}
	
	/// <summary>
	/// Renders one frame with the score label shown and child 0's second child hidden, then swaps
	/// them back so the label stays out of later renders.
	/// </summary>
	public void add_score (int score) {

		print ("SCORE!");
		added_score = true;
		transform.GetChild(0).transform.GetChild(0).gameObject.active = true;
		transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "☆"+score.ToString();
		transform.GetChild(0).transform.GetChild(1).gameObject.active = false;
		
		// Each call moves the rig a further 1000 units down; the next placement in take_shot sets
		// an absolute position again.
		transform.position -= new Vector3(0,1000,0);
		transform.GetChild(0).GetComponent<Camera>().Render();
		
		transform.GetChild(0).transform.GetChild(1).gameObject.active = true;
		transform.GetChild(0).transform.GetChild(0).gameObject.active = false;
	}
	
	/// <summary>
	/// ReadPixels copies from RenderTexture.active, so RT is made active first. The PNG is written
	/// to the same file name on every call, and the texture is destroyed once it has been encoded.
	/// </summary>
	public void my_share () {
		_GM.isProcessing = true;
			RenderTexture.active = RT;
			screenShot = new Texture2D(RT.width, RT.height);
			screenShot.ReadPixels(new Rect(0, 0, RT.width, RT.height), 0, 0);
			screenShot.Apply();
			
			byte[] bytes = screenShot.EncodeToPNG();
			Destroy(screenShot);
			string filename = "screen_X.png";
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/"+ filename, bytes);
			string imagePath = Application.persistentDataPath+"/"+filename;

			// In the editor the intent is skipped, but the PNG file is still written.
			if (!Application.isEditor)
			{
				//Create intent for action send
				AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
				AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
				intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
					
				//create image URI to add it to the intent
				AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+imagePath);
					
				//put image extra
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			
				intentObject.Call<AndroidJavaObject>("setType", "image/png");
			
				//get current activity
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
				//start activity
				currentActivity.Call("startActivity", intentObject);
			}
			
			_GM.isProcessing = false;
	}

	
	/// <summary>
	/// Takes a player-only shot when there is no boss or the boss is more than 8 units ahead on x.
	/// It takes a player-and-boss shot when the gap is under 8. The two cases never both apply, and
	/// a gap of exactly 8 takes no shot.
	/// </summary>
	public void take_shot () {
		
		print ("SHOT!");
		transform.GetChild(0).GetComponent<Camera>().enabled = true;
		transform.GetChild(1).gameObject.active = true;

		bool taken_shot = false;
		
		if ((!_GM.boss && _GM.player) || (_GM.boss && _GM.player && _GM.boss.transform.position.x - _GM.player.transform.position.x > 8)) {

			// Random yaw offset of 15 to 45 degrees with a random sign; in variant 0 it is doubled
			// and shifted, so 30 gives a yaw of -30 and -30 gives -150.
			float rand_angle = Random.Range(15f,45f);
			if (Random.Range(0,2) == 0) {
				rand_angle *= -1;
			}

			int variant = 0;
			taken_shot = true;

			if (variant == 0) {
			
				transform.position = _GM.player.transform.position + new Vector3(0,0,0);
				transform.eulerAngles = new Vector3(Random.Range(-6f,-2f),rand_angle*2-90,0);
				transform.GetChild(0).transform.localPosition = new Vector3(0,2.5f,-10);
				
				// The raycast checks only layer 13, from the camera toward the player, over
				// exactly the camera-to-player distance.
				int Lmask = 1 << 13;
				
				// When something blocks the view, the shot switches to the higher, farther
				// framing; if _GM._moto.rides is false at that moment, the shot is dropped.
				if (Physics.Raycast(transform.GetChild(0).transform.position, (_GM.player.transform.position-transform.GetChild(0).transform.position).normalized, (transform.GetChild(0).transform.position-_GM.player.transform.position).magnitude, Lmask)) {
					
					variant = 1;
					if (!_GM._moto.rides) {
						taken_shot = false;
					}
				}
			}
			
			if (variant == 1) {
				transform.eulerAngles = new Vector3(Random.Range(10f,30f),rand_angle-90,0);
				transform.GetChild(0).transform.localPosition = new Vector3(0,2.5f,-15);
				// Variant 1 places the pivot 2 units toward -x of the player, with the camera 15
				// back and pitched 10 to 30 degrees.
				transform.position = _GM.player.transform.position - new Vector3(2,0,0);
			}
			
			if (taken_shot) {
				_GM.FB_shot.active = true;
			}
		}
		
		// The pivot sits at the midpoint between player and boss, and the camera is pulled back by
		// half their distance plus 6 (or plus 5 from the front); for example, 8 units apart gives
		// 10 back.
		if (_GM.boss && _GM.player) {
			
			if (_GM.boss.transform.position.x - _GM.player.transform.position.x < 8) {

				boss_shot = true;			
				_GM.FB_shot.active = true;
				
				taken_shot = true;
				
				bool front_shot = false;
				
				// A front shot happens only while _GM._moto.rides is true, with a 50% chance; it
				// turns the yaw by a further 180 degrees.
				if ((_GM._moto.rides) && (Random.Range(0,2)==0)) {
					front_shot = true;
				}
			
				if (!front_shot) {
					transform.position = (_GM.player.transform.position+_GM.boss.transform.position)*0.5f;
					
					// Yaw in degrees from boss to player.
					float Am = Mathf.Atan2(_GM.player.transform.position.x-_GM.boss.transform.position.x, _GM.player.transform.position.z-_GM.boss.transform.position.z)*Mathf.Rad2Deg;
					
					float rnd_angle = Random.Range(5f,20f);
					if (Random.Range(0,2) == 0) {
						rnd_angle *= -1;
					}
					transform.eulerAngles = new Vector3(Random.Range(-2f,4f),Am+rnd_angle,0);
					transform.GetChild(0).transform.localPosition = new Vector3(0,2.5f,-((_GM.player.transform.position-_GM.boss.transform.position).magnitude*0.5f + 6));
				} else {
				
					transform.position = (_GM.player.transform.position+_GM.boss.transform.position)*0.5f;
					
					float Am = Mathf.Atan2(_GM.player.transform.position.x-_GM.boss.transform.position.x, _GM.player.transform.position.z-_GM.boss.transform.position.z)*Mathf.Rad2Deg;
					
					float rnd_angle = Random.Range(5f,20f);
					if (Random.Range(0,2) == 0) {
						rnd_angle *= -1;
					}
					transform.eulerAngles = new Vector3(Random.Range(-6f,-2f),Am+rnd_angle+180,0);
					transform.GetChild(0).transform.localPosition = new Vector3(0,2.5f,-((_GM.player.transform.position-_GM.boss.transform.position).magnitude*0.5f + 5));
				}
			}
		}
		
		// For any shot taken, child 1 is reset to world-aligned rotation with y and z at 0,
		// keeping its x.
		if (taken_shot) {
			added_score = false;
			some_shot = true;
			transform.GetChild(1).transform.eulerAngles = new Vector3(0,0,0);
			transform.GetChild(1).transform.position = new Vector3(transform.GetChild(1).transform.position.x, 0, 0);
			
			// Uses _old_zone while _cur_zone_part is 0 and _cur_zone otherwise, as an index into
			// _GM.zone_color.
			int cur_z = _GM._cur_zone;
			if (_GM._cur_zone_part == 0) {
				cur_z = _GM._old_zone;
			}
			transform.GetChild(1).transform.GetChild(1).GetComponent<Renderer>().material.SetColor("_Color2",_GM.zone_color[cur_z]);
			
			// Camera.Render draws this single frame; the camera is disabled again below, so it
			// never renders on its own each frame.
			transform.GetChild(0).GetComponent<Camera>().Render();
			
			
		}
		
		// Always ends with the camera and child 1 off, whether or not a shot was taken.
		transform.GetChild(0).GetComponent<Camera>().enabled = false;
		transform.GetChild(1).gameObject.active = false;
	}
}
