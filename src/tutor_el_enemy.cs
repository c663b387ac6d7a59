/*
 * Shows a hint text on the first three starts, counted in the PlayerPrefs key "tutor_2" (a missing
 * key reads 0), flipping it vertically unless global_direction is -1.
 */
using UnityEngine;

public class tutor_el_enemy : MonoBehaviour {

	private Element el;
	public TextMesh _text;

	// Use this for initialization
	void Start () {

		el = GetComponent<Element>();

		if (PlayerPrefs.GetInt("tutor_2") < 3)
		{
			_text.gameObject.SetActive(true);

			_text.renderer.sortingLayerName="Default";
			_text.renderer.sortingOrder=9;

			if (Game_Manager.global_direction == -1)
				_text.transform.localScale = new Vector3(0.068f, 0.068f, 0.068f);
			else
				_text.transform.localScale = new Vector3(0.068f, -0.068f, 0.068f);
		

				int hints_shown = PlayerPrefs.GetInt("tutor_2");
				hints_shown++;

				PlayerPrefs.SetInt("tutor_2", hints_shown);
			
		
		
		
		}
	
	}

}
