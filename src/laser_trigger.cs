/*
 * Scores and destroys each layer-8 element that enters the trigger, and for elements with can_drag
 * set spawns text_prefab at the element's position, tinted with its figure_color.
 */
using UnityEngine;

public class laser_trigger : MonoBehaviour {

	public Game_Manager g_manager;
	public GameObject text_prefab;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == 8)
		{
			Element el = col.GetComponent<Element>();

			Game_Manager.score += el.destroy_score;
			g_manager.Update_SCORE();


			el.Destruct();
			if (el.can_drag)
			{
				GameObject new_text = Instantiate(text_prefab, el.transform.position, Quaternion.identity) as GameObject;
				new_text.GetComponent<TextMesh>().color = el.figure_color;
			}
		}


	}
}
