/*
 * Runs the first tutorial on its element: the element's speed eases to zero while the screen
 * darkens, a hint animation plays and dragging is enabled; Called_Func then clears the fade,
 * starts the game and shows the score.
 */
using UnityEngine;
using System.Collections;

public class tutor_1_el : MonoBehaviour
{
	private Element el;
	private SpriteRenderer sp_fade;

	private Game_Manager g_manager;

	private GameObject score;

	private Animation anim;

	// Use this for initialization
	void Start()
	{
		g_manager = GameObject.Find("Main Camera").GetComponent<Game_Manager>();
		score=GameObject.Find("3Dtext_current");
		score.SetActive(false);
		sp_fade = GameObject.Find("fade_screen_2").GetComponent<SpriteRenderer>();
		sp_fade.gameObject.SetActive(true);

		sp_fade.color = new Color(0, 0, 0, 0f);


		el = GetComponent<Element>();
		el.can_drag = false;
		el.called_object = gameObject;

		// The hint animation is taken from the fifth child, so child order in the prefab matters.
		anim = transform.GetChild(4).animation;

		StartCoroutine(Start_Tutor());
	}

	IEnumerator Start_Tutor()
	{
		// Slow receives 1 down to 0 over 3 seconds; the speed factor follows it while the fade
		// alpha rises from 0 to 0.5.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 3f, "onupdate", "Slow", "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(2.5f);

		anim.Play();

		yield return new WaitForSeconds(1f);

		Game_Manager.game_ready = true;
		el.can_drag = true;

		yield return new WaitForSeconds(5f);
		anim.Stop();
		anim.gameObject.SetActive(false);
	}

	void Slow(float var)
	{
		el.Change_Self_Speed(var);
		float s = 1 - var;
		sp_fade.color = new Color(0, 0, 0, s * 0.5f);
	}

	void Called_Func()
	{
		StartCoroutine(Timer());

	}
	void Select_Func()
	{
		anim.Stop();
		anim.gameObject.SetActive(false);

	}

	IEnumerator Timer()
	{
		yield return new WaitForSeconds(0.5f);
		sp_fade.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);
		g_manager.Start_GAME();
		score.SetActive(true);


	}




}
