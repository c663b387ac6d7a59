/*
 * Switches between four game modes and runs the escape-mode barrier cycle. Each mode method writes
 * the shared static flags and the static Game_Manager tuning values, moves the selection marker to
 * its slot in selection_poses, and toggles the effect and barrier objects. Start shows the NEW
 * badge until MODE_CLOSE clears its PlayerPrefs key, then selects classic mode one second later.
 * Barrier generation runs as a coroutine that restarts itself, and _Generate_Barriers starts and
 * stops it by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Modes : MonoBehaviour {

	public Game_Manager g_manager;
	public Transform selection;
	public float[] selection_poses;			//CL,MD,SH,ES//

	//MODS//
	public static bool grav_mode_enabled;
	public static bool swap_mode_enabled;
	public static bool slow_mode_enabled;
	public GameObject screen_effects;
	public GameObject laser_effect;

	//NEW TEXT//
	public TextMesh NEW;

	//ESCAPE MODE//
	public Transform barrier_a;
	public Transform barrier_b;

	public float[] barriers_y;
	public float[] barriers_x;

	public Transform cool_text;

	void Start(){

		// Writing back the stored value, or 1 when the key is missing, makes a first launch show
		// the badge while keeping a 0 written by MODE_CLOSE.
		PlayerPrefs.SetInt("NEW_Modes",PlayerPrefs.GetInt("NEW_Modes",1));

		if(PlayerPrefs.GetInt("NEW_Modes") == 1){
			NEW.gameObject.SetActive(true);
			NEW.renderer.sortingLayerName = "menu";
			NEW.renderer.sortingOrder = 3;
		}

		StartCoroutine(Delayed());
	}

	IEnumerator Delayed(){
		yield return new WaitForSeconds(1);
		Classic_Mode();
	}


	public void Classic_Mode(){
		grav_mode_enabled = true;
		slow_mode_enabled = true;
		swap_mode_enabled = true;
		Game_Manager.min_spawn_time = 0.69f;
		Game_Manager.increase_time = 2;
		Game_Manager._mode = Mode_Type.classic;
		selection.localPosition = new Vector3(selection.localPosition.x, selection_poses[0],0) ;
		screen_effects.SetActive(false);
		laser_effect.SetActive(false);
		barrier_a.gameObject.SetActive(false);
		barrier_b.gameObject.SetActive(false);

	}

	public void Madness_Mode(){
		grav_mode_enabled = true;
		slow_mode_enabled = false;
		swap_mode_enabled = true;
		Game_Manager.min_spawn_time = 0.69f;
		Game_Manager.increase_time = 2;
		Game_Manager._mode = Mode_Type.madness;
		selection.localPosition = new Vector3(selection.localPosition.x, selection_poses[1] ,0);
		screen_effects.SetActive(true);
		laser_effect.SetActive(false);
		barrier_a.gameObject.SetActive(false);
		barrier_b.gameObject.SetActive(false);
	}

	public void Shoot_Mode(){
		grav_mode_enabled = true;
		slow_mode_enabled = false;
		swap_mode_enabled = false;
		Game_Manager.min_spawn_time = 0.2f;
		Game_Manager.increase_time = 2;
		Game_Manager._mode = Mode_Type.shoot;
		selection.localPosition = new Vector3(selection.localPosition.x, selection_poses[2],0);
		screen_effects.SetActive(false);
		barrier_a.gameObject.SetActive(false);
		barrier_b.gameObject.SetActive(false);
	}


	public void Escape_Mode(){
		grav_mode_enabled = false;
		slow_mode_enabled = false;
		swap_mode_enabled = false;
		Game_Manager.min_spawn_time = 0.2f;
		Game_Manager.increase_time = 2;
		Game_Manager._mode = Mode_Type.escape;
		selection.localPosition = new Vector3(selection.localPosition.x, selection_poses[3],0);
		screen_effects.SetActive(false);
		barrier_a.gameObject.SetActive(true);
		barrier_b.gameObject.SetActive(true);
	}


	public void Enable_Mode_Effect(){
		laser_effect.SetActive(true);
	}


	public void Disable_Mode_Effect(){
		laser_effect.SetActive(false);
	}

	/// <summary>
	/// The coroutine is started and stopped by its string name because StopCoroutine with a name
	/// only stops coroutines that were started by that name. Stopping it here also ends the chain
	/// that Generate_Barrier restarts at its end.
	/// </summary>
	public void _Generate_Barriers(bool generate){
		if(generate){
			StartCoroutine("Generate_Barrier");
		}else{
			StopCoroutine("Generate_Barrier");
		}
	}


	IEnumerator Generate_Barrier(){

		// Range with int bounds excludes 4, so only indexes 0 to 3 are drawn, and barriers_x and
		// barriers_y each need at least four entries.
		float x1 = barriers_x[UnityEngine.Random.Range(0,4)];
		float y1 = barriers_y[UnityEngine.Random.Range(0,4)];
		float x2 = barriers_x[UnityEngine.Random.Range(0,4)];
		float y2 = barriers_y[UnityEngine.Random.Range(0,4)];

		// The two barriers always get different x positions. The loop ends only when a different
		// value is drawn, so the first four entries of barriers_x must not all be equal.
		while(x2 == x1){
			x2 =  barriers_x[UnityEngine.Random.Range(0,4)];
		}
		barrier_a.position = new Vector3(x1, y1 , 0);
		barrier_b.position = new Vector3(x2, y2 , 0);

		barrier_a.GetComponent<SpriteRenderer>().enabled = true;
		barrier_b.GetComponent<SpriteRenderer>().enabled = true;

		iTween.ScaleTo(barrier_a.gameObject,iTween.Hash("scale", new Vector3(0.45f, 0.45f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
		iTween.ScaleTo(barrier_b.gameObject,iTween.Hash("scale", new Vector3(0.45f, 0.45f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));

		// The barriers stay for 25 seconds. Then both burst, and each active object tagged Player
		// has Element.Destruct called on it.
		yield return new WaitForSeconds(25f);
		barrier_a.GetComponent<barrier>().blow();
		barrier_b.GetComponent<barrier>().blow();

		GameObject[] go_s = GameObject.FindGameObjectsWithTag("Player");
		for(int i = 0 ; i  < go_s.Length ; i++){
			go_s[i].GetComponent<Element>().Destruct();
		}

		iTween.ScaleTo(cool_text.gameObject,iTween.Hash("scale", new Vector3(0.15f, 0.15f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
		yield return new WaitForSeconds(1.5f);
		iTween.ScaleTo(cool_text.gameObject,iTween.Hash("scale", new Vector3(0f, 0f,0), "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
		// Restarting by name places a fresh pair of barriers while cool_text is still shrinking,
		// and keeps the new run stoppable through _Generate_Barriers(false).
		StartCoroutine("Generate_Barrier");
	}


	public void MODE_CLOSE(){
		NEW.gameObject.SetActive(false);
		PlayerPrefs.SetInt("NEW_Modes",0);
	}

}
