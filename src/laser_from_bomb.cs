/*
 * Destroys any element on layer 8 that enters this trigger, first adding its destroy_score to the
 * static game score and refreshing the score display.
 */
using UnityEngine;

public class laser_from_bomb : MonoBehaviour
{

	private Game_Manager g_manager;

	// Use this for initialization
	void Start()
	{
		g_manager = GameObject.Find("Main Camera").GetComponent<Game_Manager>();
	}

	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == 8)
		{
			Element el = col.GetComponent<Element>();

			Game_Manager.score += el.destroy_score;
			g_manager.Update_SCORE();


			el.Destruct();
			

		}


	}
}
