// The game's scene, as Unity would load it: every object the scripts look up or read, their
// fields wired, the prefabs, and blank placeholder art made by name. The tests use it as it is.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in one pass. Each helper returns what it made, so the caller can wire it
/// into fields right away. Nothing made here runs until Host.Ready at the end of Build.
/// </summary>
public static class Scene {
	/// <summary>
	/// The x of each of the four columns. The same array goes to gm.columns and modes.barriers_x.
	/// Game_Manager snaps a dragged piece to the nearest of these: a pointer at x 0.3 lies 0.4 from
	/// 0.7 and 1.0 from -0.7, so the piece goes to 0.7.
	/// </summary>
	static readonly float[] columns = { -2.1f, -0.7f, 0.7f, 2.1f };
	/// <summary>
	/// Index i names the catcher and piece whose colour is (Color_Type)i. The casts below therefore
	/// rely on this order matching red, green, blue, yellow in Color_Type.
	/// </summary>
	static readonly string[] colors = { "red", "green", "blue", "yellow" };

	/// <summary>
	/// Parents first, then sets localPosition, so x and y are relative to the parent when there is
	/// one. A sprite name also becomes the name of a new blank Sprite.
	/// </summary>
	static GameObject Obj(string name, float x, float y, Component parent = null, string sprite = null) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		if (sprite != null) g.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
		return g;
	}
	/// <summary>
	/// Lets a GameObject be passed as parent by handing its transform to the first overload. The
	/// explicit (Component)null casts in this file pick that first overload.
	/// </summary>
	static GameObject Obj(string name, float x, float y, GameObject parent, string sprite = null) { return Obj(name, x, y, parent == null ? null : parent.transform, sprite); }
	/// <summary>
	/// The layer matters to the scripts. Game_Manager finds pieces with the mask 1 &lt;&lt; 8, so
	/// only colliders on layer 8 can be picked or shot. Buttons go on layer 5 and all else stays on
	/// 0.
	/// </summary>
	static BoxCollider2D Box(GameObject g, float w, float h, int layer = 0) {
		g.layer = layer;
		BoxCollider2D b = g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		return b;
	}
	/// <summary>
	/// The name is also the sprite name. Host.Tap(name) finds the button by that name and taps the
	/// centre of its 1.2 by 1 box.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent = null) {
		GameObject g = Obj(name, x, y, parent, name);
		Box(g, 1.2f, 1, 5);
		return g;
	}
	/// <summary>
	/// Sits at the parent's origin, with a Renderer added before the ParticleSystem.
	/// </summary>
	static ParticleSystem Particles(string name, Component parent) {
		GameObject g = Obj(name, 0, 0, parent);
		g.AddComponent<Renderer>();
		return g.AddComponent<ParticleSystem>();
	}
	/// <summary>
	/// Parent is optional; a null parent leaves the text at the top level.
	/// </summary>
	static TextMesh Text(string name, float x, float y, string text, GameObject parent = null) {
		GameObject g = Obj(name, x, y, parent);
		g.AddComponent<Renderer>();
		TextMesh t = g.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}
	/// <summary>
	/// Reuses an Animation already on the object, so several clips can share one component, as on
	/// slowGo. The calls here pass events as alternating pairs, such as "0.4", "Boom_3".
	/// </summary>
	static Animation Anim(GameObject g, string clip, float length, bool loop = false, System.Action<GameObject, float> sample = null, params string[] events) {
		Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
		a.AddClip(clip, length, loop, sample, events);
		return a;
	}
	/// <summary>
	/// 44100 samples a second, mono, truncated to an int. Half a second gives 22050 samples and 60
	/// seconds gives 2,646,000.
	/// </summary>
	static AudioClip Blank(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
	/// <summary>
	/// Names run name_0 to name_(n-1), so Sprites("digit", 10) gives digit_0 to digit_9.
	/// </summary>
	static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite(name + "_" + i)).ToArray(); }
	/// <summary>
	/// Host.UI makes an object whose transform is a RectTransform. The (RectTransform) casts on UI
	/// objects below depend on that.
	/// </summary>
	static GameObject UI(string name, float x, float y, GameObject parent) {
		GameObject g = Host.UI(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}
	/// <summary>
	/// The label text equals the name, so Host.Tap can find the button by either. Because the
	/// object has a Button, Host.Tap invokes onClick instead of pressing at a position.
	/// </summary>
	static Button UIButton(string name, float x, float y, GameObject parent) {
		GameObject g = UI(name, x, y, parent);
		g.AddComponent<Text>().text = name;
		return g.AddComponent<Button>();
	}

	// A falling piece: sprite, collider on layer 8, trail (child 0) and blur (child 1).
	static Element Piece(string name, Color_Type color, GameObject blow, GameObject spark) {
		// The "Player" tag is what Game_Manager.Burst searches for. Layer 8 lets a tap or drag
		// find the piece. The children must be added in the order trail, blur, as the comment
		// above numbers them.
		GameObject g = Obj(name, 0, 0, (Component)null, name);
		g.tag = "Player";
		Box(g, 1, 1, 8);
		Element e = g.AddComponent<Element>();
		e._sprite = g.GetComponent<SpriteRenderer>();
		e._color = color;
		e.trail_sprite = Obj("trail", 0, 0.6f, g, "trail").GetComponent<SpriteRenderer>();
		e.long_trail = new Sprite("long_trail");
		e.blur = Obj("blur", 0, 0, g, "blur").GetComponent<SpriteRenderer>();
		e.figure_color = new Color(1, 1, 1);
		e.can_drag = true;
		e.music_affect = true;
		e.check_finish = true;
		e.time_to_destroy = 3;
		e.destroy_score = 1;
		e.blow_prefab = blow;
		e.spark_prefab = spark;
		return e;
	}

	/// <summary>
	/// Host.Reset must come first: it empties the world and seeds Random, and every object made
	/// after it belongs to this scene. Objects set inactive during Build are not woken by Ready.
	/// They wake when first activated later, as Host.ActiveChanged ignores changes only while
	/// loading.
	/// </summary>
	public static void Build(int seed = 1) {
		Host.Reset(seed);

		// Camera and game manager
		GameObject cam = Obj("Main Camera", 0, 0, (Component)null);
		// Camera.main, used by Game_Manager and by the host's pointer, finds the camera by this
		// tag.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Game_Manager gm = cam.AddComponent<Game_Manager>();

		// The menu and the game manager hold each other (gm.menu and menu.g_manager).
		GameObject menuGo = Obj("__MENU__", 0, 0, (Component)null);
		MENU menu = menuGo.AddComponent<MENU>();
		menu._audio = menuGo.AddComponent<AudioSource>();
		// Five blank half-second clips, sound_0 to sound_4.
		menu.clips = Enumerable.Range(0, 5).Select(i => Blank("sound_" + i, 0.5f)).ToArray();
		Anim(menuGo, "start_game_anim", 1);
		menu.achivements = menuGo.AddComponent<Game_Achivement>();
		gm.menu = menu;
		menu.g_manager = gm;

		// Effects
		GameObject blow = Host.Prefab(Obj("blow", 0, 0, (Component)null));
		// Host.Prefab returns the same object, so components added after marking still end up in
		// every clone.
		blow.AddComponent<Renderer>();
		blow.AddComponent<ParticleSystem>();
		GameObject spark = Host.Prefab(Obj("spark", 0, 0, (Component)null));
		spark.AddComponent<Renderer>();
		spark.AddComponent<ParticleSystem>();

		// Backdrop: two looping segments with figure sets, the border they hit, the colour animation
		GameObject bgGo = Obj("background", 0, 0, (Component)null);
		// The figure sets and colours set on bg below are what the two segments' figure renderers
		// get refreshed from.
		Back_Ground bg = bgGo.AddComponent<Back_Ground>();
		GameObject backdrop = Obj("backdrop", 0, 0, (Component)null);
		backdrop.AddComponent<SpriteRenderer>().sprite = new Sprite("backdrop", 2, 4);
		backdrop.AddComponent<sprite_rescale>();
		bg.all_figs = Sprites("figure", 3);
		bg.all_conturs = Sprites("contour", 3);
		bg._fig_colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0) };
		SpriteRenderer[][] figs = new SpriteRenderer[2][], conturs = new SpriteRenderer[2][];
		string[] segments = { "city 1", "city 3" };
		// Segment s stands at y = s * 10, so "city 1" spans -5 to 5 and "city 3" spans 5 to 15:
		// the two 10-high boxes meet at 5.
		for (int s = 0; s < 2; s++) {
			GameObject seg = Obj(segments[s], 0, s * 10, bgGo);
			Box(seg, 5, 10);
			border_trigger bt = seg.AddComponent<border_trigger>();
			bt.target = seg.transform;
			bt.destination = 20;
			bt.bg = bg;
			figs[s] = new SpriteRenderer[2];
			conturs[s] = new SpriteRenderer[2];
			for (int i = 0; i < 2; i++) {
				// Two figures per segment, at x = i * 2 - 1: -1 and 1.
				GameObject fig = Obj("figure", i * 2 - 1, 0, seg, "figure");
				fig.AddComponent<background_obj>().music_affect = true;
				figs[s][i] = fig.GetComponent<SpriteRenderer>();
				conturs[s][i] = Obj("contour", 0, 0, fig, "contour").GetComponent<SpriteRenderer>();
			}
		}
		// "city 1" refreshes set b and "city 3" set a: each the segment that has just jumped up.
		bg.fig_rends_a = figs[1]; bg.contur_rends_a = conturs[1];
		// Set b is segment 0's renderers and set a is segment 1's.
		bg.fig_rends_b = figs[0]; bg.contur_rends_b = conturs[0];
		// An 8 by 1 box at y -15.5, on layer 0.
		Box(Obj("border_col", 0, -15.5f, (Component)null), 8, 1);
		bg.madnes_border_a = Obj("madness_border_left", -2.7f, 0, (Component)null, "madness_border").GetComponent<SpriteRenderer>();
		bg.madnes_border_b = Obj("madness_border_right", 2.7f, 0, (Component)null, "madness_border").GetComponent<SpriteRenderer>();
		GameObject backColor = Obj("back_color", 0, 0, (Component)null, "back_color");
		back_color_event bce = backColor.AddComponent<back_color_event>();
		bce.bg = bg;
		bce.sp_rend = backColor.GetComponent<SpriteRenderer>();
		Color[] palette = { new Color(0.2f, 0.05f, 0.1f), new Color(0.05f, 0.1f, 0.2f), new Color(0.05f, 0.2f, 0.1f), new Color(0.2f, 0.15f, 0.05f) };
		// The sample picks palette[(int)(t / 2) % 4]. At t = 5 this gives (int)2.5 = 2, the third
		// colour. Each colour thus holds 2 seconds of the looping 8-second clip, and an _Event
		// fires at each change.
		menu.back_color = Anim(backColor, "back_color", 8, true, (g, t) => g.GetComponent<SpriteRenderer>().color = palette[(int)(t / 2) % 4], "0", "_Event", "2", "_Event", "4", "_Event", "6", "_Event");

		// Columns and catchers
		GameObject columnsGo = Obj("columns", 0, 0, (Component)null);
		// Music_Effect gets one column transform and one blur renderer per column, filled in the
		// loop.
		Music_Effect me = columnsGo.AddComponent<Music_Effect>();
		me.columns = new Transform[4];
		me.blured_columns = new SpriteRenderer[4];
		// matchers[i] and pieces[i] both belong to colour i. A matcher starts with column_index i,
		// but the swap mod in Game_Manager trades column_index values, so matchers[i] need not
		// stay in column i.
		gm.matchers = new Matcher[4];
		gm.pieces = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject col = Obj("column", columns[i], 0, columnsGo, "column");
			me.columns[i] = col.transform;
			me.blured_columns[i] = Obj("column_blur", 0, 0, col, "column_blur").GetComponent<SpriteRenderer>();

			// Each catcher stands 4 below its column. Start_GAME later keeps this height but
			// forces it below the centre (-|y|).
			GameObject c = Obj("catcher_" + colors[i], columns[i], -4, (Component)null, "catcher_" + colors[i]);
			Box(c, 1.2f, 0.6f);
			Matcher m = c.AddComponent<Matcher>();
			// The colour and the starting column come from the same index.
			m._type = (Color_Type)i;
			m.column_index = i;
			m.core = c.GetComponent<SpriteRenderer>();
			m.aura = Particles("aura", c.transform);
			m.collector = Particles("collector", c.transform);
			m.sparkle = Particles("sparkle", c.transform);
			// Catcher children: the trail sits just under the catcher and the laser 5.1 above it.
			m.trail_sprite = Obj("catcher_trail", 0, -0.531f, c, "catcher_trail").GetComponent<SpriteRenderer>();
			m.laser_anim = Anim(Obj("laser", 0, 5.1f, c, "laser"), "laser_anim", 1.5f);
			Anim(c, "scale_anim", 0.3f);
			gm.matchers[i] = m;

			// The piece is built under a catcher-colour name and turned into the prefab that
			// Generate draws at random.
			gm.pieces[i] = Host.Prefab(Piece("piece_" + colors[i], (Color_Type)i, blow, spark).gameObject);
		}
		// The far borders stand beyond the farthest spawn spot (5.6 + 4 x 1.5) and its piece.
		foreach (float y in new[] { 13f, -13f }) Box(Obj("border", 0, y, (Component)null), 8, 1).gameObject.AddComponent<Border_Collider>();

		// Bomb: child 3 is the blast, whose clip opens its collider for half a second
		Element bomb = Piece("bomb", Color_Type.bomb, blow, spark);
		// The bomb cannot be dragged, skips the finish check and scores nothing. Game_Manager
		// spawns it alone on wave mode 7, in a random column at the first spawn spot.
		bomb.can_drag = false;
		bomb.check_finish = false;
		bomb.destroy_score = 0;
		Obj("fuse", 0, 0.5f, bomb, "fuse");
		GameObject blast = Obj("blast", 0, 0, bomb);
		// The blast's 3 by 3 box starts off, so it touches nothing until its clip's sample turns
		// it on.
		Box(blast, 3, 3).enabled = false;
		blast.AddComponent<laser_from_bomb>();
		// The clip lasts 0.5 seconds, so t < 0.5 holds for the whole clip.
		Anim(blast, "blast", 0.5f, false, (g, t) => g.collider2D.enabled = t < 0.5f);
		// Same order as Piece builds it: fuse is child 2, blast child 3.
		gm.bomb = Host.Prefab(bomb.gameObject);

		// Escape pieces: the escape colour, ending the game when touched, with their hint
		Element enemy = Piece("piece_enemy", Color_Type.bomb, blow, spark);
		// The enemy uses Color_Type.bomb, the one value also listed in escape_colors.
		enemy.check_finish = false;
		tutor_el_enemy hint = enemy.gameObject.AddComponent<tutor_el_enemy>();
		hint._text = Text("hint_enemy", 0, 0.8f, "ENEMY", enemy.gameObject);
		// The hint text starts hidden.
		hint._text.gameObject.SetActive(false);
		gm.escape_pieces = new[] { Host.Prefab(enemy.gameObject) };
		// Game_Manager.Spawn recognises escape pieces by finding the prefab in escape_pieces. Only
		// in escape mode does Generate add them to the random pool.
		gm.escape_colors = new[] { Color_Type.bomb };

		// Tutorial piece, child 4 its hint
		Element tutor = Piece("tutor_piece", Color_Type.red, blow, spark);
		// A red piece, so Tutor_1 places it above the red matcher's column, at spawn_y.
		tutor.gameObject.AddComponent<tutor_1_el>();
		Obj("tutor_part_2", 0, 0, tutor);
		Obj("tutor_part_3", 0, 0, tutor);
		Anim(Obj("tutor_hint", 0, -1.5f, tutor, "tutor_hint"), "hint", 1, true);
		// Inactive during loading, so Ready does not wake it; Tutor_1's SetActive(true) wakes it
		// later.
		tutor.gameObject.SetActive(false);
		menu.tutor_el = tutor.gameObject;
		// _Game_OVER finds this object by the exact name "fade_screen_2", so renaming it breaks
		// that lookup. The colour starts fully transparent.
		SpriteRenderer fade = Obj("fade_screen_2", 0, 0, (Component)null, "fade").GetComponent<SpriteRenderer>();
		fade.color = new Color(0, 0, 0, 0);

		// Texts
		GameObject comboText = Host.Prefab(Text("combo_text", 0, 0, "", null).gameObject);
		// Combo_Check clones this prefab and writes "COMBO +n" into its TextMesh.
		comboText.AddComponent<Text_Up_Effect>()._text = comboText.GetComponent<TextMesh>();
		comboText.GetComponent<Text_Up_Effect>().combo = true;
		gm.combo_text = comboText;
		// The laser text prefab, handed to laser_trigger below, with its words and its own audio
		// clip.
		GameObject laserText = Host.Prefab(Text("laser_text", 0, 0, "", null).gameObject);
		Text_Up_Effect lte = laserText.AddComponent<Text_Up_Effect>();
		lte._text = laserText.GetComponent<TextMesh>();
		lte.laser = true;
		lte.words = new[] { "NICE", "COOL", "WOW" };
		lte.have_audio = true;
		laserText.AddComponent<AudioSource>().clip = Blank("laser_sound", 0.5f);

		// It starts inactive. _Game_OVER reads an inactive score as the tutorial having run: it
		// then ends the tutorial and shows the score.
		TextMesh score = Text("3Dtext_current", 0, 2.19f, "0");
		score.gameObject.SetActive(false);
		gm.current_score = score;
		// Drawn at half scale; its digit sprites go under the "digits" child.
		GameObject hsMain = Obj("high_score_main", 0, 3, (Component)null);
		hsMain.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		sprite_text st = hsMain.AddComponent<sprite_text>();
		st.container = Obj("digits", 0, 0, hsMain).transform;
		st.centering = true;
		st._scale = true;
		st._color = new Vector3(1, 1, 1);
		st.numbers = Sprites("digit", 10);
		// The digit prefab that sprite_text gets, along with sprites digit_0 to digit_9.
		st.pref = Host.Prefab(Obj("digit", 0, 0, (Component)null, "digit"));
		gm.high_score_main = st;

		// Start values, which Start_GAME copies into the static speed and spawn time. Every
		// increase_time seconds Update raises the speed by speed_step, capped at max_speed, and
		// cuts spawn_time by spawn_step, floored at min_spawn_time.
		gm.spawn_order = Obj("spawn_order", 0, 0, (Component)null).AddComponent<Spawn_Order>();
		gm.columns = columns;
		// With spawn_y 5.6, the fifth piece of a wave (i = 4) spawns at 5.6 + 4 x 1.5 = 11.6. Its
		// unit box reaches 12.1, short of the far borders' inner edge at 12.5.
		gm.spawn_y = 5.6f;
		gm.start_speed = 2;
		gm.start_spawn_time = 1.6f;
		gm.start_max_speed = 5;
		// Two catches less than 1 second apart count as a combo.
		gm.combo_time = 1;
		gm.continue_points = 2;

		// Slow motion
		GameObject slowGo = Obj("slow_effects", 0, -10.55f, (Component)null);
		// The box spans x -4.93 to 4.93 and y -15.075 to -6.025.
		Box(slowGo, 9.86f, 9.05f);
		SLow_Effects slow = slowGo.AddComponent<SLow_Effects>();
		slow.gr_fade = Obj("slow_fade", 0, 0, slowGo, "slow_fade").GetComponent<SpriteRenderer>();
		slow.filters = new[] { slowGo.AddComponent<AudioLowPassFilter>() };
		// The low-pass filter starts off.
		slow.filters[0].enabled = false;
		slow.g_manager = gm;
		slowGo.AddComponent<AudioSource>().clip = Blank("slow_sound", 1);
		Anim(slowGo, "SLow_Motion", 1);
		Anim(slowGo, "SLow_Motion_end", 0.7f);
		gm.slow_effects = slow;

		// Menu buttons: slots 0 to 2 swap between the menu set and the game-over set
		GameObject leader = Button("leader", -2, -2.6f), achiv = Button("achiv", -0.7f, -2.6f), rate = Button("rate_us", 0.7f, -2.6f);
		// Each menu button shares its spot with a game-over button: leader and home at x -2, achiv
		// and replay at -0.7, rate_us and share at 0.7.
		GameObject home = Button("home", -2, -2.6f), replay = Button("replay", -0.7f, -2.6f), share = Button("share", 0.7f, -2.6f);
		GameObject sound = Button("sound", 2, -2.6f);
		// Child of sound, 1.1 above it, so it stands at world (2, -1.5).
		GameObject music = Button("music", 0, 1.1f, sound);
		GameObject play = Button("play", 0, 0);
		GameObject gameOver = Obj("game_over", 0, 1, (Component)null, "game_over");
		GameObject watch = Button("watch_to_ad", 0, -1.3f);
		GameObject modesButton = Button("modes", -1.5f, -1.5f);
		Obj("modes_glow", 0, 0, modesButton, "modes_glow").GetComponent<SpriteRenderer>().enabled = false;
		GameObject musicPlayer = Button("music_player", 0.5f, -1.5f);
		GameObject pauseMenu = Obj("pause_menu", 0, 0, (Component)null, "pause_menu");
		Button("music_on_pause", 0, -1, pauseMenu);
		// The order matters: buttons_effects takes its parents from the first four entries
		// (leader, achiv, rate_us, sound).
		menu.buttons = new[] { leader, achiv, rate, sound, play, gameOver, watch, modesButton, musicPlayer, pauseMenu };
		menu.swap_buttons = new[] { leader, achiv, home, replay, rate, share };
		// Only the menu set is active at the start, so of each pair that shares a spot, only one
		// shows.
		foreach (GameObject g in new[] { home, replay, share, gameOver, watch, pauseMenu }) g.SetActive(false);
		// Four particle systems, one under each of the first four buttons.
		menu.buttons_effects = Enumerable.Range(0, 4).Select(i => Particles("button_effect", menu.buttons[i].transform)).ToArray();
		menu.sound_rend = sound.GetComponent<SpriteRenderer>();
		menu.music_rend = music.GetComponent<SpriteRenderer>();
		menu.sound_rend.color = new Color(1, 0.8f, 0.2f);
		menu.music_rend.color = new Color(0.2f, 0.8f, 1);
		menu.watch_to_ad = watch;
		// Pause and resume share a spot; resume starts hidden.
		menu.pause = Button("pause", 2.3f, 4.5f).GetComponent<Collider2D>();
		menu.resume = Button("resume", 2.3f, 4.5f).GetComponent<Collider2D>();
		menu.resume.gameObject.SetActive(false);

		GameObject hs = Obj("high_score", -0.42f, 2.02f, (Component)null);
		Obj("best", 0, 0, hs, "best");
		// The "new" badge starts hidden.
		Obj("new_badge", 0.8f, 0, hs, "new_badge").SetActive(false);
		Particles("high_score_sparks", hs.transform);
		menu.high_score = hs;

		GameObject timer = Obj("timer", 0, 0, (Component)null, "timer");
		Timer_Particle tp = timer.AddComponent<Timer_Particle>();
		tp.psystem = Particles("timer_particles", timer.transform);
		tp.color_3 = new Color(1, 0, 0); tp.color_2 = new Color(1, 1, 0); tp.color_1 = new Color(0, 1, 0);
		timer.AddComponent<AudioSource>().clip = Blank("boom", 0.3f);
		// A 3.4-second clip whose events fire Boom_3 at 0.4, Boom_2 at 1.4 and Boom_1 at 2.4.
		menu.Timer_Continue = Anim(timer, "timer", 3.4f, false, null, "0.4", "Boom_3", "1.4", "Boom_2", "2.4", "Boom_1");
		menu.start_light_anim = Anim(Obj("start_light", 0, 0, (Component)null, "start_light"), "start_anim_2", 1);
		menu.no_ads_anim = Anim(Obj("no_ads", -1.5f, 4, (Component)null, "no_ads"), "no_ads_anim", 1);
		menu.no_ads_anim_2 = Anim(Obj("no_ads_2", -1.5f, 4, (Component)null), "no_ads_anim_2", 1);
		menu.line_1 = Particles("line_1", menuGo.transform);
		Particle_order po = menu.line_1.gameObject.AddComponent<Particle_order>();
		po._name = "menu";
		po.order = 5;
		menu.line_2 = Particles("line_2", menuGo.transform);
		menu.line_3 = Particles("line_3", menuGo.transform);
		menu.splash = Obj("splash", 0, 0, (Component)null, "splash");
		GameObject restore = Obj("restore_banner", 0, 4, (Component)null);
		restore.AddComponent<Restore_Banner>().tmesh = Text("restore_text", 0, 0, "RESTORED", restore);
		menu.Restore_Banner = restore;
		menu.yellow = Obj("yellow", 0, 0, (Component)null, "yellow").GetComponent<SpriteRenderer>();
		menu.yellow.enabled = false;

		// Modes panel, made after the menu buttons so its buttons lie on top
		GameObject effects = Obj("screen_effects", 0, 0, (Component)null);
		// Two side sprites at x ±2.6, with three side sprites to choose from.
		screen_effects se = effects.AddComponent<screen_effects>();
		se.left_effect = Obj("side_left", -2.6f, 0, effects, "side").transform;
		se.right_effect = Obj("side_right", 2.6f, 0, effects, "side").transform;
		se.left_rend = se.left_effect.GetComponent<SpriteRenderer>();
		se.right_rend = se.right_effect.GetComponent<SpriteRenderer>();
		se.spr_s = Sprites("side", 3);
		// The laser lies on the catchers' line, spanning all four, as far up as they reach.
		GameObject laser = Obj("laser_effect", 0, -4, (Component)null, "laser_effect");
		// At y -4, the box spans x -2.7 to 2.7. That is exactly the outer columns' ±2.1 plus a
		// catcher's half-width of 0.6, and its height of 0.6 matches the catchers' boxes.
		Box(laser, 5.4f, 0.6f);
		laser_trigger lt = laser.AddComponent<laser_trigger>();
		lt.g_manager = gm;
		lt.text_prefab = laserText;

		// The panel waits above the screen at y 13 and starts inactive.
		GameObject panel = Obj("modes_panel", 0, 13, (Component)null, "modes_panel");
		Modes modes = Obj("modes_manager", 0, 0, (Component)null).AddComponent<Modes>();
		modes.g_manager = gm;
		// The first four panel buttons stand at y 2, 1, 0 and -1, the same values as
		// selection_poses, listed in Mode_Type order. The selection marker starts on classic's
		// row.
		modes.selection_poses = new[] { 2f, 1f, 0f, -1f };
		foreach (var b in new[] { ("classic", 2f), ("madness", 1f), ("shoot", 0f), ("escape", -1f), ("close_modes", -3f) }) Button(b.Item1, 0, b.Item2, panel);
		menu.coming_soon = Text("coming_soon", 0, -2, "COMING SOON", panel);
		// At y 2, the selection marker starts beside the classic button.
		modes.selection = Obj("mode_selection", -1.5f, 2, panel, "mode_selection").transform;
		modes.screen_effects = effects;
		modes.laser_effect = laser;
		modes.NEW = Text("NEW", 0, 0.6f, "NEW", modesButton);
		modes.NEW.gameObject.SetActive(false);
		// Sharing the one array keeps the values identical. This matters because
		// Game_Manager.Spawn drops a column only when its x equals a barrier's x exactly.
		modes.barriers_x = columns;
		modes.barriers_y = new[] { -1f, 0f, 1f, 2f };
		Transform[] barriers = new Transform[2];
		for (int i = 0; i < 2; i++) {
			GameObject b = Obj(i == 0 ? "barrier_a" : "barrier_b", 0, 0, (Component)null, "barrier");
			// At zero scale, Host.Show lists nothing for the barrier.
			b.transform.localScale = Vector3.zero;
			Box(b, 1.4f, 1.4f);
			barrier br = b.AddComponent<barrier>();
			br.ps_spark = Particles("barrier_spark", b.transform);
			br.ps_area1 = Particles("barrier_area_1", b.transform);
			br.ps_area2 = Particles("barrier_area_2", b.transform);
			barriers[i] = b.transform;
		}
		modes.barrier_a = barriers[0];
		modes.barrier_b = barriers[1];
		// Also starts at zero scale.
		modes.cool_text = Text("cool_text", 0, 1, "COOL", null).transform;
		modes.cool_text.localScale = Vector3.zero;
		menu.mode_object = panel;
		menu._modes = modes;
		// Hiding the panel during loading means its scripts wake only when it is first shown.
		panel.SetActive(false);

		// Music_Effect reads the play, watch-ad, music-player and NEW transforms made above.
		me.start = play.transform;
		me.start_rend = play.GetComponent<SpriteRenderer>();
		me.watch_ad = watch.transform;
		me.music_icon = musicPlayer.transform;
		me.NEW = modes.NEW.transform;

		// Music: two sources the switcher alternates, the player's canvas
		GameObject switcherGo = Obj("music_switcher", 0, 0, (Component)null);
		// Two sources, each with its own child object; the menu's _music is source a.
		Music_Switcher sw = switcherGo.AddComponent<Music_Switcher>();
		sw.music_audio_a = Obj("music_a", 0, 0, switcherGo).AddComponent<AudioSource>();
		sw.music_audio_b = Obj("music_b", 0, 0, switcherGo).AddComponent<AudioSource>();
		// Blank tracks of 60 and 50 seconds.
		sw.music_clips = new[] { Blank("music_1", 60), Blank("music_2", 50) };
		menu.music_switcher = sw;
		menu._music = sw.music_audio_a;

		// The canvas and the player's panels are UI objects, so their RectTransform casts hold.
		GameObject canvas = Host.UI("canvas");
		GameObject mpGo = UI("music_player_panel", 0, 0, canvas);
		Music_Player mp = mpGo.AddComponent<Music_Player>();
		mp.menu = menu;
		mp.switcher = sw;
		mp._music_a = sw.music_audio_a;
		// The track prefab is built from Host.UI, so its transform can be cast to RectTransform.
		GameObject track = Host.Prefab(Host.UI("track"));
		Music_Track mt = track.AddComponent<Music_Track>();
		mt.txt = track.AddComponent<Text>();
		// The cast is valid only because the track was made by Host.UI.
		mt.rect = (RectTransform)track.transform;
		track.AddComponent<Button>();
		mp.track_prefab = track;
		mp.content = (RectTransform)UI("content", 0, 0, mpGo).transform;
		mp.checker = (RectTransform)UI("checker", 0, 0, mpGo).transform;
		mp.close = UIButton("close_music", 0, -900, mpGo);
		mp.info_open = UIButton("info_open", 400, -900, mpGo);
		mp.info_container = UI("info", 0, 0, mpGo);
		mp.info_container.AddComponent<Text>().text = "Your mp3 files of 1 MB or more, from the phone's music folder";
		mp.info_close = UIButton("info_close", 0, -300, mp.info_container);
		mp.info_container.SetActive(false);
		mp.loader_container = UI("loader", 0, 0, mpGo);
		mp.loader_container.AddComponent<Text>().text = "loading";
		mp.loader_container.SetActive(false);
		menu._Music_Player = mp;
		menu._canvas = canvas;

		// Wakes every object active in the hierarchy and ends loading. From here on, activating an
		// object wakes its scripts and deactivating one stops their coroutines.
		Host.Ready();
	}
}
