/*
 * Catches falling elements for one column. When a layer 8 collider enters while active, an element
 * with check_finish set scores through Game_Manager's combo check if its colour matches _type, or
 * triggers MENU.Game_Over if not; one without the flag only plays effects and is destroyed. Start
 * finds MENU and Game_Manager by object name and records the starting column, which Reset
 * restores. The laser and trail sprites are flipped to face Game_Manager.global_direction.
 */
using UnityEngine;
using System.Collections;

public class Matcher : MonoBehaviour {

	public  Color_Type _type;
	public bool			_active;
	public int column_index;
	int init_column_index;
	public ParticleSystem aura;
	public ParticleSystem collector;
	public ParticleSystem sparkle;
	public SpriteRenderer core;
	public SpriteRenderer trail_sprite;
	public Animation laser_anim;
	MENU 	menu;
	Game_Manager g_manager;
	public float init_pose_x;

	// Use this for initialization
	void Start () {
	
		_active = true;
		aura.Stop();
		collector.Stop();
		// Requires objects named __MENU__ and Main Camera; Find returns null otherwise and
		// GetComponent would throw.
		menu = GameObject.Find("__MENU__").GetComponent<MENU>();
		g_manager = GameObject.Find("Main Camera").GetComponent<Game_Manager>();
		laser_anim.gameObject.SetActive(false);
		init_pose_x = transform.localPosition.x;
		init_column_index = column_index;
		trail_sprite.renderer.enabled = false;
	
	}

	void Update () {
	}

	void OnTriggerEnter2D (Collider2D col) {

	if (_active == true) {
		if (col.gameObject.layer == 8) { // if it is element

			if (col.GetComponent<Element>().check_finish) {

				if (col.GetComponent<Element>()._color == _type) {
			
				aura.playbackSpeed = 2; 
				aura.Play(); // Effect for catching Yes with right color!
				sparkle.playbackSpeed = 1;
				sparkle.Play();
				// Set directly, so this catch sound skips the volume scaling MENU.Set_Sound
				// applies.
				menu._audio.volume = 0.3f;
				menu._audio.clip = menu.clips[3];
				menu._audio.Play();
				animation["scale_anim"].speed = 2;
				animation.Play("scale_anim");
						
				// Combo_Check's return value is added as the points for this catch.
				Game_Manager.score += g_manager.Combo_Check() ; // check if we have combo?
				g_manager.Update_SCORE();
			
				} else {
				// Game over!																	
				StartCoroutine(menu.Game_Over());
				}
			} 
			else 
			{
			aura.playbackSpeed = 2;
			aura.Play();
			sparkle.playbackSpeed = 1;
			sparkle.Play();
			Destroy (col.gameObject,0.1f);
			}

			// Destruct runs for every element reaching here, whether matched, mismatched or
			// unchecked.
			col.GetComponent<Element>().Destruct();
			}
		}
	}

	public IEnumerator Laser_Anim() {

		laser_anim.gameObject.SetActive(true);
		Laser_Direction();
		laser_anim.Play("laser_anim");
		sparkle.playbackSpeed = 1.2f;
		sparkle.loop = true;
		sparkle.Play();
		yield return new WaitForSeconds (1.5f);
		sparkle.loop = false;
		sparkle.Stop();
		laser_anim.gameObject.SetActive(false);
	}

	void Laser_Direction () { //update Laser anim direction!

		// -1 places the laser upright above the matcher; 1 flips it and moves it below; other
		// values leave it unchanged.
		if (Game_Manager.global_direction == -1) {
		laser_anim.transform.localScale = new Vector3(1,1,1);
		laser_anim.transform.localPosition = new Vector3(0,5.1f,0);		
		}

		else if (Game_Manager.global_direction == 1) {
		laser_anim.transform.localScale = new Vector3(1,-1,1);
		laser_anim.transform.localPosition = new Vector3(0,-5.1f,0);		
		}
	}
	public void Reset () { //at your service master!
	column_index = init_column_index;
	}

	public void Correct_Trail () { //update trail anim direction!

		// Mapping is opposite to the laser: direction 1 puts the trail above, -1 flips it below.
		if (Game_Manager.global_direction == 1) {
		trail_sprite.transform.localScale = new Vector3(1,1,1);
		trail_sprite.transform.localPosition = new Vector3(0,0.531f,0);		
		}

		else if (Game_Manager.global_direction == -1) {
		trail_sprite.transform.localScale = new Vector3(1,-1,1);
		trail_sprite.transform.localPosition = new Vector3(0,-0.531f,0);		
		}
	}

	/// <summary>
	/// Shows the trail only from 1 to 1.5 seconds after the call.
	/// </summary>
	public IEnumerator Trail_Enabler () {		
		yield return new WaitForSeconds(1f);
		trail_sprite.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		trail_sprite.renderer.enabled = false;
		
	}
}
