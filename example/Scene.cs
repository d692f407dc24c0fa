/*
 * Assembles scenes from GameObjects and stub components and wires them into the scripts' fields.
 * Make places and tags an object, and Art, Button, Text, PS and Body each add one kind of
 * component on top of it. BuildGame creates GAME, the camera rig with its screen panels, the menus
 * and the shop, then registers bikes, bombs and decor through Prefab. Host calls BuildGame or
 * BuildBiker between Engine.Reset and Engine.StartScene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scenes in code, as the engine would load them: GAME with its objects and prefabs,
/// or the small ride of biker.cs. Clips are silent and art is blank.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Parenting comes first, so x, y and z are local to the parent. Rotation and scale are reset
	/// to identity, and the tag is set only when one is given.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localEulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = new Vector3(1, 1, 1);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// Art adds the Renderer that visible pieces carry; objects made by Make alone have none.
	/// </summary>
	static GameObject Art(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = Make(name, parent, x, y, z, tag);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// The stub Collider is a unit box in local space, so the tappable area is w by h times the
	/// parent scales. That is 1.6 by 1.2 by default, and half of that inside shot_frame.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, float w = 1.6f, float h = 1.2f)
	{
		GameObject go = Art(name, parent, x, y);
		go.transform.localScale = new Vector3(w, h, 1);
		go.AddComponent<Collider>();
		return go;
	}

	static GameObject Text(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static GameObject PS(string name, GameObject parent)
	{
		GameObject go = Art(name, parent);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static GameObject Body(GameObject go)
	{
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	/// <summary>
	/// The start values are read when this runs, so it must follow any placing or scaling; for
	/// FB_share, start_pos records (2.5, -3).
	/// </summary>
	static T Offsetter<T>(GameObject go) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		if (c is button_offseter o) o.start_pos = go.transform.localPosition;
		if (c is button_scale s) s.start_scale = go.transform.localScale;
		return c;
	}

	static GameObject Prefab(GameObject go)
	{
		Engine.Prefab(go);
		return go;
	}

	/// <summary>
	/// The shadow is a child of parent and follows from_obj; every call here passes the same object
	/// for both.
	/// </summary>
	static void Shadow(GameObject parent, GameObject from)
	{
		GameObject s = Art("shadow", parent);
		s.AddComponent<shadow>().from_obj = from;
	}

	/// <summary>A bike: the heroes and the boss.</summary>
	static GameObject Bike(string name, GameObject trails, bool ridja = false, bool boss = false)
	{
		// A bike root is tagged bike and has a trigger collider and a kinematic body. Its motobike
		// gets wheels 0.5 ahead and behind on z, three particle systems and a rider body half a
		// unit up.
		GameObject root = Make(name, null, tag: "bike");
		root.AddComponent<AudioSource>();
		root.AddComponent<Collider>().isTrigger = true;
		Body(root);
		motobike m = root.AddComponent<motobike>();
		m.wheel1 = Art("wheel1", root, 0, 0, 0.5f);
		m.wheel2 = Art("wheel2", root, 0, 0, -0.5f);
		m.dirt1 = PS("dirt1", root);
		m.dirt2 = PS("dirt2", root);
		m.oil = PS("oil", root);
		m.trails_source = trails;
		m.rider = Body(Art("rider", root, 0, 0.5f, 0));
		// Only rinchi is built with ridja, which gives its rider rider_ridja and two arm pieces.
		if (ridja)
		{
			m.rider.AddComponent<rider_ridja>();
			Art("arm_left", m.rider);
			Art("arm_right", m.rider);
		}
		if (boss)
		{
			// The boss hides its small head and shows big_head with boss_head, plus a flag body
			// one unit up and half a unit back.
			Art("small_head", m.rider, 0, 0.5f).SetActive(false);
			Art("big_head", m.rider, 0, 0.6f).AddComponent<boss_head>();
			GameObject flag = Body(Make("flag", root, 0, 1, -0.5f));
			Art("flag_mesh", flag);
		}
		Shadow(root, root);
		return Prefab(root);
	}

	/// <summary>
	/// Clips hold no audio, only a length, which the stub AudioSource uses to time isPlaying: 0.5 s
	/// by default, 10 s for each music track.
	/// </summary>
	static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

	/// <summary>The game's scene around GAME; returns GAME.</summary>
	public static GAME BuildGame()
	{
		GameObject gameObj = Make("GAME", null);
		gameObj.AddComponent<AudioSource>();
		GAME g = gameObj.AddComponent<GAME>();

		// Camera rig: cam turns about y, cam_root carries the pitched Main Camera, and the screen's
		// panels hang in front of the camera.
		g.cam = Make("cam", null);
		GameObject camRoot = Make("cam_root", g.cam);
		// cam_root adds a fixed -45 degrees about y to whatever yaw cam has.
		camRoot.transform.localEulerAngles = new Vector3(0, -45, 0);
		// An offset of 12.86 up and 15.32 back has a slope of 40 degrees, matching the pitch, so
		// the camera looks straight at cam_root's origin from 20 units away.
		GameObject mainCam = Make("Main Camera", camRoot, 0, 12.86f, -15.32f, "MainCamera");
		mainCam.transform.localEulerAngles = new Vector3(40, 0, 0);
		// An orthographic size of 9 means the view spans 9 world units above and below its centre.
		mainCam.AddComponent<Camera>().orthographicSize = 9;
		// ui rides 10 units ahead along the view, so a panel child's local x and y map straight
		// onto the screen. For example, score at y 8 sits 8/9 of the way from the centre to the
		// top edge.
		GameObject ui = Make("ui", mainCam, 0, 0, 10);

		// Photo rig of _FB: its camera takes the shot that RT holds and FB_shot shows.
		GameObject fb = Make("_FB", null);
		g._FB = fb.AddComponent<_FB>();
		g._FB.RT = new RenderTexture(256, 256);
		GameObject fbCam = Make("FB_camera", fb);
		fbCam.AddComponent<Camera>();
		Text("FB_score", fbCam, 0, 0);
		Art("FB_logo", fbCam);
		GameObject backdrop = Make("FB_backdrop", fb);
		Art("FB_ground", backdrop);
		Art("FB_sky", backdrop);

		// World.
		g.gr_planes = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			g.gr_planes[i] = Art("gr_plane" + (i + 1), null, -20 * i, 0, 0, "plate");
		}
		g.gr_lava = Make("gr_lava", null);
		foreach (string lava in new[] { "lava1", "lava2", "lava1_add", "lava2_add" })
			Art(lava, g.gr_lava);
		// The ground that falling bodies land on; gr_lava keeps it under the player.
		GameObject ground = Make("ground", g.gr_lava, 0, -0.5f, 0);
		ground.transform.localScale = new Vector3(60, 1, 40);
		ground.AddComponent<Collider>();
		g.gr_number = Text("gr_number", null, -25, 0);
		g.start_guide = Art("start_guide", null);
		g.hearts_trail = PS("hearts_trail", null);
		g.bomb_arrow = Art("bomb_arrow", null);
		Art("bomb_marker", null).AddComponent<bomb_arrow>();

		// Screen: score display with the pause button, pause panel, quit prompt, revive offer, curtain.
		GameObject score = Text("score", ui, 0, 8);
		g.skelet_counter = Art("skelet_counter", score, -1.5f, 0);
		Button("btn_pause", score, 4.2f, 0, 1.2f, 1.2f);
		g._pause = Make("_pause", ui);
		Text("pause_text", g._pause, 0, 2);
		g.btns = new GAME.Menu_btns();
		g.btns.btn_P_sound = Button("btn_P_sound", g._pause, -2, -3);
		// Each on/off pair shares one position; tap NAME still tells them apart by name.
		g.btns.btn_P_nosound = Button("btn_P_nosound", g._pause, -2, -3);
		g.btns.btn_P_music = Button("btn_P_music", g._pause, 2, -3);
		g.btns.btn_P_nomusic = Button("btn_P_nomusic", g._pause, 2, -3);
		// Queting at z -1 and life4late_GO at -0.5 sit closer to the camera than fon at 1.5 and
		// the menus at 2.
		g.Queting = Make("Queting", ui, 0, 0, -1);
		Button("quit_yes", g.Queting, 0, -1, 4, 1.5f);
		g.life4late_GO = Make("life4late_GO", ui, 0, -2, -0.5f);
		Offsetter<button_offseter>(Button("life4late_yes", g.life4late_GO, 0, 0, 5, 1.5f));
		Offsetter<button_scale>(Art("life4late_icon", g.life4late_GO, 0, 2));
		g.cam_hearts = PS("cam_hearts", ui);
		// fon is 20 tall and centred at y 20, so it spans y 10 to 30, wholly above the 9-unit half
		// view at the start.
		g.fon = Art("fon", ui, 0, 20, 1.5f);
		g.fon.transform.localScale = new Vector3(12, 20, 1);
		g.restart_from_start = Art("restart_from_start", ui, -2.5f, 0, 0.5f);
		g.sign_left = Text("sign_left", ui, -3, 4, "<");
		g.sign_right = Text("sign_right", ui, 3, 4, ">");
		g.sign_alarm = Text("sign_alarm", ui, 0, 4, "!");

		// Menus: menu and menu3 (start screen: main panel at x 0, shop at -20, help at +20), menu1
		// and menu2 (crash screen).
		g.menu = Make("menu", ui);
		Art("logo", g.menu, 0, 7.5f);
		g.menu3 = Make("menu3", ui, 0, 0, 2);
		g.btns.btn_help = Button("btn_help", g.menu3, -3.5f, 5.5f);
		g.btns.btn_rating = Button("btn_rating", g.menu3, -1.2f, 5.5f);
		g.btns.btn_awards = Button("btn_awards", g.menu3, 1.2f, 5.5f);
		Art("awards_icon", g.btns.btn_awards);
		Text("awards_badge", g.btns.btn_awards, 0.4f, 0.4f);
		g.btns.btn_sound = Button("btn_sound", g.menu3, 3.5f, 5.5f);
		g.btns.btn_nosound = Button("btn_nosound", g.menu3, 3.5f, 5.5f);
		g.btns.btn_noadv = Button("btn_noadv", g.menu3, 3.5f, 3.5f);
		g.btns.btn_story = Button("btn_story", g.menu3, 3.5f, 3.5f);
		g.btns.btn_reset_score = Button("btn_reset_score", g.menu3, -3.5f, 3.5f);
		// btn_play_checkpoint is a Text with font_alpha, not a Button, so it has no Collider and
		// look does not list it as a button.
		g.btns.btn_play_checkpoint = Text("btn_play_checkpoint", g.menu3, 0, -3);
		g.btns.btn_play_checkpoint.AddComponent<font_alpha>();
		g.stat_go_max_score2 = Text("stat_go_max_score2", g.menu3, 0, 2);
		Text("help", g.menu3, 20, 0, "HELP");

		g.shop = new GAME.Shop_elements();
		g.shop.button_place = Make("button_place", g.menu3);
		g.shop.player_place = Make("player_place", g.menu3, -18, 0.5f, -2);
		g.shop.special = Make("special", g.menu3, -18, -2.5f);
		Text("special_lives", g.shop.special, -0.8f, 0);
		Art("special_heart", g.shop.special, -0.2f, 0);
		Art("special_bomb", g.shop.special, 0.8f, 0).AddComponent<shop_bomb>();
		g.shop.get_new_hero = Button("get_new_hero", g.menu3, -18, -4.5f, 3, 1.2f);
		Offsetter<button_offseter>(g.shop.get_new_hero);
		g.shop.get_new_upgrade = Button("get_new_upgrade", g.menu3, -18, -4.5f, 3, 1.2f);
		Offsetter<button_offseter>(g.shop.get_new_upgrade);
		g.shop.no_ad = Text("no_ad", g.menu3, -18, -6, "no ad");

		// menu1 starts 55 units up and menu2 60 units down, both far outside the view.
		g.menu1 = Make("menu1", ui, 0, 55, 2);
		g.stat_go_stat = Text("stat_go_stat", g.menu1, 0, 5);
		g.stat_go_new_score = Text("stat_go_new_score", g.menu1, 0, 3.5f, "NEW BEST");
		g.stat_go_old_score = Text("stat_go_old_score", g.menu1, 0, 3.5f, "SCORE");
		g.stat_go_score = Text("stat_go_score", g.menu1, 0, 2.5f);
		g.stat_go_max_score = Text("stat_go_max_score", g.menu1, 0, 1);
		g.menu2 = Make("menu2", ui, 0, -60, 2);
		GameObject shotFrame = Make("shot_frame", g.menu2, 0, -3);
		shotFrame.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		// Through shot_frame's 0.5 scale, FB_shot lands at (-2.27, -2.9) from menu2's origin and
		// is 0.5 by 0.5.
		g.FB_shot = Button("FB_shot", shotFrame, -4.54f, 0.2f, 1, 1);
		g.FB_share = Button("FB_share", g.menu2, 2.5f, -3);
		Offsetter<button_offseter>(g.FB_share);
		g.btns.btn_rateme = Make("btn_rateme", g.menu2, 2.5f, -6);
		g.btns.btn_rateme.AddComponent<Animator>();
		Button("rateme", g.btns.btn_rateme, 0, 0);
		GameObject checkpointFrame = Make("checkpoint_frame", g.menu2, -3, -0.5f);
		// At x 60 of a frame that sits at -3, btn_checkpoint starts 57 units right of menu2's
		// centre, off screen.
		g.btns.btn_checkpoint = Button("btn_checkpoint", checkpointFrame, 60, 0.9f, 3.5f, 1.5f);
		Art("checkpoint_icon", g.btns.btn_checkpoint);
		Text("checkpoint_title", g.btns.btn_checkpoint, 0, 0.2f);
		Text("checkpoint_note", g.btns.btn_checkpoint, 0, -0.2f);

		// Prefabs.
		GameObject trails = Make("trails", null);
		Make("trail1", trails);
		Make("trail2", trails);
		Prefab(trails);
		// player, player_name and player_on are index-aligned over the three bikes, and only
		// moto's player_on starts true. buttons and spec_buttons are empty slots, 3 and 2 of them.
		g.shop.player = new[] { Bike("moto", trails), Bike("chopper", trails), Bike("rinchi", trails, ridja: true) };
		g.shop.player_name = new[] { "moto", "chopper", "rinchi" };
		g.shop.player_descr = new string[3];
		g.shop.player_on = new[] { true, false, false };
		g.shop.buttons = new GameObject[3];
		g.shop.spec_buttons = new GameObject[2];
		// The shop_button prefab has a 2 by 1 tap box and label, lock and selected children.
		GameObject shopButton = Button("shop_button", null, 0, 0, 2, 1);
		Text("label", shopButton, 0, 0);
		Art("lock", shopButton, 0.8f, 0);
		Art("selected", shopButton, -0.8f, 0);
		g.shop.button = Prefab(shopButton);
		g.boss_source = Bike("boss", trails, boss: true);

		// The bomb root is a bare object tagged bomb; its visible part is the mesh child. bang and
		// bangX2 are the particle systems wired into bomb.
		GameObject bombObj = Make("bomb", null, tag: "bomb");
		bomb b = bombObj.AddComponent<bomb>();
		Art("mesh", bombObj);
		PS("sparcles", bombObj);
		Shadow(bombObj, bombObj);
		Art("megabomb_glow", bombObj);
		b.bang = PS("bang", bombObj);
		b.bangX2 = PS("bangX2", bombObj);
		g.bomb_source = Prefab(bombObj);

		GameObject skelet = Art("skelet", null, tag: "skelet");
		Art("flag_mesh", skelet, 0, 0.8f);
		Shadow(skelet, skelet);
		g.skelet = Prefab(skelet);
		g.skelet_prts = Prefab(PS("skelet_prts", null));
		g.skelet_prts2 = Prefab(PS("skelet_prts2", null));
		GameObject heart = Art("heart3d", null, tag: "heart");
		heart.AddComponent<_sprite>();
		g.player_heart_src = Prefab(heart);
		g.OIL = Prefab(Art("oil", null, tag: "oil"));
		GameObject path = Make("path", null, tag: "path");
		path.AddComponent<Collider>().isTrigger = true;
		g.path = Prefab(Body(path));
		GameObject bossScore = Text("boss_score", null, 0, 0);
		bossScore.AddComponent<boss_score>();
		bossScore.AddComponent<_sprite2>();
		g.boss_score = Prefab(bossScore);
		GameObject sound = Make("sound", null);
		sound.AddComponent<AudioSource>();

		g.snd = new GAME.Sounds
		{
			GOsound = Prefab(sound),
			s_menubtn = Clip("s_menubtn"), s_start_game = Clip("s_start_game"), s_turn_angle = Clip("s_turn_angle"),
			s_take_heart = Clip("s_take_heart"), s_crash = Clip("s_crash"), s_use_heart = Clip("s_use_heart"),
			s_new_score = Clip("s_new_score"), s_bang = Clip("s_bang"), s_bangX2 = Clip("s_bangX2"),
			s_meteorit = Clip("s_meteorit"), s_ice_up = Clip("s_ice_up"), hit_skelet = Clip("hit_skelet"),
			combo = Clip("combo"), take_bomb = Clip("take_bomb"), drop_bomb = Clip("drop_bomb"), oil = Clip("oil")
		};
		g.music = new[] { Clip("music1", 10), Clip("music2", 10) };

		// Decor: universal pieces (gates, a rock that decor2path pushes off the path, a pillar) and
		// each zone's own, all obstacles but the gates.
		GameObject rock = Obstacle("rock");
		rock.AddComponent<decor2path>();
		g.universal_decor = new[] { Prefab(Art("universal_gates", null)), Prefab(rock), Prefab(Obstacle("pillar")) };
		GameObject treeObj = Obstacle("tree");
		treeObj.AddComponent<tree>();
		// Only the tree is put on layer 13 here, so a Physics.Raycast mask of 1 << 13 = 8192 picks
		// out trees among these decors.
		treeObj.layer = 13;
		GameObject cactus = Obstacle("cactus");
		GameObject iceObj = Make("ice", null, tag: "block");
		iceObj.AddComponent<ice>();
		PS("ice", iceObj);
		for (int i = 2; i < 6; i++) Body(Art("ice" + i, iceObj));
		GameObject meteor = Make("meteorit", null, tag: "block");
		meteorit mt = meteor.AddComponent<meteorit>();
		// The bullet starts 20 units along z from the meteorite and carries its two particle
		// systems; bang and point stay at the root.
		mt.bullet = Art("bullet", meteor, 0, 0, 20);
		PS("meteor_prts", mt.bullet);
		PS("meteor_smock", mt.bullet);
		mt.bang = PS("bang", meteor);
		mt.point = Art("point", meteor);
		GameObject stone = Make("rstone", null, tag: "block");
		stone.AddComponent<rstone>();
		Make("root", stone);
		Art("rstone", stone);
		foreach (GameObject d in new[] { treeObj, cactus, iceObj, meteor, stone }) Prefab(d);
		// zone and zone_color are index-aligned, five entries each. ice, meteorit and rstone
		// appear only in zone lists, never in universal_decor.
		g.zone = new[]
		{
			Decors(treeObj, cactus, stone),
			Decors(iceObj, cactus, treeObj),
			Decors(meteor, treeObj, cactus),
			Decors(stone, iceObj, meteor, cactus),
			Decors(treeObj, iceObj, stone, meteor, cactus)
		};
		g.zone_color = new[]
		{
			new Color(0.8f, 0.7f, 0.4f, 1), new Color(0.6f, 0.8f, 1, 1), new Color(0.4f, 0.7f, 0.3f, 1),
			new Color(0.5f, 0.4f, 0.3f, 1), new Color(0.9f, 0.5f, 0.6f, 1)
		};

		g.Spe = new GAME.Specials();
		g.player_hearts = new List<GameObject>();
		return g;
	}

	static GameObject Obstacle(string name)
	{
		// Obstacles are tagged block and have trigger colliders, so look lists them when they are
		// on screen, but they never hold up a falling body.
		GameObject go = Art(name, null, tag: "block");
		go.AddComponent<Collider>().isTrigger = true;
		return go;
	}

	static GAME.Decors Decors(params GameObject[] decor) => new GAME.Decors { decor = decor };

	/// <summary>The small ride of biker.cs among "block" objects; returns the bike.</summary>
	public static biker BuildBiker()
	{
		// The biker scene has no GAME, so look skips the lava and arrow lines and reports this
		// bike by its body's isKinematic flag.
		GameObject bike = Make("biker", null);
		Body(bike);
		biker b = bike.AddComponent<biker>();
		b.cam = Make("cam", null);
		// This camera hangs 5 up and 1.2 back from cam, pitched 70 degrees, with a 6-unit half
		// view.
		b.m_cam = Make("Main Camera", b.cam, 0, 5, -1.2f, "MainCamera");
		b.m_cam.transform.localEulerAngles = new Vector3(70, 0, 0);
		b.m_cam.AddComponent<Camera>().orthographicSize = 6;
		b.dirt1 = PS("dirt1", bike);
		b.dirt2 = PS("dirt2", bike);
		// Eight blocks on a ring 30 away: each is more than 25 away, so the first frame moves them ahead.
		for (int i = 0; i < 8; i++)
			Art("block", null, 30 * Mathf.Sin(i * 0.785f), 0, 30 * Mathf.Cos(i * 0.785f), "block");
		return b;
	}
}
