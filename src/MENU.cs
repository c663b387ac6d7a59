/*
 * Runs the game's menu and screen flow. Update turns each mouse or touch release into a hit test
 * on layer 5, then dispatches by collider name to coroutines that start, replay, continue, end or
 * leave a round, open the modes panel, or toggle sound and music. The flags _active, ADS_mode and
 * modes_mode decide which set of names responds, and the flow coroutines set them, so taps are
 * ignored while a transition or rewarded video runs. Game_Over and Home swap slots 0 to 2 of
 * buttons between two sets drawn from swap_buttons. Ads, leaderboards, achievements and sharing go
 * through the AdMob, Unity Ads, Google Play Games and Facebook plugins, mostly gated on
 * Network_Connection.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;
using System.Collections.Generic;
using Prime31;
using GooglePlayGames;


public class MENU : MonoBehaviour {

public Game_Manager g_manager;
public bool _active; // Check if the user can hit buttons
LayerMask lm_inter;
/// <summary>
/// Set while a rewarded video is showing; Update ignores every tap until HandleShowResult clears
/// it.
/// </summary>
public static bool ADS_mode;
public static bool Network_Connection;
public static bool sounds;
public static bool musics;

[Header ("___________________________  AUDIO  ______________________________")]
public SpriteRenderer sound_rend;
public SpriteRenderer music_rend;
Color sound_on_color, music_on_color;
public AudioSource  _audio;
public AudioSource  _music;
public AudioClip[] clips;

[Header ("___________________________  ***  ______________________________")]
public GameObject[] buttons;
public GameObject[] swap_buttons; // Used for alternative active buttons
public ParticleSystem[] buttons_effects;
public bool new_high_score;
/// <summary>
/// Game overs left before the next interstitial attempt; see Set_Ads.
/// </summary>
int admob_next_show;
/// <summary>
/// Replays left before Game_Over refills continue_points; starts at 3 and Home resets it.
/// </summary>
int replay_count;

public Animation Timer_Continue;
public Animation start_light_anim;
public Animation no_ads_anim;
public Animation no_ads_anim_2;
public ParticleSystem line_1;
public ParticleSystem line_2;
public ParticleSystem line_3;
public Animation back_color;
public GameObject high_score;
public GameObject watch_to_ad;
public GameObject splash;
public GameObject Restore_Banner;
public SpriteRenderer yellow;
public GameObject tutor_el;
public Game_Achivement achivements;
public Music_Switcher music_switcher;
public Music_Player _Music_Player;
public GameObject _canvas;


public GameObject mode_object;
/// <summary>
/// Also set while the playlist is open; while true, menu buttons and pause/resume taps are ignored
/// and only the modes panel names respond.
/// </summary>
public static bool modes_mode;
public Modes _modes;

public TextMesh coming_soon;

public Collider2D pause;
public Collider2D resume;

	void Awake () 
	{	
		modes_mode = false;
		// -1 is SleepTimeout.NeverSleep, keeping the screen on for the whole session.
		Screen.sleepTimeout = -1;
	}

	void Start () 
	{	

		// Mask for layer 5 only, so OverlapPoint in Update ignores objects on every other layer.
		lm_inter = 1 << 5;
		sound_on_color = sound_rend.color;
		music_on_color = music_rend.color;		
		// Both flags start opposite to the wanted state because Sound and Music flip them: after
		// these calls sounds is false and musics is true, and Start_Splash calls Sound again about
		// two seconds later to turn sound on.
		sounds = true;
		musics = false;

		Sound();
		Music();
		
		splash.SetActive(true);
		pause.gameObject.SetActive(false);
		coming_soon.renderer.sortingLayerName = "menu";
        coming_soon.renderer.sortingOrder = 11;
        Timer_Continue.gameObject.SetActive(false);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
        // Start_Splash sets _active to true after about four seconds.
        StartCoroutine(Start_Splash());
        high_score.SetActive(false);
        high_score.transform.GetChild(2).particleSystem.Stop();
        admob_next_show = 2;
        replay_count = 3;
        // Zero wait and no show: this only initializes Unity Ads when online, without playing a
        // video.
        StartCoroutine(Check_ADS_Status(0,false));
                
	}

	void Update () {
	
	
		Vector3 pp = Camera.main.ScreenToWorldPoint (Input.mousePosition); // what is World position of the button?
		pp = new Vector3(pp.x,pp.y,0); // zero point of z axis


		if (Input.GetMouseButtonUp(0)) 
		{
			// Null when the release lands on empty space, which skips all handling below.
			Collider2D col = Physics2D.OverlapPoint(new Vector2 (pp.x, pp.y),lm_inter);

				if (_active) //from menu
				{
				if (ADS_mode == false)
				{
				if (col != null)
				{

					// Modes_Open and Show_Playlist set modes_mode before their first yield, so the
					// check below also runs in this same frame, but none of its names match those
					// buttons.
					if (modes_mode == false)
					{
					switch (col.name) {

					case "play":						
						StartCoroutine(Start_Game());
						AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
						break;

					case "home":						
						StartCoroutine(Home());
						break;

					case "replay":						
						StartCoroutine(Replay());
						AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
						break;

					case "sound":						
						Sound();
						break;

					case "music":
						// Music can only be toggled here in classic mode; madness and shoot force
						// it on when chosen below.
						if (Game_Manager._mode == Mode_Type.classic){
						Music();	
						}
						break;

					case "leader":						
						LeaderBoard();
						break;

					case "share":						
						StartCoroutine(Share());
						break;

					case "achiv":						
						Achivements();
						break;


					case "watch_to_ad":
						StartCoroutine(Check_ADS_Status(0,true));
						AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
						break;

					case "rate_us":											
						Application.OpenURL("market://details?id=com.ralrirel.Neogen"); 
						Set_Sound(1.0f ,1.0f ,0 );
						break;

					case "modes":						
						StartCoroutine(Modes_Open());
						break;

					case "music_player":						
						Show_Playlist();
						break;
					}
					}

					if (modes_mode == true)
					{
					switch (col.name) {
						
					case "close_modes":
					StartCoroutine(Modes_Close());
						break;
					
					case "classic":
						_modes.Classic_Mode();
						StartCoroutine(Modes_Close());
						break;
						
					case "madness":
						_modes.Madness_Mode();
						StartCoroutine(Modes_Close());
						// Music flips the flag, so it is called only when music is off, turning it
						// on.
						if (musics == false){
							Music();
						}
						break;
						
					case "shoot":
						_modes.Shoot_Mode();
						StartCoroutine(Modes_Close());
						if (musics == false){
							Music();
						}
						break;

					case "escape":
						_modes.Escape_Mode();
						StartCoroutine(Modes_Close());
						break;
					}
					}
				}
				}
				}
				else if (_active == false && ADS_mode == false && modes_mode == false)
				{
					if (col != null)
					{
					if (col.name == "pause"){
						
						// Zero time scale also freezes every WaitForSeconds coroutine in this
						// class until resume sets it back to 1.
						Time.timeScale = 0;
						Game_Manager.game_ready = false;

						pause.gameObject.SetActive(false);
						resume.gameObject.SetActive(true);
						// Both music sources are ducked to 0.4 while paused and restored to 1 on
						// resume.
						_music.volume = music_switcher.music_audio_b.volume = 0.4f;
						buttons[9].SetActive(true);
						AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
					}

					if (col.name == "resume"){

						Time.timeScale = 1;
						Game_Manager.game_ready = true;

						pause.gameObject.SetActive(true);
						resume.gameObject.SetActive(false);
						_music.volume = music_switcher.music_audio_b.volume = 1f;
						buttons[9].SetActive(false);
						AdMobAndroid.destroyBanner();
					}
					if (col.name == "music_on_pause"){
						Show_Playlist();
					}



					}
				}
		}
	}


	void Sound () {
		
		// Set_Sound plays click clip 0 on _audio before mute is updated from the new flag.
		sounds = !sounds;
		Set_Sound(1.0f ,1.0f ,0 );
		_audio.mute = !sounds;
		
		if (sounds == true) 
		{
			sound_rend.color = sound_on_color;
		} 
		else
		{
            sound_rend.color = new Color(0.6f ,0.6f ,0.6f ,1); // OFF COLOR
		}
		
	}

	void Music () {
		
		musics = !musics;
		// Both music sources are muted together, so the track on music_switcher follows the same
		// toggle.
		_music.mute = music_switcher.music_audio_b.mute = !musics;
		Set_Sound(1.0f ,1.0f ,0 );
		
		if (musics == true) 
		{
			music_rend.color = music_on_color;
		} 
		else
		{
            music_rend.color = new Color(0.6f ,0.6f ,0.6f ,1); // OFF COLOR
		}
	}

	/// <summary>
	/// Clears _active to block menu taps, plays the start animations, hides each effect-backed
	/// button in 0.3 second steps and shrinks the score for play. It then either runs the first
	/// tutorial or starts the game, about one second plus 0.3 per buttons_effects entry after the
	/// tap.
	/// </summary>
	IEnumerator Start_Game () {
	
		_active = false;
		buttons[4].SetActive(false);

		yellow.enabled = true;

		animation["start_game_anim"].speed = 1.0f;
		animation.Play("start_game_anim"); // start_game_anim
	
		start_light_anim.Stop();
		start_light_anim["start_anim_2"].speed = 1f;
		start_light_anim.Play("start_anim_2");

		Set_Sound(1.0f ,1.0f ,2 );
		// Stopped by name because sparks_anim is started by name and restarts itself.
		StopCoroutine("sparks_anim");
		StartCoroutine(Reset_Yellow());

		yield return new WaitForSeconds (0.5f);
		start_light_anim.gameObject.SetActive(false);

		g_manager.high_score_main.gameObject.SetActive(false);
		buttons[8].SetActive(false);
		buttons[7].SetActive(false);

		// buttons needs at least as many entries as buttons_effects, since the same index is used
		// for both.
		for (int i = 0; i < buttons_effects.Length; i++) 
		{
			buttons_effects[i].Play();
			buttons[i].SetActive(false);
			yield return new WaitForSeconds (0.3f);
		}
		g_manager.current_score.gameObject.SetActive(true);
		g_manager.current_score.transform.localScale = new Vector3(0.197f,0.197f,1);
		g_manager.current_score.transform.localPosition = new Vector3(0,2.19f,0); 
		g_manager.current_score.color = new Color(1,1,1,0.16f);

		yield return new WaitForSeconds (0.5f);
		pause.gameObject.SetActive(true);
		achivements.Check_Achivements_A();

		// Non-classic modes mark the tutorial as seen, so it can only appear on a first classic
		// start; GetInt returns 0 for a missing key, which is what triggers it.
		if (Game_Manager._mode != Mode_Type.classic){
		PlayerPrefs.SetInt("tutor_1", 1);
		}

		if (PlayerPrefs.GetInt("tutor_1") == 0) {
		StartCoroutine(g_manager.Tutor_1());
		PlayerPrefs.SetInt("tutor_1", 1);
		}

		else{
		// On the tutorial path these three calls are not made here.
		g_manager.Start_GAME(); 
		Back_Ground.move = true;

			if (Game_Manager._mode == Mode_Type.shoot){
			_modes.Enable_Mode_Effect();
			}
		}

		// Escape barriers are generated on both paths.
		if (Game_Manager._mode == Mode_Type.escape)
		{
		_modes._Generate_Barriers(true);
		}
	}

	/// <summary>
	/// Restarts a round from the game-over screen with no tutorial check. Each call uses one
	/// replay: from 3, three replays bring replay_count to 0, and the next Game_Over refills
	/// continue_points to 5 and the count to 3.
	/// </summary>
	public IEnumerator Replay () {

		_active = false;
		_music.volume = music_switcher.music_audio_b.volume = 1f;
		Set_Sound(1.0f ,1.0f ,0 );
		AdMobAndroid.destroyBanner();

		StartCoroutine(Reset_Yellow());
		
		for (int i = 0; i < buttons_effects.Length; i++) 
		{
			buttons_effects[i].Play();
			buttons[i].SetActive(false);
			yield return new WaitForSeconds (0.2f);
		}
		buttons[5].SetActive(false);
		buttons[6].SetActive(false);
		high_score.SetActive(false);

		yellow.enabled = true;
		yellow.color = new Color(yellow.color.r,yellow.color.g,yellow.color.b,1);
		yield return new WaitForSeconds (0.5f);

		g_manager.current_score.transform.localScale = new Vector3(0.197f,0.197f,1);
		g_manager.current_score.transform.localPosition = new Vector3(0,2.19f,0); 
		g_manager.current_score.color = new Color(1,1,1,0.16f);

		pause.gameObject.SetActive(true);
		g_manager.Start_GAME();
		Back_Ground.move = true;
		replay_count--;

		if (Game_Manager._mode == Mode_Type.shoot){
		_modes.Enable_Mode_Effect();
		}

		if (Game_Manager._mode == Mode_Type.escape)
		{
		_modes._Generate_Barriers(true);
		}

		achivements.Check_Achivements_A();
	}

	/// <summary>
	/// Resumes the round after a finished rewarded video. Unlike Replay it hides buttons without
	/// delay and shows a 3.4 second countdown, then calls g_manager.Continue instead of Start_GAME,
	/// so the run carries on rather than restarting.
	/// </summary>
	public IEnumerator Continue () {

		_active = false;
		_music.volume = music_switcher.music_audio_b.volume = 1f;
		Set_Sound(1.0f ,1.0f ,0 );
		StartCoroutine(Reset_Yellow());

		for (int i = 0; i < buttons_effects.Length; i++) 
		{
			buttons_effects[i].Play();
			buttons[i].SetActive(false);
		}
		buttons[5].SetActive(false);
		buttons[6].SetActive(false);
		high_score.SetActive(false);
		g_manager.current_score.transform.localScale = new Vector3(0.197f,0.197f,1);
		g_manager.current_score.transform.localPosition = new Vector3(0,2.19f,0); 
		g_manager.current_score.color = new Color(1,1,1,0.16f);
		yellow.enabled = true;
		AdMobAndroid.destroyBanner();

		Timer_Continue.gameObject.SetActive(true);
		Timer_Continue.Play();
		yield return new WaitForSeconds (3.4f);
		Timer_Continue.gameObject.SetActive(false);

		pause.gameObject.SetActive(true); 
		g_manager.Continue();
		 Back_Ground.move = true;
		
		if (Game_Manager._mode == Mode_Type.shoot){
		_modes.Enable_Mode_Effect();
		}

		if (Game_Manager._mode == Mode_Type.escape)
		{
		_modes._Generate_Barriers(true);
		}
		
		achivements.Check_Achivements_C();
	}

	/// <summary>
	/// Called from Matcher on a wrong-colour catch. _active turns true only after the staggered
	/// reveal (0.7 + 4 × 0.2 = 1.5 seconds), so game-over buttons cannot be pressed mid-animation.
	/// </summary>
	public IEnumerator Game_Over () {

		g_manager._Game_OVER();
		Set_Sound(1.0f ,0.5f ,4 );
		_music.volume = music_switcher.music_audio_b.volume = 0.3f;

		if (Game_Manager._mode == Mode_Type.shoot){
		_modes.Disable_Mode_Effect();
		}

		if (Game_Manager._mode == Mode_Type.escape)
		{
		_modes._Generate_Barriers(false);
		}
		// Both barriers are blown in every mode, not only escape.
		_modes.barrier_a.GetComponent<barrier>().blow();
		_modes.barrier_b.GetComponent<barrier>().blow();

		pause.gameObject.SetActive(false);
		yield return new WaitForSeconds (0.7f);
		Set_Sound(1.0f ,1.0f ,1 );

		// Swaps the game-over set into slots 0 to 2 and hides the menu set; Home does the reverse
		// mapping.
		buttons[0] = swap_buttons[2];
		buttons[1] = swap_buttons[3];
		buttons[2] = swap_buttons[5];
		swap_buttons[0].SetActive(false);
		swap_buttons[1].SetActive(false);
		swap_buttons[4].SetActive(false);

		for (int i = 0; i < 4; i++) 
		{
		buttons[i].SetActive(true);
		yield return new WaitForSeconds (0.2f);
		}

		buttons[5].SetActive(true);
		buttons[6].SetActive(true);
		high_score.SetActive(true);
		g_manager.current_score.transform.localScale = new Vector3(0.14f,0.14f,0.14f);
		g_manager.current_score.transform.localPosition = new Vector3(0,3.75f,0); 
		g_manager.current_score.color = new Color(1,1,1,0.5f);

		if (new_high_score == true) {_High_Score(true);}
		else{_High_Score(false);}

		_active = true;
		StartCoroutine("no_ads_Anim");

		if (replay_count == 0){ 
			replay_count = 3;
			g_manager.continue_points = 5;
		}
		// With no continue points left, buttons[6] stays hidden on this screen.
		if (g_manager.continue_points <= 0){
			buttons[6].SetActive(false);
		}

		// GetInt returns 0 when no_ads was never stored, so ads run unless it is exactly 1.
		if (PlayerPrefs.GetInt("no_ads") != 1){
		Set_Ads ();
		}
	}

	/// <summary>
	/// Restores slots 0 to 2 from the menu set and shows the menu buttons. It then rewinds the
	/// start animations and restarts the menu effects through Reset_Anims, and refills
	/// replay_count.
	/// </summary>
	public IEnumerator Home () {

		_active = false;
		Back_Ground.move = true;
		Set_Sound(1.0f ,1.0f ,0 );
		_music.volume = music_switcher.music_audio_b.volume = 1f;
		AdMobAndroid.destroyBanner();

		buttons[0] = swap_buttons[0];
		buttons[1] = swap_buttons[1];
		buttons[2] = swap_buttons[4];

		swap_buttons[2].SetActive(false);
		swap_buttons[3].SetActive(false);
		swap_buttons[5].SetActive(false);
		high_score.SetActive(false);

		g_manager.current_score.gameObject.SetActive(false);
		for (int i = 0; i < 4; i++) 
		{
		buttons[i].SetActive(true);
		yield return new WaitForSeconds (0.2f);
		}

		buttons[8].SetActive(true);
		buttons[7].SetActive(true);
		buttons[4].SetActive(true);
		buttons[5].SetActive(false);
		buttons[6].SetActive(false);
		g_manager.high_score_main.gameObject.SetActive(true);

		// Reactivates every effect-backed slot, including any hidden by Start_Game or Replay.
		for (int i = 0; i < buttons_effects.Length; i++) 
		{			
			buttons[i].SetActive(true);
		}

		Reset_Anims();
		_active = true;
		replay_count = 3;
	}

	public IEnumerator Modes_Open () {
		modes_mode = true;
		buttons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().renderer.enabled = true;
		mode_object.SetActive(true);
		
		Set_Sound(1.0f ,1.0f ,0 );
		iTween.MoveTo(mode_object, iTween.Hash("y" , 0.0f, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack));
	// Zero wait yields one frame; the tween runs on its own for 0.7 seconds.
	yield return new WaitForSeconds (0); 
	}
	
	public IEnumerator Modes_Close () {
		
		iTween.MoveTo(mode_object, iTween.Hash("y" , 13.0f, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeInBack));
		Set_Sound(1.0f ,1.0f ,0 );
		_modes.MODE_CLOSE();
	
		// Waits past the 0.7 second tween before hiding the panel; modes_mode stays true until
		// then, so menu taps are ignored while it slides out.
		yield return new WaitForSeconds (1); 
		mode_object.SetActive(false);
		buttons[7].transform.GetChild(0).GetComponent<SpriteRenderer>().renderer.enabled = false;
		modes_mode = false;
	}
	public void Show_Playlist () {
	
		// Reuses modes_mode to block menu and pause taps while the playlist canvas is open;
		// Close_Playlist clears it.
		modes_mode = true;
		_canvas.SetActive(true);
		_Music_Player.Show_Tracks();
		
		if (Network_Connection == true){
		AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		}
	}

	public void Close_Playlist () {
	
		modes_mode = false;
		_canvas.SetActive(false);
		AdMobAndroid.destroyBanner();
	}

	/// <summary>
	/// The first wait delays the whole check. If Unity Ads needs initializing, the second wait
	/// becomes 3 seconds to give it time; otherwise it repeats the first, so a call with 0 and show
	/// true on an initialized SDK shows the video a frame later.
	/// </summary>
	public IEnumerator Check_ADS_Status(float wait, bool show){
		yield return new WaitForSeconds(wait);
		if (Network_Connection && !Advertisement.isInitialized && Advertisement.isSupported) {
			Advertisement.allowPrecache = false;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false); // 'false' means it wont be a test ads!
			wait = 3;
			}
		
		yield return new WaitForSeconds(wait);
		if (Network_Connection && show && Advertisement.isReady ("rewardedVideoZone")) { // Show time!
			var opt = new ShowOptions ();
			opt.pause = true; // pauses the game while the video plays
			opt.resultCallback = HandleShowResult; // result for ads play like succesfull or failed?
			Advertisement.Show ("rewardedVideoZone",opt);
			ADS_mode = true;
			}
	}




	public void HandleShowResult (ShowResult result)
	{
	// Only a finished video grants the continue; skipped or failed results just release input.
	switch (result) {
	case ShowResult.Finished:
	StartCoroutine(Continue());
	break;
		
	case ShowResult.Skipped:
	break;
	case ShowResult.Failed:
	break;
		}
	ADS_mode = false;
	}

	public void Achivements () 
	{
		// The authentication result is ignored and the UI opens right away, without waiting for
		// sign-in.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(success => {});
		}
		Set_Sound(1.0f ,1.0f ,0 );
		achivements.Check_Achivements_A();
		Social.ShowAchievementsUI();
	}

	public void LeaderBoard () 
	{
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(success => {});
		}
		// Reports the stored high score and checks score achievements before the board opens.
		Set_LeaderBoard();
		PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		Set_Sound(1.0f ,1.0f ,0 );
	}

	public IEnumerator Share () 
	{
		FacebookAndroid.init(true);
		// Login completion is not awaited; only a one-frame wait separates it from the share
		// dialog.
		FacebookAndroid.loginWithReadPermissions( new string[] { "email", "user_birthday" } );
		
		yield return new WaitForSeconds (0);
		Dictionary<string,object> parameters = new Dictionary<string,object>() {
			{ "link", "https://play.google.com/store/apps/details?id=com.ralrirel.Neogen" },
			{ "name", "I just got "+Game_Manager.high_score+" Highscore in Neogen, Can you beat me?" },
			{ "picture", "http://images.example/icon_neogen_fb.png" },
			{ "caption", "Check it out" },
			{ "description", "I'm trying to beat the highscore, join me!" }
		};
		FacebookAndroid.showFacebookShareDialog( parameters );
		Set_Sound(1.0f ,1.0f ,0 );
	}
	IEnumerator Start_Splash(){ // THIS is opening splash animation which begins at very start of game!

	// Timeline: canvas hidden at 1 s, sound on and menu music started at 2 s, input enabled at 4
	// s, sparks started and splash hidden at 6 s.
	yield return new WaitForSeconds (1f);
	_canvas.SetActive(false);
	yield return new WaitForSeconds (1f);
	// Start left sound off, so this turns it on.
	Sound();
	music_switcher._Set_Music(0);
	_audio.volume = 0;
	back_color.Play(); // now audio will play but with zero volume!
	yield return new WaitForSeconds (2f);
	_active = true;

	Social.localUser.Authenticate(success => {});
	yield return new WaitForSeconds (2f);
	StartCoroutine("sparks_anim");
	splash.SetActive(false);
	}

	IEnumerator sparks_anim() { // Visual effects of colors at menu!

	line_1.playbackSpeed = 0.7f;
	line_1.Play();
	// Volume 0.3 becomes about 0.18 after Set_Sound's scaling.
	Set_Sound(1.0f ,0.3f ,3);
	// Integer Random.Range excludes the maximum, so this waits 2 or 3 seconds, and the next wait 3
	// or 4.
	yield return new WaitForSeconds (UnityEngine.Random.Range(2, 4));

	line_2.playbackSpeed = 0.7f;
	line_2.Play();

	_audio.clip = clips[3];
	_audio.Play();
	yield return new WaitForSeconds (UnityEngine.Random.Range(3, 5));

	// Stops looping once a round starts and clears _active; Start_Game also stops it by name.
	if (_active){
	StartCoroutine("sparks_anim"); // looping itself!
	}

	}

	IEnumerator no_ads_Anim() {
	// Plays the no-ads hint 10 seconds after the game-over or menu screen appears.
	yield return new WaitForSeconds (10);
	no_ads_anim.Play();
	no_ads_anim_2.Play();
	}

	// Fades the start flash out once it has been shown, then hides it at full alpha for the next.
	IEnumerator Reset_Yellow() {
	// One-frame yield, then 1.5 seconds at full alpha, then alpha drops by 0.1 every 0.05 seconds,
	// so the fade lasts about half a second.
	yield return new WaitForSeconds (0);
	yield return new WaitForSeconds (1.5f);
	for (float a = 1; a > 0; a -= 0.1f) {
		yellow.color = new Color(yellow.color.r,yellow.color.g,yellow.color.b,a);
		yield return new WaitForSeconds (0.05f);
	}
	yellow.enabled = false;
	yellow.color = new Color(yellow.color.r,yellow.color.g,yellow.color.b,1);
	}

	void _High_Score(bool _new){

		// A new record shows child 1, shifts the label right, plays the particles in child 2 and a
		// sound, and reports the score when online; otherwise child 1 is hidden and the label
		// moved left.
		if (_new == true) {
			high_score.transform.GetChild(1).gameObject.SetActive(true);
			high_score.transform.localPosition = new Vector3(0.33f,2.02f,0);
			high_score.transform.GetChild(2).particleSystem.Play();
			Set_Sound(0.8f ,0.7f ,4 );
			if (Network_Connection == true){ Set_LeaderBoard(); }
		}
		else 
		{
			high_score.transform.GetChild(1).gameObject.SetActive(false);
			high_score.transform.localPosition = new Vector3(-0.42f,2.02f,0);		
		}
	}

	void Reset_Anims(){
		start_light_anim.gameObject.SetActive(true);
		// Time 0 with speed 0 holds the clip on its first frame, undoing Start_Game, which plays
		// the same clips at speed 1.
		start_light_anim["start_anim_2"].time = 0;
		start_light_anim["start_anim_2"].speed = 0;
		start_light_anim.Play("start_anim_2");
		StartCoroutine("sparks_anim");
		StartCoroutine("no_ads_Anim");
		animation["start_game_anim"].time = 0;
		animation["start_game_anim"].speed = 0;
		animation.Play("start_game_anim");
	}

	public void Set_Sound (float pitch, float volume, int clip) {
	_audio.pitch = pitch;
	// Volume is scaled by 1.6/2.6: 1.0 gives about 0.615 and 0.5 about 0.308. clip must index into
	// clips, and playing restarts whatever _audio was playing.
	_audio.volume = (volume - (volume/2.6f));
	_audio.clip = clips[clip];
	_audio.Play();
	}

	void Set_LeaderBoard() { 
		Social.ReportScore(Game_Manager.high_score, "YOUR_LEADERBOARD_ID", success => {});
		achivements.Check_Achivements_B(Game_Manager.high_score);
	}

	/// <summary>
	/// Decrements first: from 2, the second game over reaches 0, tries an interstitial if one is
	/// ready, and resets to 2. Offline the count stays at 0 or below until a game over online.
	/// </summary>
	void Set_Ads() {
	admob_next_show--;
			if (admob_next_show <= 0 && Network_Connection) {	
				if (AdMobAndroid.isInterstitalReady()){
				AdMobAndroid.displayInterstital();
				}
			admob_next_show = 2;
			}
		
		// A top banner is created on each online game over, and Replay, Continue and Home destroy
		// it.
		if (Network_Connection) {
       		AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
			}
	}	
}
