using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a game: spawns the pieces wave by wave as Spawn_Order says, fires the mods, counts the
/// score and combos, and passes the player's taps and drags to the pieces. Lives on "Main Camera".
/// </summary>
public class Game_Manager : MonoBehaviour {

	public static Mode_Type _mode;
	public static int global_direction;		// -1 falls down, 1 falls up
	public static float global_speed;
	public static Color_Type[] escape_colors_static;
	public static bool game_ready;
	public static int score;
	public static int high_score;
	public static float min_spawn_time;
	public static float increase_time;
	public static float speed_step;
	public static float spawn_step;
	public static float max_speed;
	public static float spawn_time;

	public sprite_text high_score_main;
	public TextMesh current_score;
	public int continue_points;
	public bool combo_ready;
	public bool generate;

	[Header ("___________________________  SCENE  ______________________________")]
	public MENU menu;
	public Spawn_Order spawn_order;
	public SLow_Effects slow_effects;
	public Matcher[] matchers;
	public float[] columns;					// x of each column, by column_index
	public float spawn_y;					// distance from the centre of the edge pieces come from
	public GameObject[] pieces;				// one prefab per catcher colour
	public GameObject[] escape_pieces;		// extra pieces of escape mode
	public GameObject bomb;
	public GameObject combo_text;
	public Color_Type[] escape_colors;
	public float start_speed;
	public float start_spawn_time;
	public float start_max_speed;
	public float combo_time;				// catches closer than this make a combo

	int wave;
	float increase_timer;
	int combo_count;
	float last_catch;
	Element selected;
	float press_y;

	void Start ()
	{
		escape_colors_static = escape_colors;
		game_ready = false;
		global_direction = -1;
		high_score = PlayerPrefs.GetInt("high_score");
		StartCoroutine(high_score_main.Update_Text(high_score));
		MENU.Network_Connection = Application.internetReachability != NetworkReachability.NotReachable;
	}

	void Update ()
	{
		if (!game_ready)
		{
			selected = null;
			return;
		}

		// Difficulty rises every increase_time seconds of play.
		increase_timer += Time.deltaTime;
		if (increase_timer >= increase_time)
		{
			increase_timer = 0;
			global_speed = Mathf.Min(global_speed + speed_step, max_speed);
			spawn_time = Mathf.Max(spawn_time - spawn_step, min_spawn_time);
		}

		Vector3 pp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// Pieces are on layer 8: shoot mode taps them, the other modes pick, drag and flick them.
		if (Input.GetMouseButtonDown(0))
		{
			Collider2D col = Physics2D.OverlapPoint(new Vector2(pp.x, pp.y), 1 << 8);
			if (col != null)
			{
				Element el = col.GetComponent<Element>();
				if (_mode == Mode_Type.shoot)
				{
					el.Shoot_This();
				}
				else if (el.can_drag)
				{
					selected = el;
					press_y = pp.y;
					el.Select(menu);
				}
			}
		}

		if (selected == null)
		{
			return;
		}
		if (Input.GetMouseButton(0))
		{
			// The piece follows the pointer sideways, column by column.
			int nearest = 0;
			for (int i = 1; i < columns.Length; i++)
			{
				if (Mathf.Abs(columns[i] - pp.x) < Mathf.Abs(columns[nearest] - pp.x)) nearest = i;
			}
			selected.transform.position = new Vector3(columns[nearest], selected.transform.position.y, 0);
		}
		if (Input.GetMouseButtonUp(0))
		{
			float swipe = (pp.y - press_y) * global_direction;
			if (swipe > 0.3f) selected.Boost(1);
			else if (swipe < -0.3f) selected.Boost(-1);
			selected = null;
		}
	}

	public void Start_GAME ()
	{
		score = 0;
		current_score.text = "0";
		menu.new_high_score = false;
		global_direction = -1;
		foreach (Matcher m in matchers)
		{
			m.Reset();
			m.transform.localPosition = new Vector3(m.init_pose_x, -Mathf.Abs(m.transform.localPosition.y), 0);
			m.Correct_Trail();
		}
		global_speed = start_speed;
		spawn_time = start_spawn_time;
		max_speed = start_max_speed;
		wave = 0;
		increase_timer = 0;
		combo_count = 0;
		combo_ready = true;
		Resume();
	}

	public void Continue ()
	{
		continue_points--;
		Resume();
	}

	void Resume ()
	{
		game_ready = true;
		generate = true;
		Stop_Generate();
		Start_Generate();
	}

	public void _Game_OVER ()
	{
		game_ready = false;
		generate = false;
		Stop_Generate();
		Back_Ground.move = false;
		Burst();
		if (!current_score.gameObject.activeSelf)
		{
			// The tutorial's piece was caught wrong: the tutorial ends, its fade goes, the score shows.
			menu.tutor_el.SetActive(false);
			GameObject.Find("fade_screen_2").SetActive(false);
			current_score.gameObject.SetActive(true);
		}
		PlayerPrefs.SetInt("high_score", high_score);
	}

	// Bursts the pieces still in play; a piece that has burst already has its collider off.
	void Burst ()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			if (go.collider2D.enabled) go.GetComponent<Element>().Destruct();
		}
	}

	public IEnumerator Tutor_1 ()
	{
		global_direction = -1;
		global_speed = start_speed;
		max_speed = start_max_speed;
		GameObject el = menu.tutor_el;
		foreach (Matcher m in matchers)
		{
			if (m._type == el.GetComponent<Element>()._color)
			{
				el.transform.position = new Vector3(columns[m.column_index], spawn_y, 0);
			}
		}
		el.SetActive(true);
		yield return null;
	}

	public void Stop_Generate ()
	{
		StopCoroutine("Generate");
	}

	public void Start_Generate ()
	{
		StartCoroutine("Generate");
	}

	IEnumerator Generate ()
	{
		// The first wave waits a frame, so that escape barriers called for with the game stand first.
		yield return null;
		while (generate)
		{
			wave++;
			int mode;
			if (_mode == Mode_Type.shoot) mode = spawn_order.GET_MODE_2(wave);
			else if (_mode == Mode_Type.escape) mode = spawn_order.GET_MODE_3(wave);
			else mode = spawn_order.GET_MODE(wave);

			if (mode <= 5)
			{
				List<GameObject> pool = new List<GameObject>(pieces);
				if (_mode == Mode_Type.escape) pool.AddRange(escape_pieces);
				for (int i = 0; i < mode; i++)
				{
					Spawn(pool[Random.Range(0, pool.Count)], i);
				}
			}
			else if (mode == 6)
			{
				Mod();
			}
			else if (mode == 7)
			{
				Spawn(bomb, 0);
			}
			yield return new WaitForSeconds(spawn_time);
		}
	}

	// Pieces of one wave stand one behind the other at the edge they leave from.
	void Spawn (GameObject prefab, int i)
	{
		float y = (spawn_y + i * 1.5f) * -global_direction;
		List<float> free = new List<float>(columns);
		// Escape pieces may not be touched, so they only fall in columns that hold no barrier.
		if (System.Array.IndexOf(escape_pieces, prefab) >= 0)
		{
			free.RemoveAll(x => x == menu._modes.barrier_a.position.x || x == menu._modes.barrier_b.position.x);
		}
		Instantiate(prefab, new Vector3(free[Random.Range(0, free.Count)], y, 0), Quaternion.identity);
	}

	void Mod ()
	{
		List<int> mods = new List<int>();
		if (Modes.grav_mode_enabled) mods.Add(0);
		if (Modes.swap_mode_enabled) mods.Add(1);
		if (Modes.slow_mode_enabled) mods.Add(2);
		if (mods.Count == 0) return;

		switch (mods[Random.Range(0, mods.Count)])
		{
		case 0:
			// Gravity: the pieces in flight burst, the catchers move to the other end and pieces come from there.
			Burst();
			global_direction = -global_direction;
			foreach (Matcher m in matchers)
			{
				Vector3 p = m.transform.localPosition;
				m.transform.localPosition = new Vector3(p.x, -p.y, p.z);
				m.StartCoroutine(m.Laser_Anim());
				m.Correct_Trail();
				m.StartCoroutine(m.Trail_Enabler());
			}
			break;
		case 1:
			// Swap: two catchers trade columns.
			int a = Random.Range(0, matchers.Length);
			int b = (a + Random.Range(1, matchers.Length)) % matchers.Length;
			int index = matchers[a].column_index;
			matchers[a].column_index = matchers[b].column_index;
			matchers[b].column_index = index;
			Vector3 pa = matchers[a].transform.localPosition;
			Vector3 pb = matchers[b].transform.localPosition;
			matchers[a].transform.localPosition = new Vector3(pb.x, pa.y, pa.z);
			matchers[b].transform.localPosition = new Vector3(pa.x, pb.y, pb.z);
			break;
		case 2:
			slow_effects.StartCoroutine(slow_effects.Start_Slow());
			break;
		}
	}

	public int Combo_Check ()
	{
		if (combo_ready && Time.time - last_catch < combo_time)
		{
			combo_count++;
		}
		else
		{
			combo_count = 1;
		}
		last_catch = Time.time;

		if (combo_count < 2)
		{
			return 1;
		}
		GameObject text = Instantiate(combo_text, Vector3.zero, Quaternion.identity) as GameObject;
		text.GetComponent<TextMesh>().text = "COMBO +" + combo_count;
		return combo_count;
	}

	public void Update_SCORE ()
	{
		current_score.text = score.ToString();
		if (score > high_score)
		{
			high_score = score;
			PlayerPrefs.SetInt("high_score", high_score);
			menu.new_high_score = true;
			StartCoroutine(high_score_main.Update_Text(high_score));
		}
	}
}
