/*
 * Animates two mirrored side effects from Music_Effect.packagedData each frame and swaps their
 * sprite every 19 seconds while enabled.
 */
using UnityEngine;
using System.Collections;

public class screen_effects : MonoBehaviour {

	public Transform left_effect;
	public Transform right_effect;

	private float left_x;
	private float right_x;

	public SpriteRenderer left_rend;
	public SpriteRenderer right_rend;

	private int spr_index;
	public Sprite[] spr_s;

	// Use this for initialization
	void Start () {

		left_x = left_effect.localPosition.x;
		right_x = right_effect.localPosition.x;
	}
	
	void OnEnable () {

		StartCoroutine("CHange_SPrite");
	
	}
	void OnDisable()
	{
		StopCoroutine("CHange_SPrite");

	}

	void Update()
	{

		if (enabled)
		{


			// Width grows with the level: packagedData 50 gives x scale 0.7 (negated on the left
			// to mirror it) and alpha 0.3.
			left_effect.localScale = new Vector3(-1f * (Music_Effect.packagedData * 0.01f + 0.2f), 1.26f, 1);
			right_effect.localScale = new Vector3(1f * (Music_Effect.packagedData * 0.01f + 0.2f), 1.26f, 1);

			left_rend.color=new Color(left_rend.color.r, left_rend.color.g, left_rend.color.b, Music_Effect.packagedData * 0.003f + 0.15f);
			right_rend.color=new Color(right_rend.color.r, right_rend.color.g, right_rend.color.b, Music_Effect.packagedData * 0.003f + 0.15f);
		
		}
	}

	/// <summary>
	/// Shows the next sprite, wrapping to the first, then restarts itself by name after 19 seconds
	/// so OnDisable's StopCoroutine by name can end the chain; spr_index is kept, so re-enabling
	/// resumes the cycle.
	/// </summary>
	IEnumerator CHange_SPrite()
	{
		left_rend.sprite=spr_s[spr_index];
		right_rend.sprite=spr_s[spr_index];

		spr_index++;
		if (spr_index == spr_s.Length)
			spr_index = 0;

		yield return new WaitForSeconds(19f);
		StartCoroutine("CHange_SPrite");

	}

}
