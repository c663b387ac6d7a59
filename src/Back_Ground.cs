/*
 * Scrolls a background holding two sets of figures and restyles them. Update moves the object down
 * at speed units per second while move is set. Loop_Changed re-rolls one set's sprites when
 * border_trigger reports that set by name, and _Color_Changer tints every contour.
 */
using UnityEngine;

public class Back_Ground : MonoBehaviour {

	public static bool move;
	public static float speed;
	public static float speed_rot;

	public UnityEngine.Color[] _fig_colors;

	//renderers of figures and  conturs//
	public SpriteRenderer[] fig_rends_a;
	public SpriteRenderer[] contur_rends_a;
	public SpriteRenderer[] fig_rends_b;
	public SpriteRenderer[] contur_rends_b;
	//sprites of figures and  conturs//
	public Sprite[] all_figs;
	public Sprite[] all_conturs;

	public SpriteRenderer madnes_border_a;
	public SpriteRenderer madnes_border_b;


	void Start(){
		move = true;
		speed = 1;

		// Both sets are randomized once here, so neither set starts with the sprites assigned in
		// the inspector.
		Loop_Changed("city 1");
		Loop_Changed("city 3");
	}


	void Update () {
		if(move){
			transform.Translate(-Vector3.up*Time.deltaTime*speed);
		}
	}


	public void _Color_Changer(Color _color){

		for(int i = 0 ; i < fig_rends_b.Length ; i++){
			// Multiplying by 5 scales all four channels, so an input red of 0.2 becomes 1.0 and
			// alpha becomes 5. The loop bound comes from fig_rends_b, so contur_rends_b must be at
			// least as long.
			contur_rends_b[i].color =  new Color(_color.r, _color.g , _color.b, 1)* 5f;
		}

		for(int i = 0 ; i < fig_rends_a.Length ; i++){
			contur_rends_a[i].color =  new Color(_color.r, _color.g , _color.b,  1)* 5f;
		}

		if(Game_Manager._mode == Mode_Type.madness){
			madnes_border_a.color = new Color(_color.r, _color.g , _color.b,  1)* 5f;
			madnes_border_b.color = new Color(_color.r, _color.g , _color.b,  1)* 5f;
		}
		
	}



	public void Loop_Changed(string name){

		if(name == "city 1"){
			for(int i = 0 ; i < fig_rends_b.Length ; i++){
				// A single index r picks both sprites, so all_conturs must list outlines in the
				// same order as all_figs and be at least as long.
				int r = UnityEngine.Random.Range(0 , all_figs.Length);
				fig_rends_b[i].sprite = all_figs[r];
				contur_rends_b[i].sprite = all_conturs[r];
			}
		}else if(name == "city 3"){
			for(int i = 0 ; i < fig_rends_a.Length ; i++){
				int r = UnityEngine.Random.Range(0 , all_figs.Length);
				fig_rends_a[i].sprite = all_figs[r];
				contur_rends_a[i].sprite = all_conturs[r];
			}
		}


	}


}
