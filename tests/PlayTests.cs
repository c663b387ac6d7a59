/*
 * These xUnit facts drive the game's scenes through the inherited helpers: they tap named objects,
 * wait with Run, drag pieces with Host, and then check Game_Manager's static fields, PlayerPrefs,
 * shown objects and printed log lines. The shared helpers find the pieces in play, take the lowest
 * one, and drag it into one of four fixed column positions. A catch counts as right when that
 * column is the matcher column for the piece's color. Static state such as score, game_ready and
 * global_direction carries the game's state from one step to the next, so each assertion depends
 * on the taps and waits before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Launch, the games of each mode and the menus around them.
public class PlayTests : Game {
	/// <summary>
	/// These are the x positions of columns 0 to 3. Flick drags to them, and the shoot, swap and
	/// escape checks compare piece and matcher x against them with exact equality.
	/// </summary>
	static readonly float[] columns = { -2.1f, -0.7f, 0.7f, 2.1f };
	/// <summary>
	/// Each read looks the object up again rather than caching it.
	/// </summary>
	static Game_Manager GM { get { return Get("Main Camera").GetComponent<Game_Manager>(); } }
	static MENU Menu { get { return Get("__MENU__").GetComponent<MENU>(); } }

	/// <summary>
	/// Only tagged pieces whose collider is still enabled count. A piece that has been caught, shot
	/// or burst disables its collider and drops out, so the tests use this to tell pieces in play
	/// from pieces on their way out. The result is empty when none are left.
	/// </summary>
	static Element[] Pieces() {
		return GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Element>()).Where(e => e.collider2D.enabled).ToArray();
	}
	/// <summary>
	/// First throws if no matcher has this color. After a swap, the result follows the matcher to
	/// its new column_index.
	/// </summary>
	static int Column(Color_Type c) { return GM.matchers.First(m => m._type == c).column_index; }

	// Picks the piece, moves it to a column and flicks it along (1) or against (-1) its travel.
	static void Flick(Element e, int column, int dir = 1) {
		Vector2 p = e.transform.position;
		// The drag ends 1.5 units from the start along dir times global_direction. For example,
		// with direction -1 a piece at y 3 flicked with dir 1 ends at y 1.5, and one flicked with
		// dir -1 ends at y 4.5.
		Host.Drag(p, new Vector2(columns[column], p.y + 1.5f * dir * Game_Manager.global_direction));
	}
	static Element Next() {
		// It waits up to 200 rounds of 0.1 s for a piece. If none appears by then, First on the
		// next line throws.
		for (int i = 0; i < 200 && Pieces().Length == 0; i++) Run(0.1f);
		return Pieces().OrderBy(e => e.transform.position.y).First();
	}

	// A new game in a mode (0 classic, 1 madness, 2 shoot, 3 escape), the tutorial already seen.
	static void Play(string mode = null) {
		Launch();
		// The flag is set after Launch and before play is tapped, so this game skips the tutorial.
		PlayerPrefs.SetInt("tutor_1", 1);
		// Passing null leaves whatever mode is already selected.
		if (mode != null) { Tap("modes"); Run(0.8f); Tap(mode); Run(1.2f); }
		Tap("play");
		Run(2.5f);
	}
	static void ScoreOneThenLose() {
		Element e = Next();
		Flick(e, Column(e._color));
		Run(1.5f);
		LoseOne();
	}
	static void LoseOne() {
		Element e = Next();
		// Adding one modulo 4 always gives another column, for example 3 becomes 0. That makes the
		// catch wrong.
		Flick(e, (Column(e._color) + 1) % 4);
		Run(2.5f);
	}

	[Fact]
	public void Launch_shows_the_menu_after_the_splash() {
		Scene.Build(1);
		Run(3);
		Tap("modes");
		// Tapping modes during the splash must not open the panel.
		Assert.False(MENU.modes_mode);
		Run(3.5f);
		Assert.False(Shown("splash"));
		Assert.True(Menu._active && MENU.sounds && MENU.musics);
		Assert.True(A.isPlaying);
		Assert.False(Get("laser_effect").activeSelf);
		Assert.True(Printed("Play Games: activated") && Printed("Play Games: signed in"));
	}

	[Fact]
	public void First_classic_game_runs_the_tutorial_then_catches_score() {
		Launch();
		Tap("play");
		// The first tap on play already requests an interstitial.
		Assert.True(Printed("interstitial requested"));
		Run(9);
		Assert.False(Shown("play"));
		Assert.True(Shown("pause") && Shown("tutor_piece"));
		Assert.False(Shown("yellow"));
		// The game count rises as soon as play is tapped, even though the tutorial comes first.
		Assert.Equal(1, PlayerPrefs.GetInt("games_played"));
		Element tutor = Get("tutor_piece").GetComponent<Element>();
		// Column 0 takes the tutorial piece. The collider switching off 0.3 s later shows it was
		// caught.
		Flick(tutor, 0);
		Run(0.3f);
		Assert.False(tutor.collider2D.enabled);
		Run(1.7f);
		Assert.True(Game_Manager.game_ready && Shown("3Dtext_current"));
		Element e = Next();
		Flick(e, Column(e._color));
		Run(1.5f);
		Assert.Equal(1, Game_Manager.score);
		Assert.Equal("1", GM.current_score.text);
	}

	[Fact]
	public void A_wrong_catch_ends_the_tutorial_with_the_game() {
		Launch();
		Tap("play");
		Run(9);
		// Column 2 is the wrong catcher for the tutorial piece, so the tutorial ends as a game
		// over.
		Flick(Get("tutor_piece").GetComponent<Element>(), 2);
		Run(4);
		Assert.True(Shown("replay") && Shown("3Dtext_current"));
		Assert.False(Shown("fade_screen_2") || Game_Manager.game_ready);
		Assert.Empty(Pieces());
	}

	[Fact]
	public void Later_classic_games_start_at_once() {
		Play();
		Assert.True(Game_Manager.game_ready);
		Assert.Null(GameObject.Find("tutor_piece"));
		Run(2);
		Assert.NotEmpty(Pieces());
	}

	[Fact]
	public void Close_catches_make_a_combo_and_wrong_catches_end_the_game() {
		Play();
		Run(3);
		// The two lowest pieces are flicked in the same step so that their catches land close
		// together. The score of 3 and the COMBO +2 line confirm the combo.
		Element[] two = Pieces().OrderBy(e => e.transform.position.y).Take(2).ToArray();
		foreach (Element e in two) Flick(e, Column(e._color));
		Run(1.2f);
		Assert.Equal(3, Game_Manager.score);
		Assert.Contains(Host.Show(), l => l.Contains("COMBO +2"));
		LoseOne();
		Assert.False(Game_Manager.game_ready);
		Assert.True(Shown("replay"));
	}

	[Fact]
	public void A_piece_flicked_back_bursts_past_the_far_border() {
		Play();
		Element e = Next();
		// A dir of -1 throws the piece back against its travel.
		Flick(e, Column(e._color), -1);
		Run(1.5f);
		// A destroyed Unity object compares equal to null, so a piece that is already gone passes
		// this check too.
		Assert.True(e == null || !e.collider2D.enabled);
		Assert.True(Game_Manager.game_ready);
		// The game over bursts the pieces in play only, not the one still flying off after its burst.
		Element w = Next();
		Flick(w, (Column(w._color) + 1) % 4);
		Run(0.5f);
		Assert.False(Game_Manager.game_ready);
		// Each shown line is split on spaces, and its third token is parsed as a number after a
		// closing parenthesis is trimmed. The check fails if any blow(Clone) line has a value
		// above 14.
		Assert.DoesNotContain(Host.Show(), l => l.StartsWith("blow(Clone)") && float.Parse(l.Split(' ')[2].TrimEnd(')')) > 14);
	}

	[Fact]
	public void Waves_speed_up_and_the_mods_fire() {
		Play();
		Run(4);
		Assert.True(Game_Manager.global_speed > GM.start_speed);
		Assert.True(Game_Manager.spawn_time < GM.start_spawn_time);
		// The matchers are switched off before the long loop. The loop then runs at most 1500
		// rounds of ten steps until a flip, a swap and a slow-down have each been seen.
		foreach (Matcher m in GM.matchers) m._active = false;
		bool flipped = false, swapped = false, slowed = false;
		SLow_Effects slow = Get("slow_effects").GetComponent<SLow_Effects>();
		for (int i = 0; i < 1500 && !(flipped && swapped && slowed); i++) {
			int direction = Game_Manager.global_direction;
			for (int f = 0; f < 10; f++) {
				// Positions are taken before each step so the step's displacement can be measured.
				// For example, with a step of 0.02 and a speed of 5, a slowed piece moves 0.06,
				// checked to four decimals.
				var ys = Pieces().ToDictionary(p => p, p => p.transform.position.y);
				Host.Step();
				// Slow motion: every piece inside its band moves at 0.6 of its speed.
				if (slow.ready) foreach (var (p, y) in ys)
					if (Mathf.Abs(y) < 3) Assert.Equal(Host.step * Game_Manager.global_speed * 0.6f, Mathf.Abs(p.transform.position.y - y), 4);
			}
			// A flip bursts the pieces in flight: only new ones, at the new edge, are in play.
			if (Game_Manager.global_direction != direction) Assert.All(Pieces(), p => Assert.True(p.transform.position.y * Game_Manager.global_direction < -4));
			// A flip counts once direction is 1, the first matcher sits above y 0, and the laser
			// is shown.
			flipped |= Game_Manager.global_direction == 1 && GM.matchers[0].transform.position.y > 0 && Shown("laser");
			// A swap counts only when it has finished: the matcher's column differs from its type
			// index and it sits exactly on that column's x.
			swapped |= GM.matchers.Any(m => m.column_index != (int)m._type && m.transform.position.x == columns[m.column_index]);
			slowed |= slow.ready;
		}
		Assert.True(flipped && swapped && slowed);
		Tap("pause");
		Run(1);
		// Start_GAME, called directly after pausing, must put every matcher back in its type's
		// column below y 0 and reset direction to -1.
		GM.Start_GAME();
		Assert.True(GM.matchers.All(m => m.column_index == (int)m._type && m.transform.position.y < 0));
		Assert.Equal(-1, Game_Manager.global_direction);
	}

	[Fact]
	public void Game_over_shows_its_buttons_saves_the_high_score_and_shows_ads_in_turn() {
		Play();
		ScoreOneThenLose();
		Assert.True(Shown("home") && Shown("replay") && Shown("share") && Shown("watch_to_ad") && Shown("new_badge"));
		// At game over the score text is moved to y 3.75.
		Assert.Equal(3.75f, GM.current_score.transform.localPosition.y);
		Assert.Equal(1, PlayerPrefs.GetInt("high_score"));
		Assert.True(Printed("score 1 to") && Printed("banner smartBanner at TopCenter"));
		Assert.False(Printed("interstitial shown"));
		Tap("replay");
		Run(2);
		// The second game ends at score 0, which does not beat the saved 1, so there is no new
		// badge. This time the interstitial is shown.
		LoseOne();
		Assert.False(Shown("new_badge"));
		Assert.True(Printed("interstitial shown"));
	}

	[Fact]
	public void No_ads_and_no_continue_points_leave_banner_and_continue_out() {
		Play();
		// Both settings are changed after the game starts and take effect at the next game over.
		PlayerPrefs.SetInt("no_ads", 1);
		GM.continue_points = 0;
		LoseOne();
		Assert.True(Shown("replay"));
		Assert.False(Shown("watch_to_ad"));
		Assert.False(Printed("banner smartBanner"));
		Run(10);
		Assert.True(Get("no_ads").GetComponent<Animation>().isPlaying && Get("no_ads_2").GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void Offline_no_ad_is_asked_for() {
		// The host is set offline before Play, so nothing in the run is online.
		Host.online = false;
		Play();
		LoseOne();
		Tap("watch_to_ad");
		Run(4);
		Assert.False(Printed("Unity Ads") || Printed("banner smartBanner") || Game_Manager.game_ready);
	}

	// Each wave range has its own odds and steps; shoot and escape have their own tables.
	[Fact]
	public void Spawn_order_gives_each_wave_range_its_modes_and_steps() {
		Launch();
		Spawn_Order order = GM.spawn_order;
		// The local function samples get(wave) 400 times and returns the distinct modes in
		// ascending order. The many draws make it unlikely that a mode with nonzero odds is
		// missed. Each call also sets Game_Manager statics, which the lines after it check.
		int[] Modes(System.Func<int, int> get, int wave) { return Enumerable.Range(0, 400).Select(i => get(wave)).Distinct().OrderBy(m => m).ToArray(); }
		Assert.Equal(new[] { 1 }, Modes(order.GET_MODE, 14));
		Assert.Equal(0.07f, Game_Manager.speed_step);
		Assert.Equal(new[] { 1, 2, 6 }, Modes(order.GET_MODE, 15));
		Assert.Equal(0.045f, Game_Manager.speed_step);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Modes(order.GET_MODE, 800));
		Assert.Equal((6.4f, 0.6f), (Game_Manager.max_speed, Game_Manager.min_spawn_time));
		// For wave 2, GET_MODE_2 must leave spawn_time at 1, while wave 1 sets it to 0.5.
		Game_Manager.spawn_time = 1;
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 7 }, Modes(order.GET_MODE_2, 2));
		Assert.Equal(1, Game_Manager.spawn_time);
		order.GET_MODE_2(1);
		Assert.Equal(0.5f, Game_Manager.spawn_time);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Modes(order.GET_MODE_3, 60));
		Assert.Equal((1.8f, 0.02f), (Game_Manager.spawn_time, Game_Manager.speed_step));
	}

	[Fact]
	public void Replay_starts_a_new_game_and_hides_the_flash() {
		Play();
		LoseOne();
		Tap("replay");
		Run(1.5f);
		// The pause button is back within 1.5 s of replay, and the score restarts at 0.
		Assert.True(Game_Manager.game_ready && Shown("pause"));
		Assert.Equal(0, Game_Manager.score);
		Run(2);
		Assert.False(Shown("replay") || Shown("yellow"));
		Assert.NotEmpty(Pieces());
	}

	[Fact]
	public void Home_goes_back_to_the_menu() {
		Play();
		LoseOne();
		Tap("home");
		Run(1.5f);
		Assert.True(Shown("play") && Shown("modes") && Shown("leader") && Shown("digit(Clone)"));
		Assert.False(Shown("replay") || Shown("3Dtext_current"));
		Tap("play");
		Run(3);
		Assert.True(Game_Manager.game_ready);
	}

	[Fact]
	public void A_finished_video_continues_with_the_score_kept() {
		Play();
		ScoreOneThenLose();
		Tap("watch_to_ad");
		Run(0.1f);
		// ADS_mode is on while the video plays and off once it has finished.
		Assert.True(MENU.ADS_mode && Printed("video rewardedVideoZone shown"));
		Run(4);
		Assert.False(MENU.ADS_mode);
		Assert.True(Shown("timer"));
		// Both colors are compared as strings because Color.ToString rounds each component, so
		// tiny float differences do not fail the check.
		Assert.Equal(new Color(1, 0, 0).ToString(), Get("timer_particles").GetComponent<ParticleSystem>().startColor.ToString());
		Run(2.5f);
		Assert.True(Game_Manager.game_ready && Shown("pause"));
		Assert.Equal(1, Game_Manager.score);
		// The continue uses up one point, leaving 1, and continue_used records that it happened.
		Assert.Equal(1, GM.continue_points);
		Assert.Equal(1, PlayerPrefs.GetInt("continue_used"));
		Assert.False(Shown("yellow"));
	}

	[Fact]
	public void Pause_freezes_play_and_opens_the_playlist() {
		Play();
		Tap("pause");
		// Pausing sets timeScale to 0, and it stays at 0 while the music canvas is open.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("pause_menu") && Shown("resume"));
		Assert.Equal(0.4f, B.volume);
		Tap("music_on_pause");
		Run(1);
		Assert.True(Get("canvas").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Tap("close_music");
		Tap("resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game_Manager.game_ready && Shown("pause"));
	}

	[Fact]
	public void Sound_and_music_toggle_music_only_in_classic() {
		Launch();
		Tap("sound");
		Assert.True(Get("__MENU__").GetComponent<AudioSource>().mute);
		Tap("music");
		Assert.True(A.mute && B.mute);
		Tap("modes");
		Run(0.8f);
		Tap("escape");
		Run(1.2f);
		// In escape the music button turns musics off. Picking madness afterwards turns it back
		// on.
		Tap("music");
		Assert.False(MENU.musics);
		Tap("modes");
		Run(0.8f);
		Tap("madness");
		Assert.True(MENU.musics);
	}

	[Fact]
	public void Modes_panel_picks_a_mode_and_drops_the_NEW_label() {
		Launch();
		Assert.True(Shown("NEW"));
		Tap("modes");
		Run(0.8f);
		// The panel must slide to y 0, checked to two decimals.
		Assert.Equal(0, Get("modes_panel").transform.localPosition.y, 2);
		Tap("shoot");
		Assert.Equal(Mode_Type.shoot, Game_Manager._mode);
		Run(1.2f);
		Assert.False(Get("modes_panel").activeSelf || MENU.modes_mode || Shown("NEW"));
		Assert.Equal(0, PlayerPrefs.GetInt("NEW_Modes"));
		Assert.True(MENU.musics);
		Tap("modes");
		Run(0.8f);
		Tap("close_modes");
		Run(1.2f);
		Assert.Equal(Mode_Type.shoot, Game_Manager._mode);
		Tap("play");
		Run(3);
		Assert.True(Get("laser_effect").activeSelf);
	}

	[Fact]
	public void Madness_sizes_pieces_by_the_music_and_cycles_side_effects() {
		Play("madness");
		Assert.True(Get("screen_effects").activeSelf);
		Element e = Next();
		Run(0.1f);
		// In madness a fresh piece is at 0.8 scale after 0.1 s.
		Assert.Equal(0.8f, e.transform.localScale.x, 3);
		Sprite side = Get("side_left").GetComponent<SpriteRenderer>().sprite;
		// After 19 s the side sprite has changed, and the border matches the contour's color.
		Run(19);
		Assert.NotEqual(side, Get("side_left").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(Get("contour").GetComponent<SpriteRenderer>().color.ToString(), Get("madness_border_left").GetComponent<SpriteRenderer>().color.ToString());
	}

	[Fact]
	public void Shoot_taps_pieces_catches_with_the_laser_clears_round_bombs_and_ends_at_a_wrong_catch() {
		Play("shoot");
		Assert.True(Get("laser_effect").activeSelf);
		Element e = Next();
		// Tapping a piece shoots it: its collider switches off and the score stays at 0.
		Host.Tap((Vector2)e.transform.position);
		Assert.False(e.collider2D.enabled);
		Assert.Equal(0, Game_Manager.score);
		// Shoots the pieces headed for a wrong catcher; the others are caught and lasered.
		Element bomb = null;
		for (int i = 0; i < 600 && bomb == null; i++) {
			// Pieces that are not bombs, sit off their own matcher's column and are below y 2 are
			// shot. The rest are left to be caught.
			foreach (Element p in Pieces().Where(p => p._color != Color_Type.bomb && p.transform.position.x != columns[Column(p._color)] && p.transform.position.y < 2))
				Host.Tap((Vector2)p.transform.position);
			Run(0.1f);
			Assert.True(Game_Manager.game_ready);
			// Every piece of a wave comes into play, the fifth too.
			Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Player"), g => !g.collider2D.enabled && g.transform.position.y > 6);
			// A bomb is taken once the score is at least 2 and the laser text is shown. If no bomb
			// turns up within 600 rounds, bomb stays null and the next line throws.
			if (Game_Manager.score >= 2 && Shown("laser_text(Clone)")) bomb = Pieces().FirstOrDefault(p => p._color == Color_Type.bomb && p.transform.position.y < 4);
		}
		Vector3 at = bomb.transform.position;
		// The nearby pieces are those inside a box reaching 1.5 units from the bomb on each axis.
		Element[] near = Pieces().Where(p => p != bomb && Mathf.Abs(p.transform.position.x - at.x) < 1.5f && Mathf.Abs(p.transform.position.y - at.y) < 1.5f).ToArray();
		int before = Game_Manager.score;
		Host.Tap((Vector2)at);
		Assert.False(bomb.collider2D.enabled);
		Assert.All(near, p => Assert.False(p.collider2D.enabled));
		// Each piece cleared by the bomb adds at least one point.
		Assert.True(Game_Manager.score >= before + near.Length);
		Run(8);
		Assert.False(Game_Manager.game_ready || Get("laser_effect").activeSelf);
		Assert.True(Shown("replay"));
	}

	// Enemies fall clear of the barriers; the player steers each other piece round them to its catcher.
	[Fact]
	public void Escape_a_careful_player_lives_to_see_the_barriers_renewed() {
		Play("escape");
		Transform[] barriers = { Get("barrier_a").transform, Get("barrier_b").transform };
		// A barrier is ahead when it is in the column and the piece is above it or less than 0.9
		// below it. For a barrier at y 0, a piece at y 1 has it ahead and a piece at -1 does not.
		bool Ahead(int column, float y) => barriers.Any(b => b.position.x == columns[column] && y > b.position.y - 0.9f);
		// A move crosses a barrier when the barrier is within 1.1 vertically and its x lies
		// between the piece's x and the target column's x, which makes the product zero or less.
		// For example, from -2.1 to column 2 at 0.7 with a barrier at -0.7, the product is 1.4
		// times -1.4, so the move crosses.
		bool Crosses(float x, int column, float y) => barriers.Any(b => Mathf.Abs(b.position.y - y) < 1.1f && (b.position.x - x) * (b.position.x - columns[column]) <= 0);
		float started = Time.time;
		int renewed = -1;
		// The loop stops 16 rounds after the renewal or after 300 rounds, whichever comes first.
		for (int i = 0; i < 300 && (renewed < 0 || i < renewed + 16); i++) {
			foreach (Element p in Pieces().Where(p => p._color != Color_Type.bomb)) {
				Vector2 at = p.transform.position;
				int home = Column(p._color);
				// The target is the column nearest home with no barrier ahead. On a tie the lower
				// column wins, because Range is ascending and OrderBy is stable. With only two
				// barriers, at least two columns are free, so First always finds one.
				int target = Enumerable.Range(0, 4).Where(c => !Ahead(c, at.y)).OrderBy(c => Mathf.Abs(c - home)).First();
				// Pressed where no other piece lies.
				Vector2? press = new[] { 0f, -0.4f, 0.4f }.Select(d => (Vector2?)(at + new Vector2(0, d))).FirstOrDefault(q => Physics2D.OverlapPoint(q.Value, 1 << 8) == p.collider2D);
				// The piece is dragged only if it is off its target column, a press point was
				// found, and no barrier lies across the move.
				if (at.x != columns[target] && press != null && !Crosses(at.x, target, at.y)) Host.Drag(press.Value, new Vector2(columns[target], press.Value.y));
			}
			Run(0.1f);
			Assert.True(Game_Manager.game_ready);
			// The cool text growing above zero scale marks the renewal. By then more than 22 s
			// have passed and both barriers are hidden.
			if (renewed < 0 && Get("cool_text").transform.localScale.x > 0) {
				renewed = i;
				Assert.True(Time.time - started > 22 && barriers.All(b => !b.GetComponent<SpriteRenderer>().enabled));
			}
		}
		Assert.True(renewed > 0 && barriers.All(b => b.GetComponent<SpriteRenderer>().enabled) && Game_Manager.score > 0);
	}

	[Fact]
	public void Escape_enemies_must_not_be_touched_and_barriers_end_the_game() {
		Play("escape");
		Run(1);
		Transform a = Get("barrier_a").transform, b = Get("barrier_b").transform;
		Assert.Equal(0.45f, a.localScale.x, 2);
		Assert.True(a.GetComponent<SpriteRenderer>().enabled);
		// Both barriers are moved to x 9, away from every column, and the matchers are switched
		// off, so the enemy tap alone has to end the game.
		a.position = b.position = new Vector3(9, 0, 0);
		foreach (Matcher m in GM.matchers) m._active = false;
		Element enemy = null;
		for (int i = 0; i < 300 && enemy == null; i++) {
			Run(0.1f);
			enemy = Pieces().FirstOrDefault(p => p._color == Color_Type.bomb && p.transform.position.y < 4.5f);
		}
		Assert.True(enemy.transform.GetChild(2).gameObject.activeSelf);
		// The tutor_2 flag must hold a value from 1 to 3.
		Assert.InRange(PlayerPrefs.GetInt("tutor_2"), 1, 3);
		Host.Tap((Vector2)enemy.transform.position);
		Run(2.5f);
		Assert.False(Game_Manager.game_ready);
		Assert.True(Shown("replay"));

		Tap("replay");
		Run(2);
		Element e = Next();
		// Barrier a is put in the piece's column and b is moved away. The game must end about 0.6
		// s after the piece falls below y 1.5.
		a.position = new Vector3(e.transform.position.x, 0, 0);
		b.position = new Vector3(9, 0, 0);
		while (e.transform.position.y > 1.5f) { Assert.True(Game_Manager.game_ready); Run(0.1f); }
		Run(0.6f);
		Assert.False(Game_Manager.game_ready);
	}
}
