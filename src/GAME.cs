/*
 * Runs an endless bike game from one component. The player rides along x over ground planes, and
 * each plane is moved 40 units ahead once passed. Each move extends a 40-slot ring of path markers
 * and then spawns decor, oil, hearts, skeletons and bosses for that plane over the next frames.
 * Update clears a per-frame busy flag and runs the quit prompt, pause, restart wipe, lava, menus,
 * player input, plane moves, staged spawning, skeletons, hearts, boss and music in that order, and
 * whichever handler sets busy first claims the tap; LateUpdate then moves the camera and refreshes
 * the score. Settings, best score, checkpoint, unlocks and upgrades persist in PlayerPrefs. Unity
 * Ads gates checkpoints, revives, upgrades and hero unlocks, and Google Play Games handles sign-in
 * and the leaderboard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;


using UnityEngine.Advertisements;


/// <summary>
/// One component holds all game, menu and shop state. Unity drives it through Awake, Start, Update
/// and LateUpdate, and ad and Play Games callbacks write to the same fields when they fire.
/// </summary>
public class GAME : MonoBehaviour
{
	



	/// <summary>
	/// Quit prompt shown while isExiting is set. Its child 0 carries the collider that confirms
	/// quitting, and a tap anywhere else closes it.
	/// </summary>
	public GameObject Queting;
	/// <summary>
	/// Toggled by the Home, Escape or Menu key in control_android. While it is true, Update runs
	/// only control_android, so gameplay, pause and menus all wait with the time scale at 0.
	/// </summary>
	bool isExiting;


	/// <summary>
	/// When true, taps on FB_share are ignored; this class only reads it.
	/// </summary>
	public bool isProcessing;
	/// <summary>
	/// Revive-by-ad state for the current run: 0 means the offer may still appear, 1 means the
	/// player accepted and the ad is still owed, and -1 means declined or already shown. Both
	/// restart methods set it back to 0, and life4late_ad_able requires 0.
	/// </summary>
	internal int life4late_ad;


	/// <summary>
	/// _FB.timer is set on right-click and on some combos, and its shot flags are cleared by both
	/// restart methods.
	/// </summary>
	public _FB _FB;

	public GameObject FB_shot;
	public GameObject FB_share;

	/// <summary>
	/// True while FB_shot is shown enlarged on the game-over screen with FB_share beside it. A tap
	/// on FB_shot sets it, and the next tap elsewhere clears it.
	/// </summary>
	internal bool FB_watch_shot;


	/// <summary>
	/// Panel offering one revive for watching an ad; control_menu shows it only while
	/// life4late_ad_able holds.
	/// </summary>
	public GameObject life4late_GO;	




	/// <summary>
	/// Upgrades bought in the shop, kept in PlayerPrefs as Spe_lifes and Spe_megabomb. lifes caps
	/// how many hearts the player can carry; Start lifts a stored 0 to 1, and the shop offers
	/// raises until it reaches 3.
	/// </summary>
	[System.Serializable]
	public class Specials
	{
		public bool megabomb;
		public int lifes = 1;
	}
	public Specials Spe;



	/// <summary>
	/// Particle system handed to the bike on every revive. While the bike holds it, control_player
	/// keeps the bike in god mode.
	/// </summary>
	public GameObject hearts_trail;

	/// <summary>
	/// Zone count the current run began at: 0 after game_restart, or checkpoint_zone after a
	/// checkpoint restart. A checkpoint is only offered once the run has passed it.
	/// </summary>
	int started_zone;
	/// <summary>
	/// True after game_restart and false after game_restart_checkpoint. When true, the game-over
	/// text counts every boss of the run rather than only those beaten since the checkpoint.
	/// </summary>
	bool start_from_start_mode;

	/// <summary>
	/// Gates every Google Play Games call; Awake clears it on the Windows editor and player.
	/// </summary>
	bool GC_on = true;
	bool AD_on = true;


	

	/// <summary>
	/// Set and saved once the rate button is used, after which the rating prompt never plays.
	/// show_game_rate counts game-over screens down; the prompt plays once it is below 1 and then
	/// resets it to 4.
	/// </summary>
	public bool game_rated2;
	int show_game_rate = 4;

	/// <summary>
	/// Saved zone count to resume from, with 0 meaning none. checkpoint_type is the zone index,
	/// into zone_color and zone, to resume in; 3 matches the zone game_restart starts in.
	/// </summary>
	public int checkpoint_zone;
	int checkpoint_type = 3;

   



    /// <summary>
    /// leaderboardName is only used to load scores after sign-in, while leaderboardID is used when
    /// reporting a new best.
    /// </summary>
    public string leaderboardName = "leaderboard01";
    public string leaderboardID = "leaderboard01";


	internal float ads_timer = -1;

	/// <summary>
	/// Clip set for sound effects. GOsound is the prefab each s_play call instantiates, so it must
	/// carry an AudioSource.
	/// </summary>
	[System.Serializable]
	public class Sounds
	{
		public GameObject GOsound;

		public AudioClip s_menubtn;
		public AudioClip s_start_game;
		public AudioClip s_turn_angle;
		public AudioClip s_take_heart;
		public AudioClip s_crash;
		public AudioClip s_use_heart;
		public AudioClip s_new_score;
		public AudioClip s_bang;
		public AudioClip s_bangX2;
		public AudioClip s_meteorit;
		public AudioClip s_ice_up;
		public AudioClip hit_skelet;
		public AudioClip combo;
		public AudioClip take_bomb;
		public AudioClip drop_bomb;
		public AudioClip oil;
	}
	/// <summary>
	/// Effects volume multiplier. control_music rewrites it every frame to 1 or 0 from sound_on, so
	/// the inspector value only lasts until the first Update.
	/// </summary>
	[Range(0,1)]
	public float volume = 1;
	/// <summary>
	/// Starts past the end of the playlist so control_music's first increment wraps to track 0. For
	/// example, with 3 tracks, 101 is greater than 2, so play starts at 0.
	/// </summary>
	int cur_music = 100;
	public AudioClip[] music;
	public bool sound_on = true;
	public bool music_on = true;
	/// <summary>
	/// Set by the pause button. control_pause turns it into Time.timeScale 0 and shows _pause.
	/// </summary>
	internal bool pause;

	/// <summary>
	/// Unity Ads game id, passed to Advertisement.Initialize in Awake, in load_shop and on the
	/// start tap.
	/// </summary>
	public string _gameID;
	internal bool need_ads;


	/// <summary>
	/// Pause panel; its child 0 is a TextMesh filled with the current and best score when pausing.
	/// </summary>
	public GameObject _pause;

	/// <summary>
	/// Floating-text prefab reused for every score bonus, both the boss reward and the +5 combo
	/// reward.
	/// </summary>
	public GameObject boss_score;
	public Sounds snd;

	/// <summary>
	/// Seconds the bike has carried a bomb. From 1 second the bomb can be thrown and the aiming
	/// arrow shows; at 4 seconds it goes off on the bike and kills it.
	/// </summary>
	float player_take_bomb;

	bool isLoggingIn;
	private bool loggedIn;


	public GameObject start_guide;

	/// <summary>
	/// Flash played after a full restart. rfst is its remaining time; game_restart sets it to 0.25,
	/// and the flash's tint fades with it.
	/// </summary>
	public GameObject restart_from_start;
	float rfst;

	/// <summary>
	/// Zones left before a boss zone. At 0 or below, the current zone is a boss zone and stays one
	/// until the boss is passed, which resets the count to boss_dist.
	/// </summary>
	int to_boss = 2;
	public int boss_dist = 3;

	/// <summary>
	/// The live boss bike, or null when there is none. boss_b_count is the number of bombs left in
	/// its current volley, and boss_b_timer is the seconds until its next drop.
	/// </summary>
	internal GameObject boss;
	public GameObject boss_source;
	int boss_b_count = 3;
	float boss_b_timer;
	/// <summary>
	/// Smoothed yaw of the boss flag, eased each frame toward the boss's turning error plus a
	/// wobble.
	/// </summary>
	float boss_flag;
	public GameObject bomb_source;
	public GameObject bomb_arrow;

	/// <summary>
	/// Zones since the last heart; update_heart places one once this reaches heart_dist.
	/// </summary>
	int to_heart = 1;
	public int heart_dist = 2;

	
	/// <summary>
	/// Shop state. cur_player is the hero in play, saved as shop.cur_player, and cur_shop_player is
	/// the hero being previewed. player, player_name, player_descr, player_on and buttons are
	/// indexed by hero, and player_on holds the unlock flags saved as shop.player_on plus the
	/// index. cur_spe is the selected upgrade button or -1, and shop_offset is the scroll target,
	/// clamped between shop_offset_min and shop_offset_max.
	/// </summary>
	[System.Serializable]
	public class Shop_elements
	{
		public int cur_player;
		internal int cur_shop_player;

		public GameObject[] player;
		public string[] player_name;
		public string[] player_descr;
		public bool[] player_on;

		public GameObject player_place;
		public GameObject button_place;


		internal GameObject player_model;
		public GameObject button;
		public GameObject[] buttons;
		public GameObject[] spec_buttons;

		internal float twist;
		public GameObject no_ad;


		public GameObject get_new_hero;
		public GameObject get_new_upgrade;

		internal bool start_twist;
		internal bool start_offset;
		internal float shop_offset;
		internal int cur_spe = -1;
		public float shop_offset_max;
		public float shop_offset_min;
		public GameObject special;
	}

	public Shop_elements shop;



	/// <summary>
	/// Menu and pause buttons, tested by ray hits. In the main menu btn_noadv and btn_story act as
	/// music off and on, btn_awards opens the shop and btn_help opens help; the btn_P_ buttons are
	/// the pause-menu copies of the sound and music toggles.
	/// </summary>
	[System.Serializable]
	public class Menu_btns
	{
		public GameObject btn_rateme;
		public GameObject btn_checkpoint;

		public GameObject btn_help;
		public GameObject btn_noadv;
		public GameObject btn_sound;
		public GameObject btn_nosound;
		public GameObject btn_rating;
		public GameObject btn_awards;
		public GameObject btn_story;
		public GameObject btn_reset_score;
		public GameObject btn_play_checkpoint;

		public GameObject btn_P_sound;
		public GameObject btn_P_nosound;
		public GameObject btn_P_music;
		public GameObject btn_P_nomusic;
		public GameObject btn_P_menu;
	}

	public Menu_btns btns;

	/// <summary>
	/// Per-run statistics shown on the game-over screen. stat_cur_boss also scales bomb volleys,
	/// decor, oil and rewards, and stat_max_score is the best score, saved as max_score.
	/// </summary>
	int stat_cur_skeletons;
	int stat_cur_combo;
	internal int stat_cur_zones;
	int stat_cur_lives;
	internal int stat_cur_boss;
	int stat_max_score;

	public GameObject stat_go_stat;
	public GameObject stat_go_max_score;
	public GameObject stat_go_max_score2;
	public GameObject stat_go_score;
	public GameObject stat_go_new_score;
	public GameObject stat_go_old_score;
	
	/// <summary>
	/// Zone label, moved to the first plane of each zone.
	/// </summary>
	public GameObject gr_number;

	/// <summary>
	/// Camera particle burst for a revive: its rate is set to 750 and control_heart lowers it by
	/// 150 each frame.
	/// </summary>
	public GameObject cam_hearts;


	/// <summary>
	/// Wipe used to restart. control_player drops it to local y -20; control_fon then climbs it,
	/// restarts from the checkpoint as it crosses the middle, and hides it once it reaches y 20.
	/// </summary>
	public GameObject fon;
	float fon_timer;

	
	/// <summary>
	/// sc_kill_timet is the combo window, reopened to 0.5 s by each kill, and kill_combo counts the
	/// kills within it.
	/// </summary>
	public int stat_cur_score;
	float sc_kill_timet;
	int kill_combo;
	
	/// <summary>
	/// GO_obj is the ground plane most recently moved ahead and the parent for anything spawned on
	/// it. GO_timer counts frames since that move, with 0 meaning no staged spawning is pending.
	/// </summary>
	internal GameObject GO_obj;
	int GO_timer;



	/// <summary>
	/// Zone indices run 0 to 4 into zone_color and zone. _cur_zone_part counts planes within the
	/// current zone, and the zone ends when it reaches zone_length.
	/// </summary>
	internal int _old_zone;
    [Range(0, 4)]
    public int _cur_zone;
    internal int _cur_zone_part;

    

	float skelet_counter_F;
	/// <summary>
	/// Kill pulse shown over the score. Its parent holds the score TextMesh, and the parent's child
	/// 1 is the pause button.
	/// </summary>
	public GameObject skelet_counter;

	public GameObject menu;
	public GameObject menu1;
	public GameObject menu2;
	public GameObject menu3;

	/// <summary>
	/// Target x of menu3: 0 shows the main menu, 20 the shop and -20 help. menu_size scales the
	/// menu; it is set to 5 when a game-over screen opens and shrinks back to 1.
	/// </summary>
	float menu3_offs;
	float menu_size = 1;

	public GameObject sign_left;
	public GameObject sign_right;
	public GameObject sign_alarm;


	/// <summary>
	/// Colour for each zone index. Planes blend _Color1 into _Color2, so the first plane of a zone
	/// fades from the old zone's colour.
	/// </summary>
	public Color[] zone_color;


	public GameObject cam;

	public GameObject player;
	public GameObject player_heart_src;
	/// <summary>
	/// Hearts carried, in pickup order. Each follows the one before it, and the first is spent on
	/// the next revive.
	/// </summary>
	public List<GameObject> player_hearts;

	/// <summary>
	/// Ground planes reused in a loop. control_gr_planes moves each one 40 units ahead once the
	/// player is 17 units past it, and the restarts place the first two at x 0 and x -20.
	/// </summary>
	public GameObject[] gr_planes;

	public GameObject gr_lava;

	

	public GameObject OIL;
	
	public GameObject skelet;
	public GameObject skelet_prts;
	public GameObject skelet_prts2;


	/// <summary>
	/// Decor shared by all zones. The prefab named universal_gates is aligned to the path, and
	/// index 1 is the marker placed where the camera turns.
	/// </summary>
	public GameObject[] universal_decor;
	public bool universal_decor_on = true;


	[System.Serializable]
	public class Decors
	{
		public GameObject[] decor;
	}

	/// <summary>
	/// Decor prefabs for each zone index.
	/// </summary>
	public Decors[] zone;
	public bool decor_on = true;



	/// <summary>
	/// Cleared at the top of every Update. A handler that takes the current tap sets it, so later
	/// handlers in the same frame ignore that tap; control_fon holds it for the whole restart wipe.
	/// </summary>
	bool busy;

	/// <summary>
	/// lava_timer delays the lava border moving to a new width. turn_timer is set to 6 when a
	/// camera turn is chosen and drives the warnings, the camera hold and path centring.
	/// </summary>
	float lava_timer;
	internal float turn_timer;

	/// <summary>
	/// path_z is the path's current sideways offset, and path_cur is the next slot of paths to
	/// write.
	/// </summary>
	float path_z;
	int path_cur;

	/// <summary>
	/// When positive, path steering eases more slowly and each marker drains 0.2 from it; both
	/// restarts set it to 0.
	/// </summary>
	float part_oil;


	public GameObject path;
	/// <summary>
	/// Ring of 40 path markers. Each plane move writes 20, so the ring holds the path of the two
	/// newest planes; idle markers wait at x -100, where no lookup finds them.
	/// </summary>
	GameObject[] paths = new GameObject[40];
	public int zone_length = 5;


	internal motobike _moto;
	/// <summary>
	/// cam2ang is the target camera yaw, changed in 90-degree steps. cam_ang moves toward it at a
	/// fixed rate, and cam_ang_go eases toward cam_ang and is the yaw the camera uses.
	/// </summary>
	public float cam2ang = 90;
	internal float cam_ang = 90;
	internal float cam_ang_go = 90;

	/// <summary>
	/// path_minus is the path's chosen direction, +1 or -1; path_minus_go is the eased step
	/// actually added to path_z for each marker.
	/// </summary>
	float path_minus = 1;
	float path_minus_go = 1;

	/// <summary>
	/// Set_lava_border is the target half-width of the safe strip. lava_border follows it at 1 unit
	/// per second and is clamped to the same range of 2 to 8.5.
	/// </summary>
	[Range(2, 8.5f)]
	public float Set_lava_border = 4.2f;
	internal float lava_border = 4.2f;
	

	float mcam_off;
	/// <summary>
	/// Seconds since the bike stopped riding, capped at 10, and -0.1 while riding. Menus and
	/// game-over taps wait on thresholds of this value.
	/// </summary>
	float restart;



	/// <summary>
	/// Zone that follows the current one, kept different from _cur_zone.
	/// </summary>
	int _next_zone = 1;



	public bool oil_on = true;
	public bool turn_cam_on = true;
	public bool skelet_on = true;




	/// <summary>
	/// Makes every restart begin at a boss zone by setting to_boss to 1 and the zone part to 2.
	/// </summary>
	public bool test_boss_mode;
	public bool god_on;

    /// <summary>
    /// Leaderboard created in DoLeaderboard and read by DidLoadLeaderboard once its scores load.
    /// </summary>
    static ILeaderboard m_Leaderboard;

    private GameObject ads;
    public GameObject ads_source;




	/// <summary>
	/// Plays a clip on a new instance of snd.GOsound at the origin. Volume is 0.7 times volume,
	/// lowered further for the turn, start, ice and heart clips; the volume is set after Play, but
	/// within the same frame.
	/// </summary>
	public void s_play(AudioClip a_clip)
	{
				GameObject your_sound = Instantiate (snd.GOsound, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
				your_sound.GetComponent<AudioSource> ().clip = a_clip;
				your_sound.GetComponent<AudioSource> ().Play ();
				your_sound.GetComponent<AudioSource>().volume = volume * 0.7f;

		if (a_clip == snd.s_turn_angle) {
			your_sound.GetComponent<AudioSource>().volume = volume * 0.35f;
		}

		if (a_clip == snd.s_start_game) {
			your_sound.GetComponent<AudioSource>().volume = volume * 0.25f;
		}

		if (a_clip == snd.s_ice_up) {
			your_sound.GetComponent<AudioSource>().volume = volume * 0.5f;
		}

		if (a_clip == snd.s_take_heart) {
			your_sound.GetComponent<AudioSource>().volume = volume * 0.6f;
		}




	}



	/// <summary>
	/// Same as s_play but with a set pitch and without the per-clip volume cuts; kill_skelet uses
	/// it to raise the pitch with the combo.
	/// </summary>
	public void s_play_pitch(AudioClip a_clip, float pitch)
	{
		GameObject your_sound = Instantiate (snd.GOsound, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0)) as GameObject;
		your_sound.GetComponent<AudioSource> ().clip = a_clip;
		your_sound.GetComponent<AudioSource> ().Play ();
		your_sound.GetComponent<AudioSource>().pitch = pitch;
		your_sound.GetComponent<AudioSource>().volume = volume * 0.7f;
	}






	/// <summary>
	/// Runs before Start, so the saved hero is instantiated and _moto is bound before anything
	/// reads them.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;


		// PlayerPrefs returns 0 for a missing key, so a first launch uses hero 0.
		shop.cur_player = PlayerPrefs.GetInt("shop.cur_player");
		load_player();


		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			GC_on = false;
		}


		if(AD_on) {

			// The second argument turns ad test mode off.
			Advertisement.Initialize (_gameID, false);

			
		}


		if(GC_on) {
			
			// The reset button is kept only where Play Games is off, which here means the Windows
			// editor and player.
			btns.btn_reset_score.active = false;
			
			// Activate the Play Games platform. This will make it the default
			// implementation of Social.Active
			PlayGamesPlatform.Activate ();
			
			// Sign in to Google Play services.
			Social.localUser.Authenticate (ProcessAuthentication);
			
		}


	}


	/// <summary>
	/// Instantiates the prefab for shop.cur_player and rebinds _moto before destroying the old
	/// bike, so player is never null in between. The motobike component is read without a check, so
	/// every hero prefab needs one.
	/// </summary>
	void load_player()
	{
		GameObject player_old = player;
		
		player = Instantiate (shop.player [shop.cur_player], new Vector3 (0, 0, 0), Quaternion.Euler (0, 45, 0)) as GameObject;
		_moto = player.GetComponent<motobike>();
		
		if (player_old) {
			Destroy(player_old);
		}
	}





	/// <summary>
	/// Order matters: upgrades, unlocks and the checkpoint are read before the shop buttons are
	/// built and before a checkpoint restart can use them.
	/// </summary>
	void Start ()
	{
		Queting.active = false;
		FB_share.active = false;
		FB_shot.active = false;
		life4late_GO.active = false;


		// A missing key reads as 0, which the clamp below lifts to 1.
		Spe.lifes = PlayerPrefs.GetInt("Spe_lifes");
		if(PlayerPrefs.GetInt("Spe_megabomb") == 1){
			Spe.megabomb = true;
		}

		if(Spe.lifes < 1)
		{
			Spe.lifes = 1;
		}








		shop.special.active = false;
		shop.get_new_upgrade.active = false;
		shop.no_ad.active = false;
		
		if(PlayerPrefs.GetInt("game_rated2") == 1){
			game_rated2 = true;
		}


		// With no checkpoint, the type is saved as 3 so the value read back matches the zone
		// game_restart uses.
		checkpoint_zone = PlayerPrefs.GetInt("checkpoint_zone");

		if(checkpoint_zone == 0)
		{
			PlayerPrefs.SetInt("checkpoint_type", 3);
		}
		checkpoint_type = PlayerPrefs.GetInt("checkpoint_type");








		// Flags only turn on here, so heroes already unlocked in the inspector stay unlocked
		// without a saved flag.
		for (int i = 0; i < shop.player_on.Length; i++) {
			
			if (PlayerPrefs.GetInt ("shop.player_on" + i.ToString ()) == 1) {
				shop.player_on[i] = true;
			}
			
		}
		
		load_shop_btns ();


		


		_pause.active = false;
		
		_old_zone = _cur_zone;
		
		
		stat_max_score = PlayerPrefs.GetInt ("max_score");
		
		// to_boss counts down once per completed zone. With boss_dist 3 it starts at 2 and reaches
		// 0 when the second zone ends, so the third zone is the boss zone.
		to_boss = boss_dist - 1;
		
		menu3.transform.localPosition = new Vector3 (0, 0, 2);
		
		// The integer Range excludes its upper bound, so with heart_dist 2 this is always 1.
		to_heart = UnityEngine.Random.Range(1, heart_dist);
		
		cam_hearts.GetComponent<ParticleSystem> ().emissionRate = 0;
		
		
		menu.active = false;
		sign_left.active = false;
		sign_right.active = false;
		sign_alarm.active = false;
		
		
		// Parked at x -100 so no path lookup matches them until update_path places them.
		for (int i = 0; i < 40; i++) {
			paths[i] = Instantiate(path,
			                       new Vector3(-100,0,0 ),
			                       Quaternion.Euler(0,0,0)) as GameObject;
			paths[i].transform.parent = transform;
		}
		
		
		foreach(GameObject gr_plane in gr_planes)
		{
			// Both colours use the current zone, so the first planes show no blend.
			gr_plane.GetComponent<Renderer>().material.SetColor("_Color2", zone_color[_cur_zone]);
			gr_plane.GetComponent<Renderer>().material.SetColor("_Color1", zone_color[_cur_zone]);
		}
		
		
		_next_zone += UnityEngine.Random.Range(1, 4);
		
		if (_next_zone > 4) {
			_next_zone -= 5;
		}
		
		
		
		if (test_boss_mode) {
			to_boss = 1;
			_cur_zone_part = 2;
		}
		
		
		
		if (PlayerPrefs.GetString ("music") == "off") {
			music_on = false;
		} else {
			music_on = true;
		}
		
		if (PlayerPrefs.GetString ("sound") == "off") {
			sound_on = false;
		} else {
			sound_on = true;
		}
		
		
		
		// Range(1, 4) adds 1 to 3, so the next zone is never the current one, and values above 4
		// wrap by 5: zone 3 plus 3 gives 1.
		_next_zone = _cur_zone + UnityEngine.Random.Range(1, 4);
		
		if (_next_zone > 4) {
			_next_zone -= 5;
		}
		

		
		// With a saved checkpoint, the scene starts already rebuilt at it; first_start skips the
		// bike restart and the random camera turn.
		if(checkpoint_zone > 0)
		{
			game_restart_checkpoint(true);
		}



		
	}






	/// <summary>
	/// Handles pause and resume each frame. While paused, a tap either flips one of the four sound
	/// and music toggles or, when it hits none of them, resumes; while riding, a tap on the pause
	/// button pauses. The last block turns pause into Time.timeScale.
	/// </summary>
	void control_pause()
	{




		if(Input.GetMouseButtonDown(0))
		{
			if(pause)
			{
				// Every hit test uses Camera.main and ray-casts one collider directly, so
				// overlapping objects do not block each other.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;



				 // btn_P_sound is shown while sound is on, so tapping it turns sound off and saves
				 // the choice; btn_P_nosound does the reverse.
				 if(btns.btn_P_sound.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
				{

					busy = true;
					
					sound_on = false;
					PlayerPrefs.SetString("sound", "off");
					PlayerPrefs.Save();
					volume = 0;
					
					s_play(snd.s_menubtn);
				}


				if(btns.btn_P_nosound.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
				{
					busy = true;
					
					sound_on = true;
					PlayerPrefs.SetString("sound", "on");
					PlayerPrefs.Save();
					volume = 1;
					
					
					s_play(snd.s_menubtn);
				}



				if(btns.btn_P_music.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
				{

					busy = true;
					
					music_on = false;
					PlayerPrefs.SetString("music", "off");
					PlayerPrefs.Save();
					
					s_play(snd.s_menubtn);
				}
				
				
				if(btns.btn_P_nomusic.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
				{
					busy = true;
					
					music_on = true;
					PlayerPrefs.SetString("music", "on");
					PlayerPrefs.Save();
					
					s_play(snd.s_menubtn);
				}
				
				
				
				
				// The music source on this object is muted rather than stopped, and the visible
				// button swaps to the other one of its pair.
				if (!music_on) {
					GetComponent<AudioSource>().volume = 0;      
					btns.btn_P_music.active = false;
					btns.btn_P_nomusic.active = true;
				} else {
					GetComponent<AudioSource>().volume = 1;      
					btns.btn_P_music.active = true;
					btns.btn_P_nomusic.active = false;
				}
				
				
				if (sound_on) {
					btns.btn_P_nosound.active = false;
					btns.btn_P_sound.active = true;
				} else {
					btns.btn_P_nosound.active = true;
					btns.btn_P_sound.active = false;
				}



				// Reached with busy clear only when no toggle took the tap, so a tap anywhere else
				// on the pause screen resumes play.
				if(pause && !busy)
				{
				s_play(snd.s_start_game);
				
				pause = false;
					busy = true;
				}
			}else{
				if(_moto.rides)
				{
					
				
					

					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;

					// Child 1 of the score display's parent is the pause button; it only responds
					// while riding.
					if(skelet_counter.transform.parent.transform.GetChild(1).gameObject.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
					{
						
						_pause.transform.GetChild(0).GetComponent<TextMesh>().text = "SCORE: "+stat_cur_score.ToString() + "\nBEST: "+ stat_max_score.ToString();
						

						pause = true;
						busy = true;

						s_play(snd.s_menubtn);

					if (sound_on) {
						btns.btn_P_nosound.active = false;
						btns.btn_P_sound.active = true;
					} else {
						btns.btn_P_nosound.active = true;
						btns.btn_P_sound.active = false;
					}


					if (!music_on) {
						GetComponent<AudioSource>().volume = 0;      
						btns.btn_P_music.active = false;
						btns.btn_P_nomusic.active = true;
					} else {
						GetComponent<AudioSource>().volume = 1;      
						btns.btn_P_music.active = true;
						btns.btn_P_nomusic.active = false;
					}

					}



				}

			}

		}




		// Runs every frame after control_android, so when the quit prompt is closed this decides
		// the time scale; the score display is hidden behind the pause panel.
		if(pause)
		{
			skelet_counter.transform.parent.gameObject.active = false;
			

			Time.timeScale = 0;

			_pause.active = true;


		}else{
			Time.timeScale = 1;

			_pause.active = false;
		}
	}




	/// <summary>
	/// Order matters. busy is cleared before any handler runs, control_android runs even while
	/// exiting, and every other step waits until the quit prompt is closed. control_fon runs before
	/// the menus and player, so its busy flag blocks their taps during a restart wipe.
	/// </summary>
	void Update()
	{







		// The right mouse button sets _FB.timer to 0.05.
		if(Input.GetMouseButtonDown(1))
		{
			this._FB.timer = 0.05f;
		}

		busy = false;

		control_android();

		if (!isExiting) 
		{
			control_pause ();

			control_fon ();

			control_lava ();



			control_menu ();
			control_player ();
			control_gr_planes ();
			GO_updater ();
			control_skelets ();
			control_heart ();
			control_boss ();

			control_music ();
		}

	}



	/// <summary>
	/// The Home, Escape and Menu keys toggle the quit prompt. While it is open, all menus are
	/// hidden and time stops; a tap on its child 0 quits, and any other tap closes it.
	/// </summary>
	void control_android()
	{
		if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) )
		{
			if(isExiting)
			{
				isExiting = false;
			}else{
		    	isExiting = true;
			}
		}


		if(isExiting)
		{
			Queting.active = true;
			
			menu.active = false;
			menu1.active = false;
			menu2.active = false;
			menu3.active = false;
			life4late_GO.active = false;
			_pause.active = false;
			
			Time.timeScale = 0;
			
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				
				
				if(Queting.transform.GetChild(0).GetComponent<Collider>().Raycast (ray, out hit, 100.0F)&& !busy)
				{
					
					busy = true;
					Application.Quit();
					
				}
				
				
				
				// Closing takes effect in the same frame, so the other controls run right after;
				// busy keeps them from acting on this tap.
				if(!busy)
				{
					
					isExiting = false;
					s_play(snd.s_menubtn);
					busy = true;
				}
				
			}		
			
			
		}else{
			// Resets the time scale every frame; control_pause runs after this and sets it back to
			// 0 while paused.
			Queting.active = false;
			Time.timeScale = 1;
		}



	}




	/// <summary>
	/// Ties the effects volume to sound_on each frame. When the music source stops, it moves to the
	/// next track in order and loops back to the first.
	/// </summary>
	void control_music()
	{

		if(sound_on)
		{
			volume = 1;
		}else{
			volume = 0;
		}
		
		if(!GetComponent<AudioSource>().isPlaying)
		{
			cur_music ++;
		
			if(cur_music > music.Length - 1)
			{
				cur_music = 0;
			}
			
			GetComponent<AudioSource>().clip = music[cur_music];
			GetComponent<AudioSource>().Play();
		}
	}


	/// <summary>
	/// Interpolates the path z at a fractional x. pos2 is the z of the marker within 0.5 of x, pos1
	/// is the z of the marker within 0.5 of x + 1, and the lerp weight is the distance from x to
	/// the first of those markers. For x 10.3, the markers at 10 and 11 match and the result is 30
	/// percent of the way from the z at 10 to the z at 11. A marker that is not found leaves its
	/// value at 0.
	/// </summary>
	public float find_z_path_spline(float x)
	{
		
		float pos1 = 0;
		float pos2 = 0;
		
		float z = 0;
		
		for(int i = 0; i < 40; i++)
		{
			if(Mathf.Abs(paths[i].transform.position.x - x - 1) < 0.5f)
			{
				pos1 = paths[i].transform.position.z;
				break;
			}
		}
		
		
		for(int i = 0; i < 40; i++)
		{
			if(Mathf.Abs(paths[i].transform.position.x - x) < 0.5f)
			{
				pos2 =paths[i].transform.position.z;
				break;
			}
		}
		
		
		for(int i = 0; i < 40; i++)
		{
			if(Mathf.Abs(paths[i].transform.position.x - x) < 0.5f)
			{
				z = paths[i].transform.position.x - x ;
				break;
			}
		}
		
		
		return Mathf.Lerp(pos2, pos1, Mathf.Abs (z));
		
	}


	/// <summary>
	/// Runs the boss while one exists. A riding boss wanders, turns back from the lava, holds about
	/// 6 units ahead of the player and drops bombs in volleys. Once it has stopped riding, the
	/// player coming within 5 units scores it and hands it to the ground plane.
	/// </summary>
	void control_boss()
	{
		if(boss)
		{
			
			motobike _eb = boss.GetComponent<motobike>();
			
			
			
			
			
			// A boss spawns standing and starts riding straight away.
			if(_eb.stay)
			{
				_eb.rides = true;
				_eb.stay = false;
			}
			
			
			if(_eb.rides)
			{
				
				
				
				GameObject Flag = boss.transform.Find("flag").gameObject;
				GameObject flag = boss.transform.Find("flag/flag_mesh").gameObject;
				
				if(flag)
				{
					// The flag texture scrolls at 3 units per second and wraps into the range 0 to
					// 1.
					float offx = flag.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
					
					offx -= Time.deltaTime * 3;
					if(offx < 0)
					{
						offx ++;
					}
					
					flag.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offx, 0));
				}
				
				
				
				// The flag yaw eases toward twice the turning error plus a 35-degree wobble at 12
				// radians per second; line_cof keeps the easing independent of frame rate.
				boss_flag += ((_eb.move_angle - _eb.move_to_angle) * 2 + Mathf.Sin(Time.time * 12) * 35 - boss_flag) * line_cof(5);
				Flag.transform.localEulerAngles = new Vector3(-15, boss_flag, 0);
				
				
			
				
				
				
				// About one frame in 60 the boss turns a further 90 degrees, but only once its
				// last turn is nearly done, with the error under 5 degrees.
				if(UnityEngine.Random.Range(0, 60) == 1 && Mathf.Abs(_eb.move_angle - _eb.move_to_angle) < 5)
				{
					_eb.move_to_angle += 90;
				}
				
				
				// Within 2.5 of either lava edge, the boss is sent diagonally back toward the
				// middle: 45 near the negative edge and 135 near the positive one.
				if(boss.transform.position.z < -lava_border+2.5f)
				{
					_eb.move_to_angle = 45;
				}
				
				if(boss.transform.position.z > lava_border-2.5f)
				{
					_eb.move_to_angle = 135;
				}
				
				
				// When too far ahead, the boss is pulled back at 2 units per second; within range
				// it creeps forward at 0.1 and drops bombs.
				if(boss.transform.position.x > player.transform.position.x + 6)
				{
					
					boss.transform.position -= new Vector3(2, 0, 0) * Time.deltaTime;
					
					
					
				}else{
					boss.transform.position += new Vector3(0.1f,0,0) * Time.deltaTime;
					
					
					// While the player carries a bomb, the drop timer is held at 2, so no bombs
					// fall until that bomb is thrown or goes off.
					if(_moto.bomb)
					{
						boss_b_timer = 2;
					}
					
					if(boss_b_timer < 0)
					{
					
						s_play(snd.drop_bomb);

						GameObject _bomb = Instantiate(bomb_source, boss.transform.position, Quaternion.Euler(0,0,0)) as GameObject;
						_bomb.transform.parent = GO_obj.transform;
						
						
						bomb bombs = _bomb.GetComponent<bomb>();
						
						
						// Aimed within 1.5 of the player's z, then kept at least 1 unit inside the
						// lava on either side.
						bombs.pos_z = player.transform.position.z + UnityEngine.Random.Range(-1.5f, 1.5f);
						
						if(bombs.pos_z < -lava_border+1)
						{
							bombs.pos_z = -lava_border+1;
						}
						
						if(bombs.pos_z > lava_border-1)
						{
							bombs.pos_z = lava_border-1;
						}
						
						
						
						boss_b_count --;
						
						// The gap between drops shrinks by 0.045 s per boss beaten, from 0.8 down
						// to a floor of 0.3; with 4 bosses beaten it is 0.62. When one bomb is
						// left, the gap is 1.25.
						boss_b_timer = 0.8f - stat_cur_boss*0.045f;
						if(boss_b_timer < 0.3f)
						{
							boss_b_timer = 0.3f;
						}
						if(boss_b_count == 1)
						{
							boss_b_timer = 1.25f;
						}
						
						
						
						
						// Every bomb except the last of a volley is aimed at the player. From the
						// sixth boss on, one may be a megabomb: Range(6, 20) gives 6 to 19, so
						// with 10 bosses beaten 5 of 14 rolls succeed. A megabomb sets its own gap
						// of 1.35 less 0.04 per boss.
						if(boss_b_count > 0)
						
						{
							bombs.hit_npc = player;
							
							if(UnityEngine.Random.Range(6, 20) <= stat_cur_boss)
							{
								bombs.megabomb = true;
								
								boss_b_timer = 1.35f - stat_cur_boss*0.04f;
							}
							
						}else{
							
							// The last bomb carries no target. A new volley of 3 plus the bosses
							// beaten, at most 10, follows after 2 seconds.
							int _bomb_count = 3 + stat_cur_boss;
							if(_bomb_count > 10)
							{
								_bomb_count = 10;
							}
							boss_b_count = _bomb_count;
							
							boss_b_timer = 2;
						}
						
						
						
						
						
						
					}else{
						boss_b_timer -= Time.deltaTime;
					}
				}
				
				// The boss is never more than 20 units ahead of the player.
				if(boss.transform.position.x > player.transform.position.x + 20)
				{
					boss.transform.position = new Vector3(player.transform.position.x + 20, boss.transform.position.y, boss.transform.position.z);
					
				}
			}else{
				
				// A boss that has stopped riding is scored once the player comes within 5 units of
				// it.
				if(boss.transform.position.x < player.transform.position.x + 5)
				{
					
				s_play_pitch(snd.take_bomb, 1.5f);



					boss_b_timer = 0;
					
					
					// The next volley size uses the count before the increment below: after the
					// first boss, 3 + 1 gives 4 bombs.
					int _bomb_count = 3 + (stat_cur_boss+1);
					if(_bomb_count > 10)
					{
						_bomb_count = 10;
					}
					
					boss_b_count = _bomb_count;
					
					
					// Ends the boss zone. control_gr_planes resumes counting planes, and the next
					// boss comes boss_dist zones later.
					to_boss = boss_dist;
					
					
					stat_cur_boss ++;
					
					
					// The reward is 20 per boss beaten, including this one, capped at 300: the
					// first boss gives 20, and the 15th and later give 300.
					int add_score = stat_cur_boss*20;
					if(add_score > 300)
					{
						add_score = 300;
					}
					
					stat_cur_score += add_score;
					GameObject boss_sc = Instantiate(boss_score, boss.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
					boss_sc.GetComponent<TextMesh>().text = "+" + add_score.ToString();
					
					
					
					// A white tint restarts the pulse over the score.
					skelet_counter.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 1));
					
					
					// Parented to the current plane, so the next time that plane is moved ahead
					// they are destroyed; clearing boss lets GO_updater spawn the next one.
					_eb.rider.transform.parent = GO_obj.transform;
					
					boss.transform.parent = GO_obj.transform;
					boss = null;
				}
			}
			
			
			
		}
		
		
	}



	/// <summary>
	/// Drives the restart wipe while fon is below y 20, holding busy so taps are ignored
	/// throughout.
	/// </summary>
	void control_fon()
	{


		if(fon.transform.localPosition.y < 20)
		{
			busy = true;

			// As the wipe crosses the middle, the world is rebuilt at the checkpoint; fon then
			// jumps to 4.1 to leave that band, so the restart runs only once.
			if(fon.transform.localPosition.y > -4 && fon.transform.localPosition.y < 4 )
			{
				game_restart_checkpoint(false);

				fon.transform.localPosition = new Vector3(0, 4.1f, 1.5f);
			}

		    fon.active = true;
			fon_timer -= Time.deltaTime;

			// Each 0.015 s tick moves the wipe up 0.675, with x flipping between +0.15 and -0.15
			// for a shake. The timer is reset rather than accumulated, so at 60 fps it makes one
			// step per frame, and going from -20 to 20, including the jump, takes about 50 frames.
			if(fon_timer < 0)
			{
				fon_timer = 0.015f;
				
				float posy = fon.transform.localPosition.y;
				float posx = 0.15f;


				posy += 0.675f;

				if(fon.transform.localPosition.x > 0)
				{
					posx = -0.15f;
				}
				
				fon.transform.localPosition = new Vector3(posx, posy, 1.5f);
			}
		}else{
			fon.active = false;
		}
    }



	void control_heart()
	{
		// The revive burst drops by 150 per frame, which takes about 5 frames from 750.
		if(cam_hearts.GetComponent<ParticleSystem>().emissionRate > 0)
		{
			cam_hearts.GetComponent<ParticleSystem>().emissionRate -= 150;
		}
		
		
		if(player_hearts.Count > 0)
		{
			for(int i = 0; i < player_hearts.Count; i++)
			{
				
				Vector3 target_pos = player.transform.position;
				
				// Each heart trails the one before it. When the bike is down, the first heart
				// leaves for the camera, so the second one follows the bike instead.
				if(i > 0)
				{
					target_pos = player_hearts[i-1].transform.position;
					if(!_moto.rides && i == 1)
					{
						target_pos = player.transform.position;
					}
				}
				
				// Hover height drops by 0.75 of the heart's distance from the bike, so distant
				// hearts sink toward the floor of 0.5 set below.
				float target_length = (player_hearts[i].transform.position - player.transform.position).magnitude * 0.75f;
				
				
				// When the bike is down, the first heart rises to height 2 in front of the camera
				// root and grows toward 6, showing that a revive is available.
				if(!_moto.rides && i == 0)
				{
					target_length = 0;
					target_pos = new Vector3(cam.transform.Find("cam_root").transform.position.x,2 ,cam.transform.Find("cam_root").transform.position.z);
				}
				
				
				Vector3 target_off = new Vector3(Mathf.Sin(Time.time * 1) * 0.1f, Mathf.Cos(Time.time * 1) * 0.2f + 2.0f - target_length, Mathf.Sin(Time.time * 1) * 0.1f);
				
				player_hearts[i].transform.position += (target_pos + target_off - player_hearts[i].transform.position) * line_cof(4);
				
				if(player_hearts[i].transform.position.y < 0.5f)
				{
					player_hearts[i].transform.position = new Vector3(player_hearts[i].transform.position.x, 0.5f, player_hearts[i].transform.position.z);
					
				}
				
				
				float target_size = player_hearts[i].transform.localScale.x;
				
				
				
				
				if(_moto.rides || i > 0)
				{
					target_size += (1 - target_size) * line_cof(5);
					
				}else{
					target_size += (6 - target_size) * line_cof(2.5f);
				}
				
				player_hearts[i].transform.localScale = new Vector3(target_size, target_size, target_size);
				
				
			}
		}
		
		
		
		
		// Pickup: while riding and below the Spe.lifes cap, a heart still parented to a plane
		// within 1 unit in x and z is taken. It is unparented, so moving its plane no longer
		// destroys it, and at most one heart is taken per frame.
		if(player_hearts.Count < Spe.lifes && _moto.rides)
		{
			
			GameObject[] _hearts = GameObject.FindGameObjectsWithTag("heart");
			
			foreach(GameObject _heart in _hearts)
			{
				if(_heart.transform.parent)
				{
					Vector2 root_pos = new Vector2(_heart.transform.position.x - player.transform.position.x,_heart.transform.position.z - player.transform.position.z);
					
					if(root_pos.magnitude < 1 )
					{
						player_hearts.Add(_heart);
				
				


						s_play(snd.s_take_heart);




						
						
						float size=2.75f;
						_heart.transform.localScale = new Vector3(size, size, size);
						
						_heart.transform.parent = null;
						break;
					}
				}
				
			}
		}
		
		
	}




	/// <summary>
	/// Updates the score display, awards combos and animates the kill pulse; it is called from
	/// LateUpdate.
	/// </summary>
	void control_SC()
	{
		int font_add = 65;
		
		// Three-digit scores get a smaller font.
		if(stat_cur_score > 99)
		{
			font_add = 55;
		}
		
		
		skelet_counter.transform.parent.gameObject.GetComponent<TextMesh>().text = stat_cur_score.ToString();
		skelet_counter.transform.parent.gameObject.GetComponent<TextMesh>().fontSize = font_add;
		
		
		
		if(sc_kill_timet > 0)
		{
			// Every 5 kills inside the window pay 5 points while riding, with a green pulse. Five
			// kills are taken off the count, so the tenth kill pays again. One time in three,
			// _FB.timer is set to 0.2.
			if(kill_combo > 4)
			{
				
				kill_combo -= 5;
				
				s_play(snd.combo);
				
				
				if(UnityEngine.Random.Range(0, 3) == 0)
				{
					this._FB.timer = 0.2f;
				}
				

				
				
				
				
				if(_moto.rides)
				{
					stat_cur_score += 5;



					
					GameObject boss_sc = Instantiate(this.boss_score, player.transform.position + new Vector3(0,1.5f,0), Quaternion.Euler(0, 0, 0)) as GameObject;
					boss_sc.GetComponent<TextMesh>().text = "+5";
					stat_cur_combo ++;
					skelet_counter.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.1f, 1, 0, 1));
				}
			}
			
			// The window closes 0.5 s after the last kill, and the combo count is dropped.
			sc_kill_timet -= Time.deltaTime;
			
			if(sc_kill_timet < 0)
			{
				sc_kill_timet = 0;
				kill_combo = 0;
			}
		}
		
		Color skelet_counter_clr = skelet_counter.GetComponent<Renderer>().material.GetColor("_TintColor");
		
		
		if(skelet_counter_clr.a > 0)
		{
			// Alpha falls at 5 × (1 - green/2) per second, so the black kill pulse lasts 0.2 s and
			// the green and white ones 0.4 s. Scale grows as 1 + 3 × (1 - alpha), which is 2.5 at
			// alpha 0.5.
			float F = skelet_counter_clr.a - Time.deltaTime * 5 * (1 - skelet_counter_clr.g * 0.5f);
			
			skelet_counter.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(skelet_counter_clr.r, skelet_counter_clr.g, skelet_counter_clr.b, F));
			
			
			float scale = 1 + (1 - F) * 3;
			skelet_counter.transform.localScale = new Vector3(scale, scale, scale);
			
			
		}
		
		



	}





	/// <summary>
	/// A revive by ad is offered only after a crash, once per run, with an ad ready, no hearts
	/// left, and a score over 20 and over half the best. With a best of 100, a score of 51
	/// qualifies and 50 does not.
	/// </summary>
	public bool life4late_ad_able()
	{
		if(!_moto.rides && stat_cur_score > stat_max_score * 0.5f && life4late_ad == 0 && Advertisement.isReady() && player_hearts.Count == 0 && stat_cur_score > 20)
			{
			return true;
			
			}
		return false;
	}



	/// <summary>
	/// Runs every menu screen each frame. The revive offer comes first. While riding, or while a
	/// revive is possible, the menus are hidden and the score is shown. Otherwise the menu is up:
	/// the main menu and shop while the bike stands at the start, or the game-over screen after a
	/// crash. Entering either one fills the game-over panels once.
	/// </summary>
	void control_menu()
	{



		// The restart flash tint fades along with rfst.
		if(rfst > 0)
		{
			restart_from_start.active = true;
			
			
			restart_from_start.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(rfst * 1.1f , rfst * 1.25f, rfst * 1, 1));
			
			rfst-=Time.deltaTime;
			
			if(rfst < 0)
			{
				rfst = 0;
			}
		}else{
			restart_from_start.active = false;
		}



		Ray ray;
		RaycastHit hit;




		if(life4late_ad_able())
		{
		    // The panel appears half a second after the crash, with its button placed 2 units off
		    // and its other child at zero scale.
		    if(restart > 0.5f && !life4late_GO.active)
			{
				life4late_GO.active = true;
				life4late_GO.transform.GetChild(0).transform.localPosition += new Vector3(2f, 0f, 0f);
				life4late_GO.transform.GetChild(1).transform.localScale = new Vector3(0f, 0f, 0f);
			}


			// Taps count only after a full second. Accepting revives the bike with the hearts
			// trail and clears obstacles within 5 units, keeping skeletons and hearts. The ad
			// itself is shown later by the game-over branch once life4late_ad is 1. Any other tap
			// declines the offer.
			if(Input.GetMouseButtonDown(0) && restart > 1)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(life4late_GO.transform.GetChild(0).GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
				{
					busy = true;
					life4late_ad = 1;

					_moto.hearts_trail = this.hearts_trail;
					this.hearts_trail.GetComponent<ParticleSystem>().emissionRate = 20;
					
					s_play(snd.s_use_heart);
					
					_moto.restart();
					
					cam_hearts.GetComponent<ParticleSystem>().emissionRate = 750;
					
					foreach(GameObject gr_plane in gr_planes)
					{
						foreach( Transform child in gr_plane.transform)
						{
							Vector3 root_pos = child.position - player.transform.position;
							
							
							if(root_pos.magnitude < 5 && child.gameObject.name != "skelet(Clone)" && child.gameObject.name != "heart3d(Clone)")
							{
								Destroy(child.gameObject);
							}
							
							
						}
						
					}
				}


				if(!busy)
				{
					busy = true;
					life4late_ad = -1;
				}


			}



		}else{
			life4late_GO.active = false;
		}




		// Gameplay owns the screen while riding past the start, while a heart can revive the bike,
		// or while the ad revive is on offer.
		if (_moto.rides && !_moto.stay || !_moto.rides && player_hearts.Count > 0 || life4late_ad_able()) {
						menu.active = false;
						menu1.active = false;
						menu2.active = false;
			            menu3.active = false;
						
						if (!pause) {
								skelet_counter.transform.parent.gameObject.active = true;
						}
						
				} else {
			
						skelet_counter.transform.parent.gameObject.active = false;
						
						
						sign_left.active = false;
						sign_right.active = false;
						sign_alarm.active = false;


			// The ad owed by an accepted revive plays on the next game-over screen, 0.75 s after
			// the crash.
			if(restart > 0.75f && life4late_ad == 1 && Advertisement.isReady())
			{
				Advertisement.Show();
				life4late_ad = -1;
			}


						// menu.active is still false on the first frame of a menu showing, so this
						// block builds the game-over panels once per showing.
						if (!menu.active) {
				
				
				// A checkpoint restart starts stat_cur_boss at checkpoint_zone / 3, so this counts
				// bosses beaten since the checkpoint: checkpoint 7 with 4 bosses shows 2. A run
				// from the start shows the full count.
				int _cur_boss = stat_cur_boss - checkpoint_zone / 3;
				
				string _boss = _cur_boss.ToString();
				
				if(start_from_start_mode)
				{
					_boss = stat_cur_boss.ToString();
				}
				
				
				
				
								string alls = "Achieved\n<b>ZONE "+ stat_cur_zones.ToString() +  "</b>\n"+
					"<size=14>\n</size><size=30>skeletons: "+ stat_cur_skeletons.ToString()+ 
					"\ncombo: " + stat_cur_combo.ToString() +			
					"\nbosses: " + _boss
									+ "</size>";
				
				

				
				
				// FB_shot is offset and given a new scale and angle here, then eased back into
				// place by the game-over branch below.
				FB_shot.transform.localPosition += new Vector3(-10f, 0.2f, -0.64f);
				FB_shot.transform.localScale = new Vector3(6.5f, 6.5f, 6.5f);
				FB_shot.transform.localEulerAngles = new Vector3(90f, 180f, 170f);
				
				
				
				
				
				
				show_game_rate -- ;
										
										stat_go_stat.GetComponent<TextMesh>().text = alls;
										
										stat_go_new_score.active = false;
										stat_go_old_score.active = true;
										

				
				

										
										// A new best is shown, saved, and, outside Windows,
										// reported to the leaderboard after signing in again.
										if (stat_max_score < stat_cur_score) {
												stat_max_score = stat_cur_score;
												stat_go_new_score.active = true;
												stat_go_old_score.active = false;
												
												
												s_play(snd.s_new_score);
												
												
												
												ads_timer = 0f;
												
												
												if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer)
												{
													
													Social.localUser.Authenticate ((bool authenticated) => {
														
														
														Social.ReportScore(stat_max_score, leaderboardID, (bool success) => {
															
														});
														
														
														
														
														
													});
													
													
												}
												
												
												
												PlayerPrefs.SetInt ("max_score", stat_max_score);
										PlayerPrefs.Save();
										
										
										}
										
				
										// Four-digit scores get a smaller font.
										int font_add = 180;
										
										
										if (stat_cur_score > 999) {
												font_add = 130;
										}
										
										stat_go_score.GetComponent<TextMesh> ().fontSize = font_add;
										stat_go_score.GetComponent<TextMesh> ().text = stat_cur_score.ToString ();
										
										
										font_add = 150;
										
										
										if (stat_max_score > 999) {
												font_add = 110;
										}
										
										stat_go_max_score.GetComponent<TextMesh> ().fontSize = font_add;
										stat_go_max_score.GetComponent<TextMesh> ().text = stat_max_score.ToString ();
										
										stat_go_max_score2.GetComponent<TextMesh> ().text = stat_max_score.ToString ();
										
										
										
										menu_size = 5;
										
										
										// The game-over halves start off screen and close toward
										// the middle.
										menu1.transform.localPosition = new Vector3 (0, 55, 3);
										menu2.transform.localPosition = new Vector3 (0, -60, 3);
										
										
										btns.btn_checkpoint.active = false;
										
										// The checkpoint is offered only when this run passed the
										// zone it began at and the checkpoint is not already here.
										// Going further than the checkpoint needs an ad and is
										// shown only when one is ready. Going back is free and
										// moves the checkpoint back. For example, starting at 0
										// with a checkpoint at 6 and crashing in zone 4 offers to
										// overwrite zone 6.
										if (started_zone < stat_cur_zones && stat_cur_zones != checkpoint_zone) 
										{

											


											
											
											if (checkpoint_zone < stat_cur_zones) {
												
												if (Advertisement.isReady()) {
												btns.btn_checkpoint.transform.GetChild(1).GetComponent<TextMesh>().text = "Make a \n<b>CHECKPOINT?</b>";
												btns.btn_checkpoint.transform.GetChild(2).GetComponent<TextMesh>().text = "watch an ad";
													
												btns.btn_checkpoint.active = true;
												}
												
											}else{
												
												btns.btn_checkpoint.transform.GetChild(1).GetComponent<TextMesh>().text = "Overwrite \n<b>CHECKPOINT</b>";
												btns.btn_checkpoint.transform.GetChild(2).GetComponent<TextMesh>().text = "<color=#ffffff>at zone " + checkpoint_zone.ToString() + "?</color>";
											
												btns.btn_checkpoint.active = true;
												
											}
										}
									} 



						menu.active = true;
						menu1.active = true;
						menu2.active = true;

					// At the start screen, the game-over halves are hidden.
					if (_moto.rides) {
				            menu1.active = false;
				            menu2.active = false;
			}
			
				
				// While the wipe is below the middle or the bike is at the start, the game-over
				// halves slide apart. The checkpoint button is parked at x 60, from where it
				// slides in later.
				if (fon.transform.localPosition.y < 0 || _moto.rides) {
				         
					
					
					
						
					
					
						btns.btn_checkpoint.transform.localPosition = new Vector3 (60, 0.9f, 0.46f);
						
						
						
						btns.btn_rateme.GetComponent<Animator> ().Play ("none");

						if (menu1.transform.localPosition.y < 55) {
								menu1.transform.localPosition += new Vector3 (0, 1, 0) * Time.deltaTime * 80;		
						}
						
						if (menu2.transform.localPosition.y > -60) {
								menu2.transform.localPosition -= new Vector3 (0, 1, 0) * Time.deltaTime * 80;		
				}
						
						
				if (menu1.transform.localPosition.y > 55) {
						menu1.transform.localPosition = new Vector3 (0, 55, 2);		
				}
						
						if (menu2.transform.localPosition.y < -60) {
								menu2.transform.localPosition = new Vector3 (0, -60, 2);		
						}
						
						

						    
						
						
						// Start screen: the play label names the zone play resumes from, the shop
						// runs, and menu3 slides toward menu3_offs at 100 units per second,
						// snapping when it would pass it.
						if (_moto.rides) {
								menu3.active = true;	

								if (checkpoint_zone > 0) {
									btns.btn_play_checkpoint.GetComponent<TextMesh>().text = "<size=30>" + "TAP TO PLAY" + "</size>\n<b>" +"ZONE " + checkpoint_zone.ToString() + "</b>";
									}else{
									btns.btn_play_checkpoint.GetComponent<TextMesh>().text =  "<size=30>" +  "TAP TO PLAY" + "</size><size=35>\n<b>FIRST ZONE</b></size>";
									}


								control_shop ();
								
								
								if (menu3_offs < menu3.transform.localPosition.x) {
										menu3.transform.localPosition -= new Vector3 (1, 0, 0) * Time.deltaTime * 100;		
										
										
										if (menu3_offs > menu3.transform.localPosition.x) {
												menu3.transform.localPosition = new Vector3 (menu3_offs, 0, 2);		
										}
								}
								
								if (menu3_offs > menu3.transform.localPosition.x) {
										menu3.transform.localPosition += new Vector3 (1, 0, 0) * Time.deltaTime * 100;		
										
										if (menu3_offs < menu3.transform.localPosition.x) {
												menu3.transform.localPosition = new Vector3 (menu3_offs, 0, 2);		
												
										}
								}
								

								
								if (Input.GetMouseButtonDown(0)) {
										
										ray = Camera.main.ScreenPointToRay (Input.mousePosition);



									// Reset clears the best score, checkpoint, saved unlocks,
									// selected hero and upgrades, then restarts from the first
									// zone. Awake hides this button whenever Play Games is on.
									if(btns.btn_reset_score.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
									{
										busy = true;
										stat_max_score = 0;
										int font_add = 150;
										
										if (stat_max_score > 999) {
											font_add = 110;
										}
										stat_go_max_score.GetComponent<TextMesh> ().fontSize = font_add;
										
										stat_go_max_score.GetComponent<TextMesh> ().text = stat_max_score.ToString();
										stat_go_max_score2.GetComponent<TextMesh> ().text = stat_max_score.ToString();





									checkpoint_zone = 0;
									checkpoint_type = 3;
									
										PlayerPrefs.SetInt("checkpoint_zone", checkpoint_zone);
										PlayerPrefs.SetInt("checkpoint_type", checkpoint_type);
										
										game_restart();
								

										for (int i = 0; i < shop.player_on.Length; i++) {
						        				PlayerPrefs.SetInt ("shop.player_on" + i.ToString (), 0);
								}
										PlayerPrefs.SetInt("shop.cur_player", 0);





										PlayerPrefs.SetInt ("max_score", stat_max_score);
										PlayerPrefs.Save();

										Spe.lifes = 1;
										Spe.megabomb = false;
										PlayerPrefs.SetInt("Spe_lifes", Spe.lifes);
									PlayerPrefs.SetInt("Spe_megabomb", 0);


									}
									
									
									
									
									
									
									// Away from the main page, a tap starts a drag or goes back.
									// In the shop, taps in the left 35 percent of the screen
									// scroll the list. Taps in the bottom 17.5 percent, with
									// screen y counted from the bottom, return to the main page.
									// Other taps turn the hero preview.
									if (menu3_offs != 0 && !busy) {
											
											busy = true;
											
											if (Screen.width * 0.35f > Input.mousePosition.x && menu3_offs > 0) {
													
													
													
													
													
													shop.start_offset = true;
													
											} else {
													
													if (Screen.height - Screen.height * 0.825f > Input.mousePosition.y) {
															
															if (menu3_offs > 0) {
															
																unload_shop();
																		
																
																
																player.active = true;
																gr_number.active = true;	
																
															}
															
															menu3_offs = 0;
															s_play(snd.s_menubtn);
													} else {
															shop.start_twist = true;
													}
													
											}
											
											
											
											
									}
									
									
									
									
									
							




								// Help slides the menu to -20.
								if(btns.btn_help.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{
									busy = true;	
									
									menu3_offs = -20;
									
									s_play(snd.s_menubtn);
								}





								if(btns.btn_rating.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{
									busy = true;

									s_play(snd.s_menubtn);



									// The leaderboard only opens when Play Games is on.
									if(GC_on) {
										Social.ShowLeaderboardUI();
									}


								}


								// Opens the shop at +20 and builds its preview.
								if(btns.btn_awards.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{
									busy = true;
									
									s_play(snd.s_menubtn);
									menu3_offs = 20;
									
									
									load_shop();
								}







								if(btns.btn_sound.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{

									busy = true;
									
									sound_on = false;
									PlayerPrefs.SetString("sound", "off");
									PlayerPrefs.Save();
									volume = 0;
									
									s_play(snd.s_menubtn);
								}


								if(btns.btn_nosound.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{
									busy = true;
									
									sound_on = true;
									PlayerPrefs.SetString("sound", "on");
									PlayerPrefs.Save();
									volume = 1;
									
									
									s_play(snd.s_menubtn);
								}



								// In the main menu, btn_noadv turns music off and btn_story turns
								// it back on.
								if(btns.btn_noadv.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{

									busy = true;
									
									music_on = false;
									PlayerPrefs.SetString("music", "off");
									PlayerPrefs.Save();
									
									s_play(snd.s_menubtn);
								}
								
								
								if(btns.btn_story.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
								{
									busy = true;
									
									music_on = true;
									PlayerPrefs.SetString("music", "on");
									PlayerPrefs.Save();
									
									s_play(snd.s_menubtn);
								}
							
						}
								
								
								// Button pairs are refreshed every frame, so only the one matching
								// the current state is visible.
								if (!music_on) {
										GetComponent<AudioSource>().volume = 0;      
										btns.btn_noadv.active = false;
										btns.btn_story.active = true;
								} else {
										GetComponent<AudioSource>().volume = 1;      
										btns.btn_noadv.active = true;
										btns.btn_story.active = false;
								}
								
								
								if (sound_on) {
										btns.btn_nosound.active = false;
										btns.btn_sound.active = true;
								} else {
										btns.btn_nosound.active = true;
										btns.btn_sound.active = false;
								}
								



								
		}
						} else {
								// Game-over screen. After 0.75 s, FB_shot eases to its corner, or
								// to the middle at scale 15 while FB_watch_shot is set.
								if (restart > 0.75f) {


										if(!FB_watch_shot){
										FB_shot.transform.localPosition += (new Vector3(-4.54f, 0.2f, -0.64f) - FB_shot.transform.localPosition) * line_cof(15);
																
										float scale = 5.5f;
										FB_shot.transform.localScale += (new Vector3(scale, scale, scale) - FB_shot.transform.localScale) * line_cof(10);
										FB_shot.transform.localEulerAngles +=  (new Vector3(0f, 180f, 15f) - FB_shot.transform.localEulerAngles) * line_cof(7.5f);

										}else{

										
										FB_shot.transform.localPosition += (new Vector3(-1f, 0f, -1.64f) - FB_shot.transform.localPosition) * line_cof(25);
										
										float scale = 15f;
										FB_shot.transform.localScale += (new Vector3(scale, scale, scale) - FB_shot.transform.localScale) * line_cof(25);
										FB_shot.transform.localEulerAngles +=  (new Vector3(0, 180f, 00f) - FB_shot.transform.localEulerAngles) * line_cof(25);
										}


								}
							if (Input.GetMouseButtonDown(0)) {
				
										ray = Camera.main.ScreenPointToRay (Input.mousePosition);


										// Share is ignored while isProcessing is set.
										if(FB_share.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy && !isProcessing)
										{
										busy = true;

										s_play(snd.s_menubtn);


										this._FB.my_share();
										}



										// While the shot is enlarged, any tap not taken by share
										// closes it. The rate button comes back, and the
										// checkpoint is offered again under the same rules as when
										// the screen opened.
										if(FB_watch_shot && !busy)
										{
											busy = true;
											FB_watch_shot = false;
											s_play_pitch(snd.s_menubtn, 1.5f);

										FB_share.active = false;

											btns.btn_rateme.transform.position += new Vector3(100f, 0f, 0f);

										if (started_zone < stat_cur_zones && stat_cur_zones != checkpoint_zone) 
										{

											
											
											
											if (checkpoint_zone < stat_cur_zones) {
												
												if (Advertisement.isReady()) {
												btns.btn_checkpoint.active = true;
												}
												
											}else{
												
											
												btns.btn_checkpoint.active = true;
												
											}
										}
											


										


										}
				


										// A tap on the small shot enlarges it, shows share and
										// moves the rate button 100 units away.
										if(FB_shot.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy && !FB_watch_shot)
										{
											busy = true;
											FB_watch_shot = true;

										s_play_pitch(snd.s_menubtn, 1.5f);

										FB_share.active = true;

										btns.btn_rateme.transform.position -= new Vector3(100f, 0f, 0f);
									
											btns.btn_checkpoint.active = false;

										FB_share.transform.localPosition += new Vector3(2, 0, 0);

										}
										

											// Rating waits 1.5 s after the crash, then opens the
											// store page and records that the game was rated, so
											// the prompt stops.
											if(btns.btn_rateme.transform.GetChild(0).GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
											{
												busy = true;
												
												if(restart > 1.5f)
												{
													
													
													Application.OpenURL("market://details?id=YOUR_APP_ID");
													
												
													
													btns.btn_rateme.GetComponent<Animator>().Play ("none");
													s_play(snd.s_menubtn);
													
													game_rated2 = true;
													PlayerPrefs.SetInt("game_rated2", 1);
													PlayerPrefs.Save();
													
												}
												
											}
											
				

											// Checkpoint taps wait 1.3 s. Moving the checkpoint
											// further needs a finished ad; the fields are read
											// when the callback runs, and a failed or skipped ad
											// saves nothing. Moving it back happens at once. The
											// button hides either way.
											if(btns.btn_checkpoint.GetComponent<Collider>().Raycast (ray, out hit, 100.0F) && !busy)
										{
											busy = true;
											
											if(restart > 1.3f)
											{
												
												
												if(checkpoint_zone < stat_cur_zones)
												{
												
													
													Advertisement.Show(null, new ShowOptions {
														pause = true,
														resultCallback = result => {
														switch(result) {

														case ShowResult.Failed: 
														break;
														case ShowResult.Finished:
														
															checkpoint_zone = stat_cur_zones;
															checkpoint_type = _cur_zone;
															
															PlayerPrefs.SetInt("checkpoint_zone", checkpoint_zone);
															PlayerPrefs.SetInt("checkpoint_type", checkpoint_type);
															
															PlayerPrefs.Save();


														s_play_pitch(snd.take_bomb, 1.25f);
														

														
														break;
														case ShowResult.Skipped:
														break;
														}
													}});
												}else{
												checkpoint_zone = stat_cur_zones;
												checkpoint_type = _cur_zone;
												
												PlayerPrefs.SetInt("checkpoint_zone", checkpoint_zone);
												PlayerPrefs.SetInt("checkpoint_type", checkpoint_type);
												
												PlayerPrefs.Save();

												s_play_pitch(snd.take_bomb, 1.25f);
												

												}
												
												
												btns.btn_checkpoint.active = false;
												
											}
											
											
											
											
										}

								}




										// The button slides in to x 4.8 at 60 units per second,
										// and the click plays in the frame it crosses x 6.
										float checkpoint_x = btns.btn_checkpoint.transform.localPosition.x;

										if (btns.btn_checkpoint.transform.localPosition.x > 4.8f) {
										btns.btn_checkpoint.transform.localPosition -= new Vector3 (1f, 0, 0) * Time.deltaTime * 60;
								}
								
								if (btns.btn_checkpoint.transform.localPosition.x < 4.8f) {
										btns.btn_checkpoint.transform.localPosition = new Vector3 (4.8f, 0.9f, 0.46f);
								}
								
								
								if(btns.btn_checkpoint.active){
									if (checkpoint_x > 6 && btns.btn_checkpoint.transform.localPosition.x <= 6) {

										s_play_pitch(snd.s_menubtn, 1.5f);

										}
								}
							

								Vector3 menu2_pos = menu2.transform.localPosition;
								
								
								// The halves close at 80 units per second and snap at 0.
								if (restart >= 0) 
								{
										if (menu1.transform.localPosition.y > 0) {
				
												menu1.transform.localPosition -= new Vector3 (0, 1, 0) * Time.deltaTime * 80;		
										}
										
										if (menu2.transform.localPosition.y < 0) {
												menu2.transform.localPosition += new Vector3 (0, 1, 0) * Time.deltaTime * 80;		
										}
										
										if (menu1.transform.localPosition.y < 0) {
												menu1.transform.localPosition = new Vector3 (0, 0, 2);		
										}
										
										if (menu2.transform.localPosition.y > 0) {
												menu2.transform.localPosition = new Vector3 (0, 0, 2);		
										}
										
								}
								
								// The rating prompt plays in the frame menu2 crosses -25, provided
								// the countdown has run out, the game is unrated and the score is
								// over 10.
								if (menu2_pos.y < -25 && menu2.transform.localPosition.y >= -25 && show_game_rate < 1 && !game_rated2 && stat_cur_score > 10) {
										
										btns.btn_rateme.GetComponent<Animator>().Play ("Take 001");
										
										show_game_rate = 4;
								}
								
						}	
						
						
						
						// The whole menu follows menu3 sideways.
						menu.transform.localScale = new Vector3(menu_size, menu_size, 1);	
						menu.transform.localPosition = new Vector3(menu3.transform.localPosition.x, 0, 0);
						
						// The scale pop shrinks at 8 per second back to 1.
						if(restart >= 0 && !_moto.rides || _moto.rides)
						{
						
							if(menu_size > 1)
							{
								menu_size -= Time.deltaTime * 8;
							}
						
							if(menu_size < 1)
							{
								menu_size = 1;
							}
						
						}						
						
				}
		}



    /// <summary>
    /// Closes the shop by hiding its panels and destroying the preview model; the game bike is not
    /// shown again here.
    /// </summary>
    void unload_shop()
    {
        shop.get_new_hero.active = false;
        shop.button_place.active = false;
        shop.special.active = false;
        shop.get_new_upgrade.active = false;
        
        if (shop.player_model) {
            Destroy(shop.player_model);
        }
    }
    
    
    
    /// <summary>
    /// Builds the shop buttons once, at Start, under button_place, which stays hidden until
    /// load_shop. Upgrade buttons stack upward 1.15 apart, starting at 2.65. Hero buttons take
    /// their labels from player_name, so that array needs at least as many entries as buttons. Each
    /// button needs children 0 (text), 1 and 2.
    /// </summary>
    void load_shop_btns()
    {
        
        
        for (int i = 0; i < shop.spec_buttons.Length; i++) {
            
            
            shop.spec_buttons[i] = Instantiate(shop.button, new Vector3(0, 0, 0),
             Quaternion.Euler(0, 0, 0)) as GameObject;
            
            shop.spec_buttons[i].transform.parent = shop.button_place.transform;
            shop.spec_buttons[i].transform.localPosition = new Vector3(-23.5f, 1.5f + (i+1) * 1.15f, 0);
            shop.spec_buttons[i].transform.localEulerAngles = new Vector3(0, 0, 0);
            
            
            
            shop.spec_buttons[i].transform.GetChild(0).GetComponent<TextMesh>().text = string.Empty;
            
            Color def_color = new Color(0.55f, 0.35f, 0.10f, 1f);
            
            shop.spec_buttons[i].GetComponent<Renderer>().material.SetColor("_TintColor", def_color);
            shop.spec_buttons[i].transform.GetChild(2).transform.GetComponent<Renderer>().enabled = false;
        }
        
        
        
        for (int i = 0; i < shop.buttons.Length; i++) {
            
            
            shop.buttons[i] = Instantiate(shop.button, new Vector3(0, 0, 0),
             Quaternion.Euler(0, 0, 0)) as GameObject;
            
            shop.buttons[i].transform.parent = shop.button_place.transform;
            shop.buttons[i].transform.localPosition = new Vector3(-23f, 0.75f - i * 1.2f, 0);
            shop.buttons[i].transform.localEulerAngles = new Vector3(0, 0, 0);
            
            shop.buttons[i].transform.GetChild(0).GetComponent<TextMesh>().text = shop.player_name[i];
            
        }
        
        
        shop.button_place.active = false;
    }
    
    
    /// <summary>
    /// Opens the shop on the current hero. It retries ad setup if no ad is ready, resets the scroll
    /// to shop_offset_min, hides the zone label and clears the upgrade choice.
    /// </summary>
    void load_shop() {
        shop.get_new_upgrade.active = false;
        
		if(!Advertisement.isReady() && AD_on) {
			
			Advertisement.Initialize (_gameID, false);
			
			
		}


        shop.button_place.active = true;
        
        shop.shop_offset = shop.shop_offset_min;
        shop.button_place.transform.localPosition = new Vector3(0, -5f, 0);
        
        
        
        shop.cur_shop_player = shop.cur_player;
        
        gr_number.active = false;
        
        shop_reload_player();
        
        shop.cur_spe = -1;
        
        
        
        
        
    }
    
    
    /// <summary>
    /// Hides the game bike and rebuilds the preview from the cur_shop_player prefab under
    /// player_place. Its motobike is disabled so it stays still, and twist -12 gives a spin that
    /// dies away.
    /// </summary>
    void shop_reload_player()
    {
        player.active = false;
        
        if (shop.player_model) {
            Destroy(shop.player_model);
        }
        
        
        shop.player_model = Instantiate(shop.player[shop.cur_shop_player], new Vector3(0, 0, 0), 
         Quaternion.Euler(0, 0, 0)) as GameObject;
        
        motobike _tbike1 = shop.player_model.GetComponent<motobike>();
        _tbike1.enabled = false;
        
        
        shop.player_model.transform.parent = shop.player_place.transform;
        shop.player_model.transform.localPosition = new Vector3(0, 0, 0);
        shop.player_model.transform.localEulerAngles = new Vector3(0, 0, 0);
        shop.player_model.transform.localScale = new Vector3(1, 1, 1);
        shop.twist = -12;
    }
    
    
    /// <summary>
    /// Runs every start-screen frame to update the badge count; everything after the badge runs
    /// only while the shop is open.
    /// </summary>
    void control_shop()
    {

		// The badge counts one for a missing megabomb, one per missing life upgrade up to 3, and
		// one per locked hero. With 1 life, no megabomb and two locked heroes, it shows 5.
		int no_awards = 0;

		if(!Spe.megabomb)
		{
			no_awards ++;
		}
		no_awards += (3 - Spe.lifes);
		

		for (int i = 0; i < shop.buttons.Length; i++) {
			
			
			if (!shop.player_on[i]) {
				no_awards ++; 
				}
		}


		if(no_awards > 0)
		{
					btns.btn_awards.transform.GetChild(1).GetComponent<TextMesh>().text = no_awards.ToString();
				btns.btn_awards.transform.GetChild(1).gameObject.active = true;
				
			}else{
						btns.btn_awards.transform.GetChild(1).gameObject.active = false;
			
		}


        
        
        if (menu3_offs > 0) {
            
            
            
            
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            
            
            // Upgrades are shown only while the hero in play is being previewed.
            if (shop.cur_player == shop.cur_shop_player) {
                shop.special.active = true;
            } else {
                shop.special.active = false;
            }
            
            
            
            
            RaycastHit hit;
            
            
            shop_bomb bombs = shop.special.transform.GetChild(2).GetComponent<shop_bomb>();
            
            // Preview copies that include the highlighted upgrade, so the panel shows its effect;
            // they are also what a finished ad grants.
            bool Spemegabomb = Spe.megabomb;
            int Spelifes = Spe.lifes;
            
            
            
            
            
            for (int i = 0; i < shop.spec_buttons.Length; i++) {
                shop.spec_buttons[i].active = false;
            }
            
            
            
            // Visible upgrade buttons are packed from index 0: the next life first while below 3,
            // then the megabomb. With 3 lives, the megabomb takes slot 0, so spec_buttons needs at
            // least 2 entries.
            int _btnnumber = -1;
            
            
            if(Spe.lifes < 3)
            {
                _btnnumber ++;
                shop.spec_buttons[_btnnumber].active = true;
                
                shop.spec_buttons[_btnnumber].transform.GetChild(0).GetComponent<TextMesh>().text = string.Empty;
                
                shop.spec_buttons[_btnnumber].transform.GetChild(0).GetComponent<TextMesh>().text = (Spe.lifes + 1).ToString() + " extra lives";
                if (shop.cur_spe == _btnnumber) {
                    Spelifes ++;
                }
            }
            
            
            
            if(!Spe.megabomb)
            {
                _btnnumber ++;
                shop.spec_buttons[_btnnumber].active = true;
                shop.spec_buttons[_btnnumber].transform.GetChild(0).GetComponent<TextMesh>().text = "Mega Bomb";
                
                if (shop.cur_spe == _btnnumber) {
                    Spemegabomb = true;
                }
                
            }
            
            
            
            
            
            
            
            
            
            
       
            
            float spec_count = 0;
            for (int i = 0; i < shop.spec_buttons.Length; i++) {
                if (shop.spec_buttons[i].active) {
                    spec_count ++;
                }
            }
            
            
            // Each visible upgrade lowers the scroll minimum by 1.25.
            shop.shop_offset_min = shop.shop_offset_max - spec_count * 1.25f;
            
            
            
            
            
            for (int i = 0; i < shop.spec_buttons.Length; i++) {
                
                if (shop.spec_buttons[i].active) {
                    
                    
                    // Selecting an upgrade moves get_new_upgrade down 0.75 when the choice
                    // changes, and again when an ad is ready, which also shows it. It also returns
                    // the preview to the hero in play.
                    if(Input.GetMouseButtonDown(0) && !busy && shop.spec_buttons[i].GetComponent<Collider>().Raycast(ray, out hit, 100.0f) && !busy)
                    {
                        
                        busy = true;
                        
                        
                        if (shop.cur_spe != i) {
                            shop.get_new_upgrade.transform.localPosition -= new Vector3(0, 0.75f, 0);
                        }
                        
                        shop.cur_spe = i;
                        s_play(snd.s_menubtn);
                        
                        
                        if (Advertisement.isReady()) {
                            shop.get_new_upgrade.active = true;
                            shop.get_new_upgrade.transform.localPosition -= new Vector3(0, 0.75f, 0);
                        }
                        
                        
                        
                        if(shop.cur_shop_player != shop.cur_player)
                        {
                            shop.cur_shop_player = shop.cur_player;
                            shop_reload_player();
                        }
                        
                        
                       
                        shop.get_new_hero.active = false;
                        
                        
                    }	
                    
                    
                    
                    // The selected button sits 0.5 further right.
                    if (shop.cur_spe == i) {
                        shop.spec_buttons[i].transform.localPosition = new Vector3(-23, 1.5f + (i+1) * 1.15f, 0);
                        
                    } else {
                        shop.spec_buttons[i].transform.localPosition = new Vector3(-23.5f, 1.5f + (i+1) * 1.15f, 0);
                    }
                }
                
            }
            
            
            
            
            
            
            if (shop.special.active) {
                
                
                // Buying the highlighted upgrade needs a ready ad; without one, nothing is shown,
                // but busy is still set so the tap goes no further.
                if (Input.GetMouseButtonDown(0) && !busy)
                if (shop.get_new_upgrade.GetComponent<Collider>().Raycast(ray, out hit, 100.0f) && !busy) {
                    
                    
                    
                    if (Advertisement.isReady()) {
                        Advertisement.Show(null, new ShowOptions {
                            pause = true,
                            resultCallback = result => {
                            switch(result) {
                                
                            case ShowResult.Failed: 
                                break;
                            case ShowResult.Finished:
                                
                                // Spemegabomb and Spelifes were captured when the button was
                                // tapped, so the upgrade chosen then is granted when the ad
                                // finishes, even if the selection changed meanwhile. Only a true
                                // megabomb is written to PlayerPrefs.
                                Spe.megabomb = Spemegabomb;
                                Spe.lifes = Spelifes;
                                shop.cur_spe = -1;
                                PlayerPrefs.SetInt("Spe_lifes", Spe.lifes);
                                
                                if(Spe.megabomb)
                                {
                                    PlayerPrefs.SetInt("Spe_megabomb", 1);
                                }
                                
                                shop.get_new_upgrade.active = false;
                                

                                s_play_pitch(snd.take_bomb, 1.25f);
                                
                                break;
                            case ShowResult.Skipped:
                                break;
                            }
                        }});
                    }
                    
                    
                    
                    
                    busy = true;
                    
                }
                
                
                
                
                // The panel shows the previewed result.
                bombs.extra = Spemegabomb;
                shop.special.transform.GetChild(0).GetComponent<TextMesh>().text = Spelifes.ToString();
                }
            
            

            
          
            
            
            // The no-ad notice shows when no ad is ready and either an upgrade is selected or a
            // locked hero is previewed; && binds tighter than ||.
            if (shop.cur_spe > -1 && !Advertisement.isReady() ||
             (!Advertisement.isReady() && !shop.player_on[shop.cur_shop_player])) {
                shop.no_ad.active = true;
            } else {
                shop.no_ad.active = false;
            }
            
            
            
            
            // The list scroll eases toward the clamped target.
            float offs = shop.button_place.transform.localPosition.y;
            
            
            if (shop.shop_offset_min > shop.shop_offset) {
                shop.shop_offset = shop.shop_offset_min;
            }
            
            if (shop.shop_offset_max < shop.shop_offset) {
                shop.shop_offset = shop.shop_offset_max;
            }
            
            offs += (shop.shop_offset - offs) * line_cof(10);
            shop.button_place.transform.localPosition = new Vector3(0, offs, 0);
            
            
            // Spin speed decays toward 0 with line_cof(10).
            shop.player_model.transform.localEulerAngles += new Vector3(0, shop.twist * Time.deltaTime * 50, 0);
            shop.twist += (0 - shop.twist) * line_cof(10);
            
            
            
            // Drags end when the button is released.
            if (!Input.GetMouseButton(0)) {
                
                shop.start_twist = false;
                shop.start_offset = false;
                
            }
            
            
            
            // Dragging scrolls the list by vertical mouse movement.
            if (shop.start_offset) {
                shop.shop_offset += Input.GetAxis("Mouse Y") * Time.deltaTime * 25;
            }
            
            
            
            
            
            // Only unlocked heroes can be turned by dragging.
            if (shop.player_on[shop.cur_shop_player]) {
                
                if (shop.start_twist) {
                    shop.twist -= Input.GetAxis("Mouse X") * Time.deltaTime * 100;
                }
                
                
                shop.get_new_hero.active = false;
                
            } else {
                
                
                // Unlocks a hero by ad. On Finished, the hero is unlocked, selected, saved and
                // loaded into play, but kept hidden while the shop is open. This button is only
                // shown when an ad was ready.
                if (Input.GetMouseButtonDown(0) && !busy)
                if (shop.get_new_hero.GetComponent<Collider>().Raycast(ray, out hit, 100.0f) && !busy) {
                    
                    
                    
                    
                    
                        Advertisement.Show(null, new ShowOptions {
                            pause = true,
                            resultCallback = result => {
                            switch(result) {
                                
                            case ShowResult.Failed: 
                                break;
                            case ShowResult.Finished:
                                
                                
                                shop.player_on[shop.cur_shop_player] = true;
                                PlayerPrefs.SetInt("shop.player_on" + shop.cur_shop_player.ToString(), 1);
                                
                                shop.cur_player = shop.cur_shop_player;
                                PlayerPrefs.SetInt("shop.cur_player", shop.cur_player);

                                PlayerPrefs.Save();
                                
                                load_player();
                                player.active = false;
                                

                                s_play_pitch(snd.take_bomb, 1.25f);

                                break;
                            case ShowResult.Skipped:
                                break;
                            }
                        }});
                    
                    
                    busy = true;
                }
                
            }
            
            
            
            
            
            // Child 2 marks the hero in play and child 1 the lock. Heroes sit 1.15 apart, ending
            // at 1.2: with 4 heroes, y runs -2.25, -1.1, 0.05, 1.2.
            for (int i = 0; i < shop.buttons.Length; i++) {
                
                
                if (shop.cur_player == i) {
                    shop.buttons[i].transform.GetChild(2).transform.GetComponent<Renderer>().enabled = true;
                } else {
                    shop.buttons[i].transform.GetChild(2).transform.GetComponent<Renderer>().enabled = false;
                }
                
                
                if (!shop.player_on[i]) {
                    shop.buttons[i].transform.GetChild(1).transform.GetComponent<Renderer>().enabled = true;
                } else {
                    shop.buttons[i].transform.GetChild(1).transform.GetComponent<Renderer>().enabled = false;
                }
                
                float buttonposy = 2.35f - shop.buttons.Length * 1.15f + i * 1.15f;
                
                
                
                if (shop.cur_shop_player == i) {
                    shop.buttons[i].transform.localPosition = new Vector3(-23, buttonposy, 0);
                    
                } else {
                    shop.buttons[i].transform.localPosition = new Vector3(-23.5f, buttonposy, 0);
                }
                
                
                // Tapping a hero clears the upgrade choice. Switching to an unlocked hero selects
                // and saves it and rebuilds the game bike hidden. For a locked hero, the unlock
                // button appears only when an ad is ready.
                if(Input.GetMouseButtonDown(0) && !busy && shop.buttons[i].GetComponent<Collider>().Raycast(ray, out hit, 100.0f) && !busy)
                {
                    
                    busy = true;
                    
                    
                    
                    shop.cur_spe = -1;
                    shop.get_new_upgrade.active = false;
                    
                    
                    
                    if (shop.cur_shop_player != i) {
                        s_play(snd.s_menubtn);
                        shop.cur_shop_player = i;
                        shop_reload_player();
                        
                        
                        if (shop.player_on[shop.cur_shop_player]) {
                            
                            shop.get_new_hero.active = false;
                            
                            shop.cur_player = shop.cur_shop_player;
                            PlayerPrefs.SetInt("shop.cur_player", shop.cur_player);
                            PlayerPrefs.Save();
                            
                            load_player();
                            player.active = false;
                            
                            
                        } else if (Advertisement.isReady()) {
                            
                            shop.get_new_hero.active = true;
                            shop.get_new_hero.transform.localPosition += new Vector3(2, 0, 0);
                            
                        }
                        
                        
                    }
                }
            }
            
        }
    }
    
    
    
    /// <summary>
    /// Moves the lava walls. After lava_timer runs out, and while riding, lava_border moves toward
    /// Set_lava_border at 1 unit per second, and the walls sit 2 units outside it.
    /// </summary>
    void control_lava()
    {
        
        
        
        if (lava_timer <= 0 && _moto.rides) {
            
            if (lava_border < Set_lava_border) {
                lava_border += Time.deltaTime;
            }
            
            if (lava_border > Set_lava_border) {
                lava_border -= Time.deltaTime;
            }
            
        } else {
            
            lava_timer -= Time.deltaTime;
            
        }
        
        
        
        
        if (lava_border < 2) {
            lava_border = 2;
        }
        if (lava_border > 8.5f) {
            lava_border = 8.5f;
        }
        
        
        
        
        
        // The lava object hops 10 units ahead at a time to stay with the player.
        if (gr_lava.transform.position.x < player.transform.position.x
         ) {
            gr_lava.transform.position += new Vector3(10, 0, 0);
        }
        
        
        
        
        
        gr_lava.transform.Find("lava2").transform.localPosition = new Vector3(0, 0.2f, lava_border + 2);
        gr_lava.transform.Find("lava1").transform.localPosition = new Vector3(0, 0.2f, -(lava_border + 2));
        
        
        // The extra layers ease behind the walls at line_cof(1), so they lag when the width
        // changes.
        gr_lava.transform.Find("lava2_add").transform.localPosition += (
         new Vector3(0, 0.15f, lava_border + 1.85f) - gr_lava.transform.Find("lava2_add").transform.localPosition) * line_cof(1);
        gr_lava.transform.Find("lava1_add").transform.localPosition += (
         new Vector3(0, 0.15f, -(lava_border + 1.85f)) - gr_lava.transform.Find("lava1_add").transform.localPosition) * line_cof(1);
        
        
        
    }
    
    
    
    
    
    
    /// <summary>
    /// Updates every object tagged skelet. Live ones face the camera yaw, scroll their flag, and
    /// die on coming within 0.75 of any object tagged bike. Dead ones sink 2.5 units per second
    /// while spinning, until they are below -0.1.
    /// </summary>
    void control_skelets()
    {
        
        
        if (skelet_on) {
            
            
            GameObject[] _skelets = GameObject.FindGameObjectsWithTag("skelet");
            
            foreach (GameObject _skelet in _skelets) {
                
                if (_skelet.GetComponent<Renderer>().enabled) {
                    
                    
                    _skelet.transform.eulerAngles = new Vector3(0, cam.transform.eulerAngles.y, 0);
                    
                    
                    GameObject flag = _skelet.transform.Find("flag_mesh").gameObject;
                    
                    if (flag) {
                        float offx = flag.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
                        
                        offx -= Time.deltaTime;
                        if (offx < 0) {
                            offx ++;
                        }
                        
                        flag.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offx, 0));
                    }
                    
                    
                    GameObject[] _bikes = GameObject.FindGameObjectsWithTag("bike");
                    
                    
                    foreach (GameObject _bike in _bikes) {
                        
                        if ((_skelet.transform.position - _bike.transform.position).magnitude < 0.75f) {
                            
                            kill_skelet(_skelet);
                            break;
                        }
                    }
                    
                    
                    
                    
                } else {
                    if (_skelet.transform.position.y > -0.1f) {
                        
                        
                        GameObject flag = _skelet.transform.Find("flag_mesh").gameObject;
                        
                        if (flag) {
                            float offx = flag.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
                            
                            offx -= Time.deltaTime * 4;
                            if (offx < 0) {
                                offx ++;
                            }
                            
                            flag.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offx, 0));
                        }
                        
                        
                        _skelet.transform.position -= new Vector3(0, 2.5f, 0) * Time.deltaTime;
                        _skelet.transform.eulerAngles += new Vector3(0, -130, 0) * Time.deltaTime;
                    }
                }
                
            }
        }
        
    }
    
    
    
    /// <summary>
    /// Kills a skeleton. Particles spawn on its plane, so moving the plane removes them; its
    /// renderer and shadow are hidden, and it tilts 20 degrees. The combo window reopens, and
    /// points count only while riding. Pitch rises 0.1 per combo kill, reaching 1.25 on the fifth.
    /// </summary>
    void kill_skelet(GameObject skelet)
    {
        
        
        GameObject _skelet = Instantiate(skelet_prts, skelet.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
        
        _skelet.transform.parent = skelet.transform.parent;
        
        skelet.GetComponent<Renderer>().enabled = false;
        
        skelet.transform.eulerAngles = new Vector3(20, cam.transform.eulerAngles.y, 0);
        
        
        
        skelet.transform.Find("shadow").gameObject.GetComponent<Renderer>().enabled = false;
        
        
        
        sc_kill_timet = 0.5f;
        kill_combo ++;
        
        
        if (_moto.rides) {
            skelet_counter.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 1));
            
            stat_cur_score ++;
            stat_cur_skeletons++;
        }
        
        s_play_pitch(snd.hit_skelet, 0.75f + kill_combo * 0.1f);
    }
    
    
    
    /// <summary>
    /// Spreads a new plane's spawning over frames using GO_timer: the boss and the back half of the
    /// shared decor at frame 1, the front half at 5, zone decor at 20, oil at 25, a heart at 26 and
    /// skeletons at 30. Nothing spawns while turn_timer is 4.5 or more, yet the counter keeps
    /// running, so any stage passed in that time is skipped for that plane.
    /// </summary>
    void GO_updater()
    {
        
        if (GO_timer > 0) {
            
            
            if(turn_timer < 4.5f)
            {
                
                
                // The boss appears on the first frame of a plane in a boss zone, when none is
                // alive.
                if (GO_timer == 1 && to_boss < 1 && !boss) {
                    
                    boss = Instantiate(boss_source, GO_obj.transform.position - new Vector3(0, 0, 0),
                     Quaternion.Euler(0, 90, 0)) as GameObject;
                    
                    
                    motobike bike1 = boss.GetComponent<motobike>();
                    bike1.god = true;
                    
                }
                
                
                
                
                // Shared decor and skeletons are left out of boss zones.
                if(to_boss > 0)
                {
                    if (GO_timer == 1 || GO_timer == 5) {
                        update_universal_decor(GO_obj, _cur_zone);
                    }
                }
                
                
                
                if(GO_timer == 20)
                {
                    update_decor (GO_obj, _cur_zone);
                }
                
                
                
                
                
                
                if(GO_timer == 25)
                {
                    update_oil(GO_obj);
                }
                
                
                
                
                
                if(GO_timer == 26)
                {
                    update_heart(GO_obj);
                }
                
                
                
                
                
                
                if (GO_timer == 30 && to_boss > 0) {
                    update_skelets(GO_obj, _cur_zone);
                }
                
                
                
                
            }
            
            
            GO_timer ++;
            
            
            
            
        }
        
    }
    
    
    
    
    /// <summary>
    /// A heart is placed on the third plane of a zone (part 2) once to_heart has reached
    /// heart_dist. It sits 6 markers behind the write position, inside the 20 markers just written;
    /// with path_cur 0 it uses marker 34.
    /// </summary>
    void update_heart(GameObject Gr_plane)
    {
        
        
        if (to_heart >= heart_dist && _cur_zone_part == 2) {
            to_heart = 0;
            
            int path_cor = path_cur - 6;
            
            if (path_cor < 0) {
                path_cor += 40;
            }
            
            GameObject _heart = Instantiate(player_heart_src, paths[path_cor].transform.position + new Vector3(0, 0.75f, 0), 
             Quaternion.Euler(315, 45, 180)) as GameObject;
            
            _heart.transform.parent = Gr_plane.transform;
        }
        
    }
    
    
    
    
    
    /// <summary>
    /// Skeletons line the path on parts 1 and 2 of a zone. 15 slots start 16 markers back, at the
    /// 5th of this plane's 20 markers, so path_cur 20 gives marker 4. Slots 5 to 9 stay empty,
    /// giving two rows of 5, and part 2 gets only the first row.
    /// </summary>
    void update_skelets(GameObject Gr_plane, int _zone)
    {
        bool isSkeletZone = false;
        
        if (_cur_zone_part == 1 || _cur_zone_part == 2) {
            isSkeletZone = true;
        }
        
        
        if (skelet_on && isSkeletZone) {
            
            int skel_count = 15;
            int path_cor = path_cur - 16;
            
            
            if (_cur_zone_part == 2) {
                skel_count = 5;
            }
            
            
            if (path_cor < 0) {
                path_cor += 40;
            }
            
            
            
            for (int i = 0; i < skel_count; i++) {
                
                if (i < 5 || i > 9) {
                    GameObject _skelet = Instantiate(skelet, paths[path_cor].transform.position + 
                     new Vector3(0, 0.55f, 0), Quaternion.Euler(0, 90, 0)) as GameObject;
                    
                    
                    // The texture offsets pick one of 4 × 2 cells.
                    _skelet.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(UnityEngine.Random.Range(0, 4) * 0.25f,
                     UnityEngine.Random.Range(0, 2) * 0.5f));
                    
                    _skelet.transform.parent = Gr_plane.transform;
                    
                    
                    
                    // Only the last skeleton of each row keeps its flag.
                    if (!(i == 4 || i == 14)) {
                        
                        _skelet.transform.Find("flag_mesh").gameObject.active = false;
                    }
                    
                }
                
                path_cor ++;
                
                if (path_cor > 39) {
                    path_cor = 0;
                }
                
            }
            
        }
        
    }
    
    
    
    /// <summary>
    /// Moves planes ahead. Once the player is 17 units past a plane, it moves 40 ahead with its
    /// children destroyed, and the zone part advances; when the part reaches zone_length, the zone
    /// ends. The plane is then coloured, the path is extended and staged spawning starts.
    /// </summary>
    void control_gr_planes()
    {
        
        foreach (GameObject gr_plane in gr_planes) {
            
            if (gr_plane.transform.position.x < player.transform.position.x - 17f) {
                _cur_zone_part ++;
                
                
                // In a boss zone the part is pinned at 2, so the zone cannot reach zone_length
                // until the boss is passed.
                if (to_boss <= 0) {
                    _cur_zone_part = 2;
                }
                
                if (_cur_zone_part == zone_length) {
                    
                    to_heart ++;
                    to_boss --;
                    
                    
                    // Boss zones open with a wide strip of 6.
                    if (to_boss <= 0) {
                        Set_lava_border = 6;
                        lava_timer = 2;
                    }
                    
                    
                    
                    stat_cur_zones ++;
                    
                    
                    _cur_zone_part = 0;
                    
                    _old_zone = _cur_zone;
                    
                    
                    
                    // Stops the next zone from equalling the current one before stepping to it.
                    // The new next zone is 1 to 3 steps on, wrapping within 0 to 4, so zone 4 plus
                    // 2 gives 1.
                    if (_cur_zone == _next_zone) {
                        _next_zone ++;
                        
                        if (_next_zone > 4) {
                            _next_zone -= 5;
                        }
                    }
                    
                    
                    _cur_zone = _next_zone;
                    
                    _next_zone += UnityEngine.Random.Range(1, 4);
                    
                    if (_next_zone > 4) {
                        _next_zone -= 5;
                    }
                    
                }
                
                
                foreach( Transform child in gr_plane.transform)
                {
                    Destroy(child.gameObject);
                    
                }
                
                
                
                
                gr_plane.transform.position += new Vector3(40, 0, 0);
                
                gr_plane.GetComponent<Renderer>().material.SetColor("_Color2", zone_color[_cur_zone]);
                
                
                
                
                
                // The first plane of a zone blends from the old zone's colour.
                if (_cur_zone_part == 0) {
                    gr_plane.GetComponent<Renderer>().material.SetColor("_Color1", zone_color[_old_zone]);
                    
                    
                    float cam2ang_old = cam2ang;
                    
                    
                    if (turn_cam_on) {
                        // Random.Range(0, 3) - 1 gives -1, 0 or 1, so two times in three the
                        // camera turns 90 degrees left or right.
                        cam2ang += (UnityEngine.Random.Range(0, 3) - 1) * 90;
                    }
                    
                    
                    
                    
                    if (cam2ang_old != cam2ang) {
                        turn_timer = 6;
                    }
                    
                    
                    
                    // Outside boss zones, each zone picks a strip half-width of 2.4, 4.2 or 6,
                    // applied after 2 seconds.
                    if (to_boss > 0) {
                        
                        int rnd = UnityEngine.Random.Range(0, 3);
                        
                        if (rnd == 0) {
                            Set_lava_border = 2.4f;
                            lava_timer = 2;
                        }
                        
                        if (rnd == 1) {
                            Set_lava_border = 4.2f;
                            lava_timer = 2;
                        }
                        
                        if (rnd == 2) {
                            Set_lava_border = 6;
                            lava_timer = 2;
                        }
                        
                        
                    }
                    
                    
                    
                } else {
                    gr_plane.GetComponent<Renderer>().material.SetColor("_Color1", zone_color[_cur_zone]);
                }
                
                
                if (_cur_zone_part == 0) {
                    gr_number.transform.position = gr_plane.transform.position;
                    gr_number.transform.eulerAngles = new Vector3(90, cam2ang - 45, 0);
                    
                    if (to_boss > 0) {
                        gr_number.GetComponent<TextMesh>().text = "ZONE " + stat_cur_zones.ToString();
                    } else {
                        gr_number.GetComponent<TextMesh>().text = "ZONE " + stat_cur_zones.ToString()
                         + "\n" + "BOSS " + (stat_cur_boss + 1).ToString();
                    }
                }
                
                
                
                
                
                
                update_path(gr_plane);
                // Restarts staged spawning on this plane.
                GO_timer = 1;
                GO_obj = gr_plane;
            }
        }
    }
    
    /// <summary>
    /// Places oil patches: a random count from 0 up to the bosses beaten, capped at 17, so none
    /// appear before the first boss, and 3 bosses give 0 to 3. Each patch lands within 7 units of
    /// the plane centre and is pushed sideways until it is 2.5 from the path.
    /// </summary>
    void update_oil(GameObject gr_plane)
    {
        
        if (oil_on) {
            int _OIL_count = UnityEngine.Random.Range(0, 5);
            
            
            int _count = 1 + stat_cur_boss;
            if (_count > 18) {
                _count = 18;
            }
            
            _OIL_count = UnityEngine.Random.Range(0, _count);
            
            
            
            
            if (_OIL_count > 0) {
                
                
                for (int i = 0; i < _OIL_count; i++) {
                    
                    GameObject _OIL = add_OIL(gr_plane.transform.position + new Vector3(UnityEngine.Random.Range(-7f, 7f), 0.01f, UnityEngine
                    .Random.Range(-7f, 7f)));
                    
                    
                    _OIL.transform.parent = gr_plane.transform;
                    
                    _OIL.transform.position = new Vector3(_OIL.transform.position.x, 0.01f, _OIL.transform.position.z);
                    
                    
                    float cur_path = find_z_path(_OIL.transform.position.x);
                    
                    if (Mathf.Abs(cur_path - _OIL.transform.position.z) < 2.5f) {
                        
                        if (cur_path > _OIL.transform.position.z) {
                            _OIL.transform.position -= new Vector3(0, 0, 2.5f - Mathf.Abs(cur_path - _OIL.transform.position.z));
                        } else {
                            _OIL.transform.position += new Vector3(0, 0, 2.5f - Mathf.Abs(cur_path - _OIL.transform.position.z));
                        }
                        
                        
                        
                        
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    
    /// <summary>
    /// Places shared decor. Each of 9 slots along x (-9 to -1 at frame 1, 0 to 8 at frame 5) gets a
    /// piece with chance add/10, where add is 3 plus half the bosses beaten, at most 8. Gates snap
    /// to the path and face along its slope, and the next 4 rolls that pass after a gate skip any
    /// gate they draw. While turn_timer is positive, slot -9 always places universal_decor[1] two
    /// units further back on the centre line and calls dstr on its decor2path.
    /// </summary>
    void update_universal_decor(GameObject Gr_plane, int _zone)
    {
        
        if(universal_decor_on && universal_decor.Length > 0)
        {
            
            int add = 3 + (int)(stat_cur_boss * 0.5f);
            if(add > 8)
            {
                add = 8;
            }
            
            
            
            
            
            
            int GateCount = 0;
            
            
            bool TurnCam = false;
            
            if(turn_timer > 0)
            {
                TurnCam = true;
            }
            
            
            
            int from = 0;
            int _to = 9;
            
            
            if(GO_timer == 1)
            {
                from = -9;
                _to = 0;
            }
            
            
            
            for (int i = from; i < _to; i++) {
                
                
                
                if(UnityEngine.Random.Range(0, 10) < add || (TurnCam && i == -9)){
                    
                    
                    Vector3 pos = Gr_plane.transform.position + new Vector3(i, 0 ,
                     UnityEngine.Random.Range(-Set_lava_border, Set_lava_border));
                    
                    int rnd = UnityEngine.Random.Range(0, universal_decor.Length);
                    
                    bool add_this_decor = false;
                    
                    
                    if(GateCount > 0)
                    {
                        if(universal_decor[rnd].name == "universal_gates")
                        {
                            add_this_decor = true;
                        }
                        
                        GateCount --;
                    }
                    
                    
                    if(TurnCam && i == -9)
                    {
                        
                        pos = Gr_plane.transform.position + new Vector3(i-2, 0, 0);
                        
                        add_this_decor = false;
                        
                        rnd = 1;
                        
                    }
                    
                    
                    
                    
                    if (!add_this_decor) {
                        
                        
                        
                        GameObject _Universal_decor = Instantiate(universal_decor[rnd], pos, Quaternion.Euler(-90, 
                         UnityEngine.Random.Range(0, 4) * 90, 0)) as GameObject;
                        
                        _Universal_decor.transform.parent = Gr_plane.transform;
                        _Universal_decor.GetComponent<Renderer>().material.SetColor("_Color", zone_color[_zone]);
                        
                        
                        
                        if(_Universal_decor.name == "universal_gates(Clone)")
                        {
                            float ori = -45;
                            
                            if(find_z_path(_Universal_decor.transform.position.x + 1.5f) < 
                             find_z_path(_Universal_decor.transform.position.x - 1.5f))
                            {
                                ori = 45;
                            }
                            
                            
                            _Universal_decor.transform.eulerAngles = new Vector3(-90, UnityEngine.Random.Range(0, 2) * 90 + ori, 0);
                            _Universal_decor.transform.position = new Vector3(_Universal_decor.transform.position.x
                             , _Universal_decor.transform.position.y
                             , find_z_path(_Universal_decor.transform.position.x) );
                            
                            GateCount = 4;
                        }
                        
                        
                        if(TurnCam && i == -9)
                        {
                            decor2path d = _Universal_decor.GetComponent<decor2path>();
                            d.dstr();
                        }
                        
                        
                        
                        
                        
                    }
                    
                    
                }
                
            }
            
        }
        
    }
    
    
    /// <summary>
    /// Places zone decor: 4 plus the bosses beaten, at most 30. A boss zone gets fewer, 1 + 0.75 ×
    /// bosses, placed 2 or more from the centre so the middle stays open. A piece is dropped when
    /// it is within 2.5 of any block-tagged object or 1.25 of a path marker; meteorit pieces skip
    /// the block check but appear only one time in five.
    /// </summary>
    void update_decor(GameObject Gr_plane, int _zone)
    {
        
        
        if(decor_on)
        {
            
            int _zone_decor_count = 4 + stat_cur_boss;
            
            
            if(to_boss <= 0)
            {
                _zone_decor_count = 1 + (int)(stat_cur_boss * 0.75f);
            }
            
            
            
            
            
            
            
            if (_zone_decor_count > 30) {
                _zone_decor_count = 30;
            }
            
            
            
            for (int i = 0; i < _zone_decor_count; i++) {
                
                
                
                
                
                int rnd = UnityEngine.Random.Range(0, zone[_zone].decor.Length);
                
                
                
                
                
                
                Vector3 pos = Gr_plane.transform.position + new Vector3(UnityEngine.Random.Range(-9.5f, 9.5f), 0,UnityEngine.Random.Range(-Set_lava_border, Set_lava_border));
                
                
                if(to_boss <= 0)
                {
                    pos = Gr_plane.transform.position + new Vector3(UnityEngine.Random.Range(-9.5f, 9.5f), 0,UnityEngine.Random.Range(2f, Set_lava_border));
                    
                    if(UnityEngine.Random.Range(0, 2) == 0)
                    {
                        pos = new Vector3(pos.x, pos.y, -pos.z);
                    }
                }
                
                
                
                bool create_new = true;
                
                
                
                if (create_new) {
                    
                    GameObject[] _blocks = GameObject.FindGameObjectsWithTag("block");
                    
                    
                    foreach (GameObject _block in _blocks) {
                        
                        if (((_block.transform.position - pos).magnitude < 2.5f)) {
                            create_new = false;
                            break;
                        }
                        
                    }
                    
                }
                
                
                if (zone[_zone].decor[rnd].name == "meteorit") {
                    if (UnityEngine.Random.Range(0, 5) == 1) {
                        create_new = true;
                    } else {
                        create_new = false;
                    }
                }
                
                
                if (create_new)
                {
                    for(int q = 0; q < 40; q++)
                    {
                        if ((paths[q].transform.position - pos).magnitude < 1.25f) {
                            create_new = false;
                            break;
                        }
                    }
                }
                
                
                
                if (create_new) {
                    GameObject _zone_decor = Instantiate(zone[_zone].decor[rnd], pos, Quaternion.Euler(-90, 
                     UnityEngine.Random.Range(0, 4) * 90 + 45, 0)) as GameObject;
                    
                    
                    _zone_decor.transform.parent = Gr_plane.transform;
                    
                    
                }
                
            }
            
        }
    }
    
    
    /// <summary>
    /// Returns the z of the first marker, in ring order, within 1 unit of x, or 0 when none is.
    /// </summary>
    public float find_z_path(float x)
    {
        
        for(int i = 0; i < 40; i++)
        {
            if(Mathf.Abs(paths[i].transform.position.x - x) < 1)
            {
                return  paths[i].transform.position.z;
            }
        }
        
        return 0;
    }
    
    
    
    /// <summary>
    /// Writes 20 path markers for a plane at x offsets -10 to 9 as a random walk in z. Each step
    /// has a 1-in-5 chance to reverse. It is forced back when 1.5 from the strip edge, steered
    /// toward ±2 at the first three markers, and steered toward 0 during a fresh turn. The step
    /// eases halfway toward ±1, so reversing from 1 gives steps of 0, -0.5 and -0.75.
    /// </summary>
    void update_path(GameObject Gr_plane)
    {
        
        for (int i = -10; i < 10; i++) {
            if (UnityEngine.Random.Range(0, 5) == 0) {
                path_minus *= -1;
            }
            
            
            if (path_z > Set_lava_border - 1.5f) {
                path_minus = -1;
            }
            
            if (path_z < -Set_lava_border + 1.5f) {
                path_minus = 1;
            }
            
            
            
            
            
            
            if (i < -7 || i > 15) {
                if (path_z > 2) {
                    path_minus = -1;
                }
                if (path_z < -2) {
                    path_minus = 1;
                }
            }
            
            
            
            if (turn_timer > 5) {
                if (path_z > 0) {
                    path_minus = -1;
                }
                if (path_z < 0) {
                    path_minus = 1;
                }
            }
            
            
            
            
            if (part_oil <= 0) {
                path_minus_go += (path_minus - path_minus_go) * 0.5f;
                
            } else {
                path_minus_go += (path_minus - path_minus_go) * 0.3f;
                part_oil -= 0.2f;
            }
            
            
            
            path_z += path_minus_go;
            
            
            
            
            paths[path_cur].transform.position = Gr_plane.transform.position + new Vector3(i, 0, path_z);
            // Markers face along the path, at -45 degrees per unit of step.
            paths[path_cur].transform.eulerAngles = new Vector3(0, path_minus_go * -45, 0);
            
            
            
            path_cur ++;
            
            if (path_cur > 39) {
                path_cur = 0;
            }
            
        }
        
    }
    
    
    /// <summary>
    /// Oil lies flat at one of four diagonal angles.
    /// </summary>
    private GameObject add_OIL(Vector3 Pos)
    {
        
        GameObject _OIL = Instantiate(OIL, Pos, Quaternion.Euler(0, 0, 0)) as GameObject;
        _OIL.transform.eulerAngles = new Vector3(90, UnityEngine.Random.Range(0, 4) * 90 + 45, 0);
        
        return _OIL;
        
        
    }
    
    
    
    
    
    /// <summary>
    /// Handles player input and state each frame, unless a handler has already taken the tap.
    /// </summary>
    void control_player()
    {
        
        if (player && !busy) {
            
            
            // God mode comes from the inspector or from carrying the revive trail. While it is on,
            // the bike turns back diagonally 1 unit from the lava.
            _moto.god = god_on;
            
            if(_moto.hearts_trail)
            {
                _moto.god = true;
            }
            
            
            
            
            if (god_on || _moto.god) {
                if (player.transform.position.z < -lava_border + 1) {
                    _moto.move_to_angle = 45;
                }
                
                if (player.transform.position.z > lava_border - 1) {
                    _moto.move_to_angle = 135;
                }
            }
            
            
            // A bomb held for 4 seconds is dropped onto the current plane and set off on the
            // player, which also kills the bike.
            if (_moto.bomb) {
                
                if (player_take_bomb < 4) {
                    player_take_bomb += Time.deltaTime;
                } else {
                    
                    
                    _moto.bomb.transform.parent = GO_obj.transform;
                    
                    
                    bomb bombs = _moto.bomb.GetComponent<bomb>();

					_moto.bomb = null;

                    bombs.hit_npc = player;
                    
                    bombs._bang();
                    
                    _moto.kill(new Vector3());
                    
                }
                
            } else {
                player_take_bomb = 0;
            }
            
            
            
            
            if (_moto.rides) {
                
                restart = -0.1f;
                
            } else if (restart < 10) {
                restart += Time.deltaTime;
            }
            
            
            
            
            // While riding, a tap turns the bike 90 degrees. With a bomb held for at least 1 s,
            // and not at the start, it instead throws the bomb toward the boss at the arrow's yaw
            // and turns.
            if (Input.GetMouseButtonDown(0)) {
                if (_moto.rides) {
                    if (!_moto.bomb) {
                        _moto.move_to_angle += 90;
                        
                        
                        s_play(snd.s_turn_angle);
                        
                    } else if(!_moto.stay && player_take_bomb >= 1)
                    {
                        _moto.bomb.transform.parent = GO_obj.transform;
                        
                        bomb bombs = _moto.bomb.GetComponent<bomb>();
                        
                        bombs.pos_z = this.bomb_arrow.transform.eulerAngles.y;
                        bombs.hit_npc = boss;
                        _moto.bomb = null;
                        _moto.move_to_angle += 90;
                        
                        s_play(snd.drop_bomb);
                    }
                    
                    
                    
                    // The tap that starts a run closes the shop. On the left half of the screen
                    // with a checkpoint saved, it starts over from the first zone; otherwise play
                    // continues from the checkpoint the scene was built at. The same tap also adds
                    // the 90-degree turn above.
                    if(_moto.stay)
                    {


                            unload_shop();
                        
                        
                        
                      
                       
                        if(Screen.width/2f > Input.mousePosition.x  && checkpoint_zone > 0)
                        {
							game_restart();
						
                        }
                        

						s_play(snd.s_start_game);
                        
                        
                        if(!Advertisement.isReady() && AD_on) {
                            
                            Advertisement.Initialize (_gameID, false);


                            
                        }
                        
                    }
                    
                    _moto.stay = false;
                    
                    
                    
                } else {
                    
                    // After a crash, taps wait 1 s. With no hearts and no revive offer, a tap
                    // starts the restart wipe. With hearts, the first one is spent to revive the
                    // bike, and obstacles within 5 units are cleared, keeping skeletons and
                    // hearts.
                    if (restart > 1) {
                        if (player_hearts.Count == 0 && !life4late_ad_able()) {
                            
                            
                            
                            if (fon.transform.localPosition.y > 0 && !busy) {
                                fon.transform.localPosition = new Vector3(0, -20, 1.5f);
                                
                                s_play(snd.s_menubtn);
                                busy = true;
                            }
                            
                        }
                        
                        
                        if (player_hearts.Count > 0) {
                            
                            _moto.hearts_trail = this.hearts_trail;
                            this.hearts_trail.GetComponent<ParticleSystem>().emissionRate = 20;
                            
                            s_play(snd.s_use_heart);
                            
                            _moto.restart();
                            
                            
                            GameObject _heart = player_hearts[0];
                            
                            player_hearts.RemoveAt(0);
                            
                            Destroy(_heart);
                            
                            
                            
                            
                            cam_hearts.GetComponent<ParticleSystem>().emissionRate = 750;
                            
                            
                            
                            foreach (GameObject gr_plane in gr_planes) {
                                
                                foreach( Transform child in gr_plane.transform)
                                {
                                    Vector3 root_pos = child.position - player.transform.position;
                                    
                                    
                                    if(root_pos.magnitude < 5 && child.gameObject.name != "skelet(Clone)" && child.gameObject.name != "heart3d(Clone)")
                                    {
                                        
                                        Destroy(child.gameObject);
                                        
                                        
                                    }
                                    
                                }
                                
                            }
                            
                            
                            
                        }
                        
                        
                        
                    }
                    
                    
                }
                
                
                
                
                // Any tap clears a turn_timer below 2, which LateUpdate otherwise keeps from
                // reaching 0.
                if (turn_timer < 2) {
                    turn_timer = 0;
                    
                    sign_alarm.active = false;
                }
                
            }
            
            
            
        }
        
    }
    
    
    
    /// <summary>
    /// Restarts from the first zone, in zone 3, with the bike standing. It resets the stats, boss
    /// and ground, parks the path markers, sets the strip to 4.2 and puts the zone label behind the
    /// player. Unlike game_restart_checkpoint, it does not move the player or the lava, restart the
    /// bike or turn the camera.
    /// </summary>
    void game_restart()
    {
        
        
        btns.btn_checkpoint.active = false;
        
        FB_shot.active = false;
        this._FB.some_shot = false;
        this._FB.boss_shot = false;
        this._FB.added_score = false;
        
        
        life4late_ad = 0;
        
        start_from_start_mode = true;
        started_zone = 0;
        rfst = 0.25f;
        
        
        
        
        
        if (boss) {
            motobike _bike = boss.GetComponent<motobike>();
            
            Destroy(_bike.rider);
            Destroy(boss);
        }
        



        boss_b_timer = 0;
        boss_b_count = 3;
        
        
        
        
        stat_cur_skeletons = 0;
        stat_cur_combo = 0;
        stat_cur_zones = 0;
        stat_cur_boss = 0;
        stat_cur_lives = 0;
        
        
        
        
        
        to_boss = boss_dist - 1;
        to_heart = UnityEngine.Random.Range(1, heart_dist);
        
        
        _cur_zone = 3;
        
        _old_zone = _cur_zone;
        
        
        _next_zone = _cur_zone + UnityEngine.Random.Range(1, 4);
        
        if (_next_zone > 4) {
            _next_zone -= 5;
        }
        
        _cur_zone_part = 0;
        
        
        
        if (test_boss_mode) {
            to_boss = 1;
            _cur_zone_part = 2;
        }
        
        
        
        
        
        
        
        foreach (GameObject gr_plane in gr_planes) {
            foreach( Transform child in gr_plane.transform)
            {
                Destroy(child.gameObject);
                
            }
            
            
            gr_plane.GetComponent<Renderer>().material.SetColor("_Color2", zone_color[_cur_zone]);
            gr_plane.GetComponent<Renderer>().material.SetColor("_Color1", zone_color[_old_zone]);
        }
        
        
        
        gr_planes[0].transform.position = new Vector3(0, 0, 0);
        gr_planes[1].transform.position = new Vector3(-20, 0, 0);
        
        
        _moto.stay = true;
        
        
        stat_cur_score = 0;
        sc_kill_timet = 0;
        kill_combo = 0;
        GO_timer = 0;
        _moto.speed = 0;
        
        
        start_guide.transform.eulerAngles = new Vector3(90, cam_ang - 45, 0);
        
        
        
        
        lava_timer = 0;
        turn_timer = 0;
        path_z = 0;
        
        path_minus = 1;
        path_minus_go = 1;
        
        path_cur = 0;
        part_oil = 0;
        
        
        cam.transform.eulerAngles = new Vector3(0, cam_ang_go, 0);
        
        
        sign_left.active = false;
        sign_right.active = false;
        sign_alarm.active = false;
        
        
        for (int i = 0; i < 40; i++) {
            paths[i].transform.position = new Vector3(-100,0,0 );
            
        }
        
        
        
        _next_zone += UnityEngine.Random.Range(1, 4);
        
        if (_next_zone > 4) {
            _next_zone -= 5;
        }
        

        
        
        
        
        Set_lava_border = 4.2f;
        lava_border = 4.2f;
        gr_lava.transform.Find("lava2").transform.localPosition = new Vector3(0, 0.2f, lava_border + 2);
        gr_lava.transform.Find("lava1").transform.localPosition = new Vector3(0, 0.2f, -(lava_border + 2));
        
        
        gr_lava.transform.Find("lava2_add").transform.localPosition = new Vector3(0, 0.15f, lava_border + 1.85f);
        gr_lava.transform.Find("lava1_add").transform.localPosition = new Vector3(0, 0.15f, -(lava_border + 1.85f));
        
        
        gr_number.transform.position = player.transform.position - new Vector3(25, 0, 0);
        
        
    }





	/// <summary>
	/// Rebuilds the run at checkpoint_zone in zone checkpoint_type. first_start is true only when
	/// called from Start, where the bike restart and the random camera turn are skipped.
	/// </summary>
	void game_restart_checkpoint(bool first_start)
	{




		
		btns.btn_checkpoint.active = false;

		FB_shot.active = false;
		this._FB.boss_shot = false;
		this._FB.some_shot = false;
		this._FB.added_score = false;
		
		
		life4late_ad = 0;
		
		start_from_start_mode = false;

	

		if (boss) {
			motobike _bike = boss.GetComponent<motobike>();
			
			Destroy(_bike.rider);
			Destroy(boss);
		}




		boss_b_timer = 0;
		boss_b_count = 3;
		
		
		
		
		stat_cur_skeletons = 0;
		stat_cur_combo = 0;
		stat_cur_zones = checkpoint_zone;
		// One boss per three zones, rounded down.
		stat_cur_boss = checkpoint_zone / 3;
		stat_cur_lives = 0;
		
		
		int boss_count = 3 + stat_cur_boss;
		if (boss_count > 10) {
			boss_count = 10;
		}
		
		boss_b_count = boss_count;
		
		
		// The boss countdown comes from the checkpoint's place in the 3-zone cycle: remainder 0
		// gives boss_dist - 1, remainder 1 (a third, under 0.5) gives boss_dist - 2, and remainder
		// 2 gives boss_dist - 3. With boss_dist 3, checkpoint 8 gives 0, so the run starts in a
		// boss zone.
		if (checkpoint_zone / 3 == checkpoint_zone / 3f) {
			to_boss = boss_dist - 1;
		} else if (checkpoint_zone / 3f - checkpoint_zone / 3 < 0.5f) {
			to_boss = boss_dist - 2;
		} else {
			to_boss = boss_dist - 3;
		}
		
		
		to_heart = UnityEngine.Random.Range(1, heart_dist);
		
		_cur_zone = checkpoint_type;
		
		_old_zone = _cur_zone;
		
		
		_next_zone = _cur_zone + UnityEngine.Random.Range(1, 4);
		
		if (_next_zone > 4) {
			_next_zone -= 5;
		}
		
		_cur_zone_part = 0;

		
		if (test_boss_mode) {
			to_boss = 1;
			_cur_zone_part = 2;
		}
		
		
		
		
		
		
		
		foreach (GameObject gr_plane in gr_planes) {
			foreach( Transform child in gr_plane.transform)
			{
				Destroy(child.gameObject);
				
			}
			
			
			gr_plane.GetComponent<Renderer>().material.SetColor("_Color2", zone_color[_cur_zone]);
			gr_plane.GetComponent<Renderer>().material.SetColor("_Color1", zone_color[_old_zone]);
		}
		
		
		gr_planes[0].transform.position = new Vector3(0, 0, 0);
		gr_planes[1].transform.position = new Vector3(-20, 0, 0);
		

		gr_lava.transform.position = new Vector3(0, 0, 0);

		player.transform.position = new Vector3(0, 0, 0);
		

		
		
		_moto.stay = true;
		
		
		stat_cur_score = 0;
		sc_kill_timet = 0;
		kill_combo = 0;
		GO_timer = 0;
		
		if (!first_start) {
			_moto.restart ();
		}
		
		
		_moto.speed = 0;
		
		if (!first_start) {
			// The camera turns by 0 to 270 degrees in 90-degree steps, applied at once with no
			// easing.
			cam2ang += UnityEngine.Random.Range(0, 4) * 90;
			
			cam_ang = cam2ang;
			cam_ang_go = cam2ang;
		}
		
		start_guide.transform.eulerAngles = new Vector3(90, cam_ang - 45, 0);
		
		
		
		
		lava_timer = 0;
		turn_timer = 0;
		path_z = 0;
		
		path_minus = 1;
		path_minus_go = 1;
		
		path_cur = 0;
		part_oil = 0;
		
		
		cam.transform.eulerAngles = new Vector3(0, cam_ang_go, 0);
		
		
		sign_left.active = false;
		sign_right.active = false;
		sign_alarm.active = false;
		
		
		for (int i = 0; i < 40; i++) {
				paths[i].transform.position = new Vector3(-100,0,0 );
				
			}
		
		
		
		_next_zone += UnityEngine.Random.Range(1, 4);
		
		if (_next_zone > 4) {
			_next_zone -= 5;
		}
		
		
		
		
		
		
		Set_lava_border = 4.2f;
		lava_border = 4.2f;
		gr_lava.transform.Find("lava2").transform.localPosition = new Vector3(0, 0.2f, lava_border + 2);
		gr_lava.transform.Find("lava1").transform.localPosition = new Vector3(0, 0.2f, -(lava_border + 2));
		
		
		gr_lava.transform.Find("lava2_add").transform.localPosition = new Vector3(0, 0.15f, lava_border + 1.85f);
		gr_lava.transform.Find("lava1_add").transform.localPosition = new Vector3(0, 0.15f, -(lava_border + 1.85f));
		
		
			// With a checkpoint, the label sits just ahead of the player; without one, it goes 25
			// units behind.
			gr_number.transform.position = player.transform.position + new Vector3(2, 0, 0);
		if(checkpoint_zone == 0){
			gr_number.transform.position = player.transform.position - new Vector3(25, 0, 0);
			}
		gr_number.transform.eulerAngles = new Vector3(90, cam2ang - 45, 0);
			
			
			if (to_boss > 0) {
					gr_number.GetComponent<TextMesh> ().text = "ZONE " + stat_cur_zones.ToString ();
			} else {
					gr_number.GetComponent<TextMesh> ().text = "ZONE " + stat_cur_zones.ToString ()
							+ "\n" + "BOSS " + (stat_cur_boss + 1).ToString ();
			}
		
		started_zone = checkpoint_zone;
			

		
		
		
		
		
		
		
	}
	
	
	/// <summary>
	/// Runs after all Update work. It eases the camera toward its target yaw, flashes turn
	/// warnings, animates the bomb arrow, moves the camera with the player and refreshes the score.
	/// </summary>
	void LateUpdate()
	{
		
		
		float cam_offz = player.transform.position.z - (_moto.move_angle - 90) * 0.01f;
		
		
		if (cam_offz > lava_border - 2) {
			cam_offz = lava_border - 2;
		}
		
		
		if (cam_offz < -(lava_border - 2)) {
			cam_offz = -(lava_border - 2);
		}
		
		
		
		
		
		// The camera holds for the first 3 s of a turn, while turn_timer falls from 6 to 3. All
		// three angles shift by 360 together, keeping them within 0 to 360 without changing their
		// differences. cam_ang then moves 100 degrees per second and snaps once within 1 degree.
		if (turn_timer < 3) {
			
			
			if (cam2ang > 360) {
				cam2ang -= 360;
				cam_ang -= 360;
				cam_ang_go -= 360;
			}
			
			if (cam2ang < 0) {
				cam2ang += 360;
				cam_ang += 360;
				cam_ang_go += 360;
			}
			
			
			
			
			
			if (cam_ang < cam2ang - 1) {
				cam_ang += Time.deltaTime * 100;
			} else if (cam_ang > cam2ang + 1) {
				cam_ang -= Time.deltaTime * 100;
			} else {
				cam_ang = cam2ang;
			}
			
			
		}
		
		
		
		
		
		
		
		
		
		
		if (turn_timer > 0) {
			
			
			
			// The left or right sign blinks in three half-second windows between 6 and 3.5,
			// pointing by whether the camera is still left of the target; the alarm shows from 3
			// down to 0.5.
			if ((turn_timer > 3.5 && turn_timer < 4) || (turn_timer > 4.5 && turn_timer < 5) || (turn_timer > 5.5 && turn_timer < 6)) {
				if (cam_ang > cam2ang) {
					sign_left.active = true;
				} else {
					sign_right.active = true;
				}
			} else {
				sign_left.active = false;
				sign_right.active = false;
			}
			
			
			
			
			if ((turn_timer > 0.5 && turn_timer < 3)) {
				sign_alarm.active = true;
			
			} else {
				sign_alarm.active = false;
			}
			
			
			
			
			
			
			
			// The timer runs only while riding and is lifted back to 1 when it drops below 0.5, so
			// it never reaches 0 here; control_player clears it on a tap.
			if (_moto.rides) {
				turn_timer -= Time.deltaTime;
				if (turn_timer < 0.5f) {
					turn_timer = 1;
				}
			} else {
				sign_left.active = false;
				sign_right.active = false;
				sign_alarm.active = false;
			}
			
			
			
			
		}
		
		
		
		
		
		
		
		if (_moto.bomb) {
			if (player_take_bomb >= 1) {
				this.bomb_arrow.active = true;
				this.bomb_arrow.transform.position = new Vector3(player.transform.position.x, 0.02f, 0);
				// The arrow sweeps ±45 degrees, and its texture advances with hold time, reaching
				// 0.43 at 4 s.
				this.bomb_arrow.transform.eulerAngles = new Vector3(0, Mathf.Sin(Time.time * 3), 0) * 45;
				
				float offx = (player_take_bomb - 1) / (7-0.1f);
				
				this.bomb_arrow.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offx, 0));
			}
		}else{
				this.bomb_arrow.active = false;
				}
		
		
		
		
		
		cam_ang_go += (cam_ang - cam_ang_go)* line_cof(5);
		// The camera sits ahead of the player by 2.25 × (|sin| + |cos|) of its yaw: 2.25 when
		// square to an axis, and about 3.18 at 45 degrees.
		cam.transform.position = new Vector3(player.transform.position.x + Mathf.Abs(Mathf.Sin(cam_ang_go * Mathf.Deg2Rad) * 2.25f) + Mathf.Abs(Mathf.Cos(cam_ang_go * Mathf.Deg2Rad) * 2.25f) 
			, 0 
			, 0);
		
		cam.transform.eulerAngles = new Vector3(0, cam_ang_go, 0);
		
		
		
		
		
		
		
		// Runs last, so the score shows this frame's kills and awards.
		control_SC();
		
	}
	
	
	/// <summary>
	/// Turns a rate per second into this frame's easing fraction: rate × deltaTime, clamped to
	/// 0.001 to 1. At 60 fps, line_cof(5) is about 0.083; with deltaTime 0, as while paused, it
	/// still returns 0.001.
	/// </summary>
	public float line_cof(float A) {
		A *= Time.deltaTime;
		if (A > 1) {
			A = 1;
		}
		if (A < 0.001f) {
			A = 0.001f;
		}
		
		return A;
	}




	#region Leaderboard stuff
    
    /// <summary>
    /// Helper function for anyone to use - posts a score to a given leaderboard ID.
    /// </summary>
    /// <remarks>
    /// Check out the output Debug Logs:
    /// Will output "Reported score to leaderboard successfully" 
    /// Or otherwise "Failed to report score"
    /// </remarks>
    /// <param name="score">Score to post.</param>
    /// <param name="leaderboardID">Leaderboard identifier string that was configured in the Google Play Developer Console.</param>
    private void ReportScore(long score, string leaderboardID)
    {

		// Does nothing while Play Games is off; the result only arrives later in the callback.
		if (GC_on) {
			Debug.Log ("Reporting score " + score + " on leaderboard " + leaderboardID);
			Social.ReportScore (score, leaderboardID, success => {
			
				Debug.Log (success ? "Reported score to leaderboard successfully" : "Failed to report score");
			});
		}

	}
    
    /// <summary>
    /// Helper function for anyone to use - reports achievement progress and logs the outcome.
    /// </summary>
    /// <param name="achievementId">Achievement identifier, configured in the Google Play Developer Console.</param>
    /// <param name="progress">A 0-100 (inclusive) value describing the progress this user has made for this achievement. Send 100 to unlock it.</param>
    private void ReportAchievement(string achievementId, double progress) 
    {

		if (GC_on) {
			Social.ReportProgress (achievementId, progress, result => {
				Debug.Log ((result ? String.Format ("Successfully reported achievement {0}", achievementId) : String.Format ("Failed to report achievement {0}", achievementId)));
			});
		
		}

	}
    
    /// <summary>
    /// Helper function for anyone to use - gets the scores and outputs them in the Unity Debug Log.
    /// </summary>
    /// <remarks>
    /// Will output something like:
    ///  "Got {count} scores"
    /// Be sure to view the Debug Logs as this function doesn't return the scores, it just logs them to the console.
    /// </remarks>
    /// <param name="leaderboardID">Leaderboard identifier configured in the Google Play Developer Console.</param>
    private void GetScore(string leaderboardID) 
    {
        if (GC_on)
        {
            Debug.Log("Getting score on leaderboard " + leaderboardID);

            // The scores arrive later in the callback, not before this method returns.
            Social.LoadScores(leaderboardID, scores =>
            {
                if (scores.Length > 0)
                {
                    Debug.Log("Got " + scores.Length + " scores");
                    string myScores = "Leaderboard:\n";
                    foreach (IScore score in scores)
                        myScores += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
                    Debug.Log(myScores);
                }
                else
                    Debug.Log("No scores loaded");
            });
        }
    }

    #endregion


    void DoLeaderboard() {
		
		if (GC_on) {


			// m_Leaderboard is static, so it is shared by every instance of this class.
			m_Leaderboard = Social.CreateLeaderboard();
			
			
			
			m_Leaderboard.id = leaderboardID;

			m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
		}
    }
    
   
    void DidLoadLeaderboard(bool result) {
        
        if (GC_on) {
        	// Reads m_Leaderboard, so DoLeaderboard must have created it first.
        	Debug.Log ("Received " + m_Leaderboard.scores.Length + " scores");

			foreach (IScore score in m_Leaderboard.scores)
				Debug.Log(score);
        }
    }






	/// <summary>
	/// Once signed in, the local best takes the player's online score if that is higher. If the
	/// local best is higher, it is re-reported.
	/// </summary>
	void ProcessAuthentication(bool success) 
	{
		
		if (GC_on && success == true) {



			// Loads from leaderboardName, while new bests are reported to leaderboardID.
			Social.LoadScores(leaderboardName, scores =>
			                  {
				if (scores.Length > 0) {
					foreach(IScore score in scores)
					{

						// Only the signed-in player's own entry is used.
						if (score.userID == Social.localUser.id) {


							if (stat_max_score < score.value) {
								
								// score.value is a long and is narrowed to int here.
								stat_max_score = (int)score.value;
								
								
								int font_add = 150;
								
								
								if (stat_max_score > 999) {
									font_add = 110;
								}
								
								stat_go_max_score.GetComponent<TextMesh> ().fontSize = font_add;
								stat_go_max_score.GetComponent<TextMesh> ().text = stat_max_score.ToString ();

								stat_go_max_score2.GetComponent<TextMesh> ().text = stat_max_score.ToString ();

								
								PlayerPrefs.SetInt ("max_score", stat_max_score);
								PlayerPrefs.Save();
								
								
							}




							// When the saved best is higher, the player signs in again and the
							// best is reported; the report's result is not checked.
							if(stat_max_score > score.value)
							{
								
								
								Social.localUser.Authenticate ((bool authenticated) => {
									
									
									Social.ReportScore(stat_max_score, leaderboardID, (bool success2) => {
										
									});
									
								});
								
								
							}

						}
					}
				}
			});

		}
	}
}
