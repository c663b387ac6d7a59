/*
 * Destroys each layer-8 Element entering this enabled trigger zone.
 */
using UnityEngine;


public class Border_Collider : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D col)
	{
		if(collider2D.enabled && col.gameObject.layer == 8)
		{
			col.GetComponent<Element>().Destruct();
		}
	}
}
