/*
 * Escape-mode barrier: when a layer-8 collider enters, it bursts and starts the menu's Game_Over
 * coroutine. blow plays its three particle systems and hides only the sprite, which Modes
 * re-enables for the next round.
 */
using UnityEngine;



public class barrier : MonoBehaviour {


	MENU menu;
	public ParticleSystem ps_spark;
	public ParticleSystem ps_area1;
	public ParticleSystem ps_area2;

	void Start(){
		// An object named __MENU__ with a MENU component must exist when Start runs.
		menu = GameObject.Find("__MENU__").GetComponent<MENU>();

		ps_spark.renderer.sortingLayerID = 1;
		ps_spark.renderer.sortingOrder = 10;
		ps_area1.renderer.sortingLayerID = 1;
		ps_area1.renderer.sortingOrder = 10;
		ps_area2.renderer.sortingLayerID = 1;
		ps_area2.renderer.sortingOrder = 10;
		
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.gameObject.layer == 8){
			StopCoroutine("Destroy");
			blow();
			StartCoroutine(menu.Game_Over());
		}
	}

	public void blow(){
		ps_spark.Play();
		ps_area1.Play();
		ps_area2.Play();
		
		GetComponent<SpriteRenderer>().enabled = false;
	}

}
