/*
 * Puts this particle system on the sorting layer and order chosen in the inspector, and replays it
 * whenever it is enabled.
 */
using UnityEngine;

public class Particle_order : MonoBehaviour {

	public string _name;
	public int order;

	void Start(){
		particleSystem.renderer.sortingLayerName = _name;
		particleSystem.renderer.sortingOrder = order;
		particleSystem.Play();
	}

	void OnEnable(){
		particleSystem.Play();
	}

}
