/*
 * Floats a text upward while fading it out: a 3-second tween from 1 to 0 drives Up.
 */
using UnityEngine;

public class Text_Up_Effect : MonoBehaviour {

	public TextMesh _text;

	public string[] words;

	public bool combo;
	public bool laser;
	public bool have_audio;

	void Start(){
		if(laser){
			_text.text = words[UnityEngine.Random.Range(0 , words.Length )];
		}
		if(have_audio){
			audio.Play();
		}
		iTween.ValueTo(gameObject , iTween.Hash(
			"from", 1f,
			"to",  0f,
			"time", 3.0f,
			"onupdate", "Up",
			"easetype", iTween.EaseType.linear
			));

		Destroy(gameObject, 5f);
	}

	void Up(float var){
		// Each call moves the text up by (1-var)/15, so the rise speeds up from 0 to 1/15 per call
		// as alpha falls to 0.
		transform.position += new Vector3(0, (1f-var)/15f, 0);
		_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, var);
	}

}
