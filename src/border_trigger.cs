/*
 * On contact with border_col, moves target to this trigger's local y plus destination and re-rolls
 * the Back_Ground set named after this object.
 */
using UnityEngine;

public class border_trigger : MonoBehaviour {

	public Transform target;
	public float destination;

	public Back_Ground bg;

	void OnTriggerEnter2D(Collider2D col){
		if(col.name == "border_col"){
			target.localPosition = new Vector3(0,transform.localPosition.y + destination,0);
			bg.Loop_Changed(name);
		}
	}
	
}
