/*
 * Drives one moving game piece. Start picks a speed from the current Game_Manager mode, copies the
 * shared global direction, flips the sprite through Correct_Elem and records the trail's base
 * scale and color. Each Update pulses the trail with Music_Effect.packagedData, then Mode_Changes
 * moves the piece along world Y and, in music modes, scales it. Boost, Select and Shoot_This are
 * called from outside and can end in Destruct, which spawns effects, hides the visuals and
 * schedules removal.
 */
using UnityEngine;

public class Element : MonoBehaviour {
	
	public SpriteRenderer _sprite;
	public Color_Type _color;
	public SpriteRenderer trail_sprite;
	public Sprite long_trail;
	private float trail_scale_y;
	/// <summary>
	/// Set by Correct_Elem to 1 or -1 so music scaling keeps the vertical flip.
	/// </summary>
	private int scale_dir;
	public SpriteRenderer blur;
	public SkeletonAnimation figure_skel;
	public Color figure_color;
	private Color tr_color;
	public bool can_drag;
	public bool music_affect;
	public bool move;
	public bool check_finish;
	private int direction;
	/// <summary>
	/// Per-mode multiplier set in Start, and later replaced by Boost or Change_Self_Speed.
	/// </summary>
	private float speed;
	public float time_to_destroy;
	public int destroy_score;
	public GameObject blow_prefab;
	public GameObject spark_prefab;
	public GameObject called_object;
	public Transform _transform;

	void Start () 
	{
		move = true;
		// A mode other than these four leaves speed at its default of 0.
		if(Game_Manager._mode == Mode_Type.classic)
		{
			speed = 1f;
		}
		if(Game_Manager._mode == Mode_Type.madness)
		{
			speed = 0.45f;
		}
		if(Game_Manager._mode == Mode_Type.shoot)
		{
			speed = 0.8f;
			if(_color == Color_Type.bomb)
			{
				speed = 1.5f;
			}
		}
		if(Game_Manager._mode == Mode_Type.escape)
		{
			speed = 0.7f;
			BoxCollider2D bc = collider2D as BoxCollider2D;
			bc.size = new Vector2(1.35f, 1.35f);
			bc.center = new Vector2(0f, 0f);
		}
		direction = Game_Manager.global_direction;
		
		// The base scale is taken before any music change, so Update adds to the original value
		// each frame rather than compounding.
		trail_scale_y = trail_sprite.transform.localScale.y;
		_transform = transform;
		Correct_Elem();
		// Kept so that Update can replace only the alpha and keep the original tint.
		tr_color = trail_sprite.color;
		if(figure_skel != null)
		{
			figure_skel.skeleton.R = figure_color.r;
			figure_skel.skeleton.G = figure_color.g;
			figure_skel.skeleton.B = figure_color.b;
		}
	}

	void Update () 
	{
		if(music_affect)
		{
			//accept new music volume
			trail_sprite.color = new Color(tr_color.r, tr_color.g, tr_color.b, Music_Effect.packagedData / 2000f + 0.3f);
			trail_sprite.transform.localScale = new Vector3(1f, Music_Effect.packagedData * 0.007f + trail_scale_y, 1f);
		}
		Mode_Changes(Game_Manager._mode);
	}
	public void Boost(int dir)
	{
		if(Game_Manager._mode != Mode_Type.escape)
		{
			trail_sprite.sprite = long_trail;
			// The sign of dir sets the direction. Classic's base speed is 1, so a boost there is
			// 13 times as fast.
			speed = 13 * dir;
			can_drag = false;
			if(figure_skel != null)
			{
				figure_skel.state.SetAnimation(0, "Slide Down", false);
				figure_skel.timeScale = 2f;
			}
			if(called_object != null)
			{
				called_object.SendMessage("Called_Func");
			}
		}
	}
	public void Select(MENU menu)
	{
		// The y sign is opposite to global_direction, matching the flip that Correct_Elem applies,
		// at 1.12 size.
		transform.localScale = new Vector3(1.12f, -1.12f * Game_Manager.global_direction, 1f);
		for(int i = 0; i < Game_Manager.escape_colors_static.Length; i++)
		{
			if(_color == Game_Manager.escape_colors_static[i])
			{
				gameObject.tag = "unavailable";
				StartCoroutine(menu.Game_Over());
				Destruct();
			}
		}
		if(called_object != null)
		{
			called_object.SendMessage("Select_Func");
		}
	}
	public void Destruct()
	{
		GameObject blow = Instantiate(blow_prefab, transform.position, Quaternion.identity) as GameObject;
		GameObject spark = Instantiate(spark_prefab, transform.position, Quaternion.identity) as GameObject;
		blow.particleSystem.Play();
		spark.particleSystem.Play();
		collider2D.enabled = false;
		trail_sprite.enabled = false;
		if(_sprite != null)
		{
			_sprite.enabled = false;
		}
		if(figure_skel != null)
		{
			figure_skel.gameObject.SetActive(false);
		}
		if(blur != null)
		{
			blur.enabled = false;
		}
		Destroy(blow, 2f);
		Destroy(spark, 2f);
		Destroy(gameObject, time_to_destroy);
	}
	private void Correct_Elem()
	{
		// Direction -1 gives y scale 1 and scale_dir 1. Direction 1 gives y scale -1 and scale_dir
		// -1. Any other value changes nothing.
		if(Game_Manager.global_direction == -1)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
			scale_dir = 1;
		}
		else if(Game_Manager.global_direction == 1)
		{
			transform.localScale = new Vector3(1f, -1f, 1f);
			scale_dir = -1;
		}
	}
	public void Change_Self_Speed(float new_speed)
	{
		speed = new_speed;		
	}
	public void Shoot_This()
	{
		//BOMB
		if(_color == Color_Type.bomb)
		{
			// A bomb plays the animation on its child at index 3 before it is destroyed.
			transform.GetChild(3).animation.Play();
		}
		Destruct();
	}
	private void Mode_Changes(Mode_Type mode)
	{
		switch(mode)
		{
		case Mode_Type.classic:
			if(move)
			{
				// Moves direction × deltaTime × global_speed × speed world units along Y.
				_transform.Translate(0f, direction * Time.deltaTime * Game_Manager.global_speed * speed, 0f, Space.World);
			}
			break;
		case Mode_Type.madness:
			if(music_affect)
			{
				// With packagedData 100, both axes become 100×0.002+0.8 = 1.0, and y is multiplied
				// by scale_dir.
				_transform.localScale = new Vector3(Music_Effect.packagedData * 0.002f + 0.8f, (Music_Effect.packagedData * 0.002f + 0.8f) * scale_dir, 1f);
				if(blur != null)
				{
					blur.color = new Color(blur.color.r, blur.color.g, blur.color.b, Music_Effect.packagedData * 0.003f + 0.2f);
				}
			}
			if(move)
			{
				// The music term adds packagedData × 0.03 units per second in the same direction.
				_transform.Translate(0f, direction * Time.deltaTime * Game_Manager.global_speed * speed + direction * Music_Effect.packagedData * Time.deltaTime * 0.03f, 0f, Space.World);
			}
			break;
		case Mode_Type.shoot:
			if(music_affect)
			{
				_transform.localScale = new Vector3(Music_Effect.packagedData * 0.002f + 0.8f, (Music_Effect.packagedData * 0.002f + 0.8f) * scale_dir, 1f);
			}
			if(move)
			{
				_transform.Translate(0f, direction * Time.deltaTime * Game_Manager.global_speed * speed + direction * Music_Effect.packagedData * Time.deltaTime * 0.03f, 0f, Space.World);
			}
			break;
		case Mode_Type.escape:
			if(move)
			{
				_transform.Translate(0f, direction * Time.deltaTime * Game_Manager.global_speed * speed, 0f, Space.World);
			}
			if(music_affect)
			{
				_transform.localScale = new Vector3(Music_Effect.packagedData * 0.0015f + 0.8f, (Music_Effect.packagedData * 0.0015f + 0.8f) * scale_dir, 1f);
			}
			break;
		}
	}
}
