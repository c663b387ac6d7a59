/*
 * Runs the slow-motion power-up. A trigger zone slows layer-8 objects to 0.6 speed and restores 1
 * when they leave, and a glow pulses with the music. Start_Slow slides the zone in, filters the
 * audio, holds back spawning, then slides the zone back out.
 */
using UnityEngine;
using System.Collections;

public class SLow_Effects : MonoBehaviour {

	public SpriteRenderer  gr_fade;
	public bool ready;
	public AudioLowPassFilter[] filters;

	public Game_Manager g_manager;

	// Use this for initialization
	void Start () {
		ready = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(ready){
			// With packagedData at 50, the glow alpha is 0.85 and its height is 1.65.
			gr_fade.color = new Color(1,1,1, Music_Effect.packagedData*0.005f + 0.6f);
			gr_fade.transform.localScale = new Vector3( 30, 1.5f +  Music_Effect.packagedData*0.003f , 1);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
			if(col.gameObject.layer == 8){
			Element e = col.GetComponent<Element>();
			e.Change_Self_Speed(0.6f);
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(col.gameObject.layer == 8){
			Element e = col.GetComponent<Element>();
			e.Change_Self_Speed(1f);
		}
	}

	void Reset(){
		// Unity calls Reset when the component is added or reset in the editor, so new instances
		// get this collider size.
		BoxCollider2D col = collider2D as BoxCollider2D;
		col.size = new Vector2(9.86f , 9.05f);
	}

	public IEnumerator Start_Slow(){

		iTween.MoveTo(gameObject , iTween.Hash(
			"y", 0.85f,
			"time", 0.7f,
			"easetype", iTween.EaseType.easeOutExpo
		));
		yield return new WaitForSeconds(0.8f);
		animation.Play("SLow_Motion");
		audio.Play();
		ready = true;
		filters[0].enabled = true;
		g_manager.combo_ready = false;
		yield return new WaitForSeconds(3f);
		// Spawning stops 3.8 seconds in and is restarted 2 seconds later, but only if the game is
		// still running. The 0.25 added to spawn_time is removed 2 seconds after that.
		g_manager.generate  = false;
		Game_Manager.spawn_time +=0.25f;
		yield return new WaitForSeconds(2f);
		if(Game_Manager.game_ready){
			g_manager.generate = true;
			g_manager.Stop_Generate();
			g_manager.Start_Generate();
		}
		yield return new WaitForSeconds(2f);
		Game_Manager.spawn_time -=0.25f;
		ready = false;
		filters[0].enabled = false;
		g_manager.combo_ready = true;
		animation.Play("SLow_Motion_end");

		yield return new WaitForSeconds(0.7f);
		iTween.MoveTo(gameObject , iTween.Hash(
			"y", -10.55f,
			"time", 0.7f,
			"easetype", iTween.EaseType.easeOutExpo
			));
	}
	
}
