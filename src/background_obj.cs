/*
 * Spins a background piece around z at deltaTime*Back_Ground.speed*packagedData/2 degrees, which
 * is 25 per second at speed 1 and loudness 50, and can also grow it with the music.
 */
using UnityEngine;

public class background_obj : MonoBehaviour {

	public static Vector3 _color;
	SpriteRenderer sp_rend;

	public bool music_affect;
	float first_scale_x;
	float first_scale_y;

	void Start(){
		first_scale_x = transform.localScale.x;
		first_scale_y = transform.localScale.y;
	}

	void Update () {
		if(music_affect){
			transform.localScale = new Vector3( Music_Effect.packagedData/180f + first_scale_x , Music_Effect.packagedData/180f + first_scale_y, 1);	
		}
		transform.Rotate(Vector3.forward , Time.deltaTime*Back_Ground.speed*Music_Effect.packagedData/2f, Space.Self);
        
	}
}
