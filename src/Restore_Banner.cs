/*
 * Shows its text on the menu layer at order 11 and removes itself after eight seconds.
 */
using UnityEngine;

public class Restore_Banner : MonoBehaviour {

	public TextMesh tmesh;

	void Start(){
		tmesh.renderer.sortingLayerName = "menu";
		tmesh.renderer.sortingOrder = 11;
		Destroy(gameObject, 8f);
	}
}
