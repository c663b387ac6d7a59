/*
 * Plays the game's scene through the host and checks several things: music picked from the phone's
 * music folder, the effects driven by the music level, switching between the two built-in clips,
 * menu services, the high score digits, the scrolling backdrop, small effects and Spine timelines.
 * More writes its tracks into the music folder before Launch and records each path. Its Dispose
 * deletes those files and then runs Game's Dispose, which fails the test if any script threw. Each
 * test sets prefs and files first, then calls Launch, and only then uses Tap and Run to move game
 * time forward before reading objects by name.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Helpers; tracks put in the phone's music folder before launch are taken away after.
public abstract class More : Game, System.IDisposable {
	/// <summary>
	/// Fixed folder the tests write tracks into; the process needs write access to it.
	/// </summary>
	const string dir = "/mnt/sdcard/Music";
	/// <summary>
	/// Path of the encoded tone, filled on the first Put that needs it and shared by every test in
	/// the process.
	/// </summary>
	static string tone;
	/// <summary>
	/// Every path created by Put and Locked for this test, deleted again in Dispose.
	/// </summary>
	readonly List<string> put = new List<string>();

	// 30 s of 440 Hz as a 320 kbps mono mp3 (about 1.2 MB), encoded by lame once per run.
	static string Tone() {
		// lame writes to a .part file that is moved over the mp3 only after lame exits, so a
		// partly written mp3 is not found by the size check below.
		string mp3 = Path.Combine(Path.GetTempPath(), "tests_tone440.mp3"), wav = mp3 + ".wav";
		// A 30 s mono 320 kbps mp3 is 30 × 320000 / 8 = 1,200,000 bytes, so any cached file of at
		// least 1,000,000 bytes is reused and a shorter one is rebuilt.
		if (File.Exists(mp3) && new FileInfo(mp3).Length >= 1000000) return mp3;
		// 44100 × 30 = 1,323,000 mono samples of 16 bits, so 2n bytes of data.
		int rate = 44100, n = rate * 30;
		using (var w = new BinaryWriter(File.Create(wav))) {
			// 44-byte PCM WAV header: RIFF size 36 + data bytes, then a 16-byte fmt chunk with
			// format 1 (PCM) and 1 channel.
			w.Write("RIFF"u8); w.Write(36 + 2 * n); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
			// Byte rate is 2 × rate and block align is 2, because each mono sample takes 2 bytes;
			// the data chunk holds 2n bytes.
			w.Write(rate); w.Write(2 * rate); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(2 * n);
			// An amplitude of 16000 keeps every sample inside the short range; sample i is
			// sin(2π·440·i/44100).
			for (int i = 0; i < n; i++) w.Write((short)(16000 * System.Math.Sin(2 * System.Math.PI * 440 * i / rate)));
		}
		// -b 320 sets the bitrate and -m m sets mono; WaitForExit holds the test until encoding
		// has ended.
		Process.Start("lame", new[] { "--quiet", "-b", "320", "-m", "m", wav, mp3 + ".part" }).WaitForExit();
		File.Move(mp3 + ".part", mp3, true);
		File.Delete(wav);
		return mp3;
	}

	// That file in the music folder: the tone, or that many plain bytes.
	protected string Put(string name, int bytes = 0) {
		// Returns only the file name, which is the name the tests tap and look for in the list.
		string path = Path.Combine(dir, name);
		Directory.CreateDirectory(dir);
		put.Add(path);
		// With bytes > 0 the file is that many zero bytes, which lets a size limit be checked
		// without real audio; otherwise the tone is copied in, overwriting a file of the same
		// name.
		if (bytes > 0) File.WriteAllBytes(path, new byte[bytes]);
		else File.Copy(tone ??= Tone(), path, true);
		return name;
	}

	// A folder in the music folder that the scan may not read: the kernel keeps /proc/1/map_files even from root.
	protected void Locked() {
		string path = Path.Combine(dir, "locked");
		Directory.CreateDirectory(dir);
		put.Add(path);
		// File.Delete in Dispose removes this link, not the folder it points at.
		Directory.CreateSymbolicLink(path, "/proc/1/map_files");
	}

	/// <summary>
	/// Re-implementing IDisposable routes the interface call here. The files are deleted before
	/// Game's Dispose asserts, so a thrown script error still leaves the music folder clean for the
	/// next test.
	/// </summary>
	void System.IDisposable.Dispose() {
		foreach (string p in put) File.Delete(p);
		Dispose();
	}

	protected static SpriteRenderer Rend(string name) => Get(name).GetComponent<SpriteRenderer>();
	/// <summary>
	/// Sprite names joined by spaces, for example "digit_3 digit_0 digit_7".
	/// </summary>
	protected static string Sprites(IEnumerable<Component> cs) => string.Join(" ", cs.Select(c => c.GetComponent<SpriteRenderer>().sprite.name));
	protected static void Prefs(string text) => File.WriteAllText(Host.prefsPath, text);
	protected static void Same(Color expected, Color actual) => Assert.Equal(expected.ToString(), actual.ToString());
	/// <summary>
	/// A track counts as listed when a track(Clone) line from Host.Show ends in its quoted file
	/// name.
	/// </summary>
	protected static bool Listed(string name) => Host.Show().Any(l => l.StartsWith("track(Clone) ") && l.EndsWith("\"" + name + "\""));
	/// <summary>
	/// One second of game time after the tap before the list is read.
	/// </summary>
	protected static void Open() { Tap("music_player"); Run(1); }
	protected static void Play(string name) { Tap(name); Run(0.2f); }
	protected static void Pick(string name) { Open(); Play(name); }
}

public class MusicPlayerTests : More {
	[Fact]
	public void Lists_picks_plays_in_a_loop_and_closes() {
		string song = Put("tone.mp3");
		Launch();
		Pick(song);
		Assert.True(Listed(song));
		Assert.True(A.clip.name == song && A.isPlaying && A.loop);
		Tap("close_music");
		Assert.False(Get("canvas").activeSelf);
	}

	[Fact]
	public void Info_panel_blocks_closing_and_picking_until_closed() {
		string song = Put("tone.mp3");
		Launch();
		Open();
		Tap("info_open");
		Tap("close_music");
		// With the info panel open, neither close_music nor tapping the track takes effect: the
		// canvas stays active and A keeps its built-in clip.
		Play(song);
		Assert.True(Get("canvas").activeSelf);
		Assert.NotEqual(song, A.clip.name);
		Tap("info_close");
		Assert.False(Shown("info"));
		Play(song);
		Assert.Equal(song, A.clip.name);
	}

	[Fact]
	public void From_pause_lists_only_lowercase_mp3_of_a_million_bytes_skips_a_locked_folder_and_stays_paused() {
		Prefs("tutor_1=1");
		// 1,000,000 bytes must be listed and 999,999 must not, which pins the size limit at
		// exactly that edge; CAPS.MP3 is big enough but has an upper-case extension.
		string edge = Put("edge.mp3", 1000000), small = Put("small.mp3", 999999), caps = Put("CAPS.MP3", 1200000);
		Locked();
		Launch();
		Tap("play");
		Run(3);
		Tap("pause");
		Tap("music_on_pause");
		Run(0.5f);
		Assert.True(Listed(edge));
		// No loader left showing means the list finished loading despite the unreadable folder.
		Assert.False(Listed(small) || Listed(caps) || Shown("loader"));
		// timeScale stays 0, so opening the music list from pause does not resume the game.
		Assert.Equal(0, Time.timeScale);
	}
}

public class MusicEffectTests : More {
	[Fact]
	public void Output_level_drives_columns_buttons_NEW_and_figures() {
		string song = Put("tone.mp3");
		Launch();
		SpriteRenderer blur = Rend("column_blur");
		Transform figure = Get("figure").transform, NEW = Get("NEW").transform, play = Get("play").transform;
		// The built-in clips are blank, so the level is 0, the blur alpha is 0 and the figure
		// scale is 1 until a track is picked.
		Assert.Equal((0f, 0f, 1f), (Music_Effect.packagedData, blur.color.a, figure.localScale.x));	// blank built-in clips
		Pick(song);
		float level = Music_Effect.packagedData;
		Assert.True(level > 50, "level " + level);
		// Each scale is linear in the level; for example, level 100 gives blur alpha 0.7, play
		// 1.0667, NEW 0.0325 and figure 1.556.
		Assert.Equal(level * 0.007f, blur.color.a, 4);
		Assert.Equal(level / 1500 + 1, play.localScale.x, 4);
		Assert.Equal(level / 8000 + 0.02f, NEW.localScale.x, 4);
		Assert.Equal(level / 180 + 1, figure.localScale.x, 1);	// read a frame later
	}
}

public class MusicSwitcherTests : More {
	[Fact]
	public void Built_in_clips_overlap_six_seconds_and_stop_for_a_picked_track() {
		string song = Put("tone.mp3");
		Launch();
		Assert.True(A.isPlaying);
		// With clip length L, Launch's 6.5 s plus this run reaches L − 4.5 s, which is 0.5 s
		// before b's start at 2 + L − 6 = L − 4; Run(1) then lands 0.5 s after it.
		Run(2 + A.clip.length - 6 - 7);	// music starts at 2 s; b 6 s before a ends
		Assert.False(B.isPlaying);
		Run(1);
		Assert.True(A.isPlaying && B.isPlaying && A.clip != B.clip);
		Pick(song);
		Assert.False(B.isPlaying);
		Assert.Equal(song, A.clip.name);
	}

	[Fact]
	public void A_picked_track_loops_with_no_more_switching() {
		string song = Put("tone.mp3");
		Launch();
		float length = A.clip.length;
		Pick(song);
		// Launch, Open and Play take 7.7 s, so this run ends at L − 2.3 s, past b's turn at L − 4.
		Run(length - 10);	// past b's turn (2 + length - 6) and the 30 s track's end
		Assert.True(A.isPlaying && !B.isPlaying);
		Assert.Equal(song, A.clip.name);
	}
}

public class MenuServiceTests : More {
	[Fact]
	public void Leaderboard_reports_the_high_score_and_shows_the_board() {
		Prefs("high_score=150");
		Launch();
		Tap("leader");
		Assert.True(Printed("Play Games: score 150 to YOUR_LEADERBOARD_ID"));
		Assert.True(Printed("achievement ACHIEVEMENT_ID_SCORE_100 "));
		Assert.True(Printed("Play Games: leaderboard YOUR_LEADERBOARD_ID shown"));
	}

	[Fact]
	public void Achievements_board_is_shown_and_counts_the_game() {
		Launch();
		Tap("achiv");
		Assert.True(Printed("Play Games: achievements shown") && PlayerPrefs.GetInt("games_played") == 1);
	}

	// A count reports the tier it reaches, a score every tier it has reached; counts are saved.
	[Fact]
	public void Achievement_tiers_start_at_their_edges() {
		Launch();
		Game_Achivement ach = Get("__MENU__").GetComponent<MENU>().achivements;
		// Clears the printed log, runs one check and returns each printed id suffix after
		// ACHIEVEMENT_ID_, space-separated, or "" when nothing was reported.
		string Tier(System.Action check) {
			Host.printed.Clear();
			check();
			return string.Join(" ", Host.printed.Where(l => l.Contains("ACHIEVEMENT_ID_")).Select(l => l.Split("ACHIEVEMENT_ID_")[1].Split(' ')[0]));
		}
		// For each case the saved count is set to before, then one check must report exactly that
		// tier and save before + 1. For example, games_played 4 becomes 5 and reports
		// GAMES_PLAYED_5, while 3 becomes 4 and reports nothing.
		void Counted(string key, System.Action check, params (int before, string tier)[] cases) {
			foreach (var (before, tier) in cases) {
				PlayerPrefs.SetInt(key, before);
				Assert.Equal(tier, Tier(check));
				Assert.Equal(before + 1, PlayerPrefs.GetInt(key));
			}
		}
		Counted("games_played", ach.Check_Achivements_A, (3, ""), (4, "GAMES_PLAYED_5"), (24, "GAMES_PLAYED_25"), (49, "GAMES_PLAYED_50"), (99, "GAMES_PLAYED_100"));
		Counted("continue_used", ach.Check_Achivements_C, (8, ""), (9, "CONTINUES_10"), (19, "CONTINUES_20"), (29, "CONTINUES_30"), (49, "CONTINUES_50"));
		// A score reports every tier at or below it, so 500 gives SCORE_100, SCORE_300 and
		// SCORE_500.
		foreach (var (score, tier) in new[] { (99, ""), (100, "SCORE_100"), (300, "SCORE_100 SCORE_300"), (500, "SCORE_100 SCORE_300 SCORE_500"), (1000, "SCORE_100 SCORE_300 SCORE_500 SCORE_1000"), (1500, "SCORE_100 SCORE_300 SCORE_500 SCORE_1000 SCORE_1500") })
			Assert.Equal(tier, Tier(() => ach.Check_Achivements_B(score)));
	}

	[Fact]
	public void Share_after_game_over_offers_the_high_score() {
		Prefs("tutor_1=1\nhigh_score=42");
		Launch();
		Tap("play");
		// Polls in 0.5 s steps for up to 30 s of game time until the game-over share button shows.
		for (int i = 0; i < 60 && !Shown("share"); i++) Run(0.5f);
		Run(1);	// the game-over buttons take taps once all are in
		Tap("share");
		Run(0.1f);
		Assert.True(Printed("Facebook: share link=") && Printed("name=I just got 42 Highscore"));
	}

	[Fact]
	public void Rate_us_opens_the_store_page() {
		Launch();
		Tap("rate_us");
		Assert.True(Printed("OpenURL market://details?id="));
	}
}

public class DisplayTests : More {
	[Fact]
	public void High_score_digits_are_centred_and_sized_by_length() {
		Prefs("high_score=307");
		Launch();
		Transform main = Get("high_score_main").transform, digits = Get("digits").transform;
		sprite_text text = main.GetComponent<sprite_text>();
		Assert.Equal("digit_3 digit_0 digit_7", Sprites(digits.Cast<Transform>()));
		// Centred means the first and last digits sit symmetrically about main's x.
		Assert.Equal(2 * main.position.x, digits.GetChild(0).position.x + digits.GetChild(2).position.x, 3);
		// Scale is 0.5 minus an amount per digit count: 0.25 for three digits and 0.07 for one.
		Assert.Equal(0.5f - 0.25f, main.localScale.x, 3);
		// Update_Text is a coroutine, so it runs only once started; the 0.1 s run lets it rebuild
		// the digits.
		text.StartCoroutine(text.Update_Text(5));
		Run(0.1f);
		Assert.Equal("digit_5", Sprites(digits.Cast<Transform>()));
		Assert.Equal(main.position.x, digits.GetChild(0).position.x, 3);
		Assert.Equal(0.5f - 0.07f, main.localScale.x, 3);
		text.StartCoroutine(text.Update_Text(1234567));
		Run(0.1f);
		Assert.Equal(7, digits.childCount);
		Assert.Equal(1, main.localScale.x, 3);	// past six digits no case applies
	}
}

public class BackdropTests : More {
	/// <summary>
	/// Yields each figure and then its first child, in pairs, so matching figure and contour
	/// sprites sit side by side.
	/// </summary>
	static IEnumerable<SpriteRenderer> Figures(Transform segment) => segment.Cast<Transform>().SelectMany(f => new[] { f, f.GetChild(0) }).Select(t => t.GetComponent<SpriteRenderer>());

	// Segments are 10 high and loop 20 up: at speed 1 "city 1" meets border_col at about 10 s,
	// just below the screen, and jumps to just above it while "city 3" fills the screen.
	[Fact]
	public void Scrolls_and_refills_the_figures_of_the_segment_that_jumps_up() {
		Launch();
		Transform bg = Get("background").transform, city1 = Get("city 1").transform, city3 = Get("city 3").transform;
		Assert.Equal(-6.5f, bg.position.y, 1);
		// Marks every sprite so that any refill shows as a changed name.
		foreach (SpriteRenderer r in Figures(city1).Concat(Figures(city3))) r.sprite = new Sprite("old");
		Run(4);
		// 6.5 s of launch plus 4 s is 10.5 s, past the jump of city 1 at about 10 s.
		Assert.Equal(20, city1.localPosition.y, 3);
		// The back-references require each figure_N to be followed by contour_N with the same
		// digit.
		Assert.Matches(@"^figure_(\d) contour_\1 figure_(\d) contour_\2$", Sprites(Figures(city1)));
		Assert.Equal("old old old old", Sprites(Figures(city3)));	// on screen: kept
	}

	// back_color's looping clip steps through its colours every 2 s, with an _Event at each step.
	[Fact]
	public void Contours_follow_the_backdrop_colour_and_borders_only_in_madness() {
		Launch();
		SpriteRenderer back = Rend("back_color"), contour = Rend("contour"), left = Rend("madness_border_left"), right = Rend("madness_border_right");
		Run(0.5f);	// mid-step
		// The contour colour is the backdrop colour times 5; the borders stay white outside
		// madness.
		Same(back.color * 5, contour.color);
		Same(Color.white, left.color);
		Tap("modes");
		Run(1);
		Tap("madness");
		Run(2.5f);	// past the next step, the clip's loop start
		Same(back.color * 5, contour.color);
		Same(contour.color, left.color);
		Same(contour.color, right.color);
	}
}

public class SmallEffectTests : More {
	[Fact]
	public void Banner_goes_at_8_s_backdrop_fits_the_screen_and_line_sorts_on_the_menu() {
		Launch();
		// 6.5 + 1.4 = 7.9 s, just before the banner goes at 8 s; the next 0.2 s runs past it, and
		// a destroyed object compares equal to null.
		Run(1.4f);
		GameObject banner = Get("restore_banner");
		Assert.True(banner != null);
		Run(0.2f);
		Assert.True(banner == null);
		Transform backdrop = Get("backdrop").transform;	// a 2x4 sprite on a 5.625x10 screen
		// Each axis is scaled on its own: 5.625 / 2 = 2.8125 across and 10 / 4 = 2.5 up, so the
		// sprite fills the screen exactly.
		Assert.Equal(5.625f / 2, backdrop.localScale.x, 3);
		Assert.Equal(10f / 4, backdrop.localScale.y, 3);
		Renderer line = Get("line_1").GetComponent<Renderer>();
		Assert.Equal(("menu", 5), (line.sortingLayerName, line.sortingOrder));
	}

	// In shoot mode each piece falling through the laser leaves a floating word.
	[Fact]
	public void Floating_text_rises_fades_and_goes_after_5_s() {
		Prefs("tutor_1=1");
		Launch();
		Tap("modes");
		Run(1);
		Tap("shoot");
		Run(1.5f);
		Tap("play");
		GameObject word = null;
		// Polls in 0.02 s steps for up to 16 s of game time until the first word is made.
		for (int i = 0; i < 800 && word == null; i++) { Run(0.02f); word = Get("laser_text(Clone)"); }
		TextMesh text = word.GetComponent<TextMesh>();
		float y = word.transform.position.y;
		Assert.Contains(text.text, new[] { "NICE", "COOL", "WOW" });
		Run(1.5f);
		Assert.True(word.transform.position.y > y + 0.5f);
		Assert.InRange(text.color.a, 0.4f, 0.6f);
		// 1.5 + 3.4 = 4.9 s after the word appeared it still exists, and 0.2 s later, past 5 s, it
		// is gone.
		Run(3.4f);
		Assert.True(word != null);
		Run(0.2f);
		Assert.True(word == null);
	}
}

public class SpineTests : Game {
	// Keys at 1 s and 2 s; a time before the first key leaves the bone as it is.
	[Fact]
	public void Timelines_rotate_the_short_way_and_scale_the_setup_pose_between_and_after_keys() {
		var skeleton = new Spine.Skeleton(new Spine.BoneData { Rotation = 0, ScaleX = 2, ScaleY = 2 });
		Spine.Bone bone = skeleton.Bones[0];
		var rotate = new Spine.RotateTimeline(2);
		rotate.SetFrame(0, 1, 0);
		rotate.SetFrame(1, 2, 340);
		float Turn(float time, float alpha = 1) { rotate.Apply(skeleton, 0, time, null, alpha); return bone.Rotation; }
		// The keys go from 0 to 340, and the short way there is −20, so 1.5 s gives −10. At 0.5 s
		// the bone keeps −10, and at 3 s it holds −20. With alpha 0.5 at 1.5 s it moves from −20
		// half way to −10, giving −15.
		Assert.Equal(new[] { -10f, -10f, -20f, -15f }, new[] { Turn(1.5f), Turn(0.5f), Turn(3), Turn(1.5f, 0.5f) });	// last: half way back
		var scale = new Spine.ScaleTimeline(2);
		scale.SetFrame(0, 1, 1, 1);
		scale.SetFrame(1, 2, 1.5f, 3);
		(float, float) Scale(float time) { scale.Apply(skeleton, 0, time, null, 1); return (bone.ScaleX, bone.ScaleY); }
		// Key scales multiply the setup scale of 2: at 1.5 s, (1.25, 2) × 2 = (2.5, 4). At 0.5 s
		// the bone is unchanged, and at 3 s, (1.5, 3) × 2 = (3, 6).
		Assert.Equal(new[] { (2.5f, 4f), (2.5f, 4f), (3f, 6f) }, new[] { Scale(1.5f), Scale(0.5f), Scale(3) });
	}
}
