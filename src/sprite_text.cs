/*
 * Draws an integer as a row of digit sprites under container, optionally centred, faded and shrunk
 * by digit count. Update_Text is a coroutine and must be started with StartCoroutine; it clears
 * the old digits, waits, then builds new ones two units apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sprite_text : MonoBehaviour {

	public Transform container;

	public bool centering;
	public bool transparent;
	public bool _scale;

	public Vector3 _color;

	public Sprite[] numbers;
	public GameObject pref;
	private GameObject go;

	private float init_scale;

	void Awake()
	{
		// The scale at wake is the base that both the _scale shrinking and the unscaled case work
		// from.
		init_scale = transform.localScale.x;
	}

	public IEnumerator Update_Text(int _number)
	{
		foreach (Transform t in container)
		{
			Destroy(t.gameObject);
		}

		// Destroy takes effect at the end of the frame, so waiting keeps the old digits out of
		// GetChild(0) and the loop below.
		yield return new WaitForSeconds(0.05f);
		container.localPosition = new Vector3(0, 0, 0);
		transform.localScale = new Vector3(1, 1, 1);

		char[] chars;

		// A negative number yields a '-' character, which Get_Digit maps to the zero sprite.
		chars = _number.ToString().ToCharArray();

		float distance = 0;

		for (int i = 0; i < chars.Length; i++)
		{

			go = Instantiate(pref, Vector3.zero, Quaternion.identity) as GameObject;

			go.transform.parent = container;
			go.transform.localPosition = Vector3.zero;
			go.transform.Translate(distance, 0, 0, Space.Self);
			go.GetComponent<SpriteRenderer>().sprite = Get_Digit(chars[i]);

			if (transparent)
				go.GetComponent<SpriteRenderer>().color = new Color(_color.x, _color.y, _color.z, 0.25f);
			else
				go.GetComponent<SpriteRenderer>().color = new Color(_color.x, _color.y, _color.z, 1f);


			distance += 2f;
		}

		float last_x = -10000;

		float first_x = container.GetChild(0).localPosition.x;

		foreach (Transform child in container)
		{
			if (child.localPosition.x > last_x)
				last_x = child.localPosition.x;
		}

		container.localPosition = new Vector3(0, 0, 0);
		// Half the span between the first and last digit: for 3 digits at x 0, 2, 4, delta is 2
		// and centering moves the container to -2.
		float delta = (last_x - first_x) / 2;
		if (centering)
			container.localPosition = new Vector3(-delta, 0, 0);


		if (_scale)
		{

			// With more than six characters no case matches, and the scale stays at the 1 set
			// above.
			switch (chars.Length)
			{

				case 0:
					transform.localScale = new Vector3(init_scale - 0.07f, init_scale - 0.07f, 1);
					break;
				case 1:
					transform.localScale = new Vector3(init_scale - 0.07f, init_scale - 0.07f, 1);
					break;
				case 2:
					transform.localScale = new Vector3(init_scale - 0.15f, init_scale - 0.15f, 1);
					break;
				case 3:
					transform.localScale = new Vector3(init_scale - 0.25f, init_scale - 0.25f, 1);
					break;
				case 4:
					transform.localScale = new Vector3(init_scale - 0.32f, init_scale - 0.32f, 1);
					break;
				case 5:
					transform.localScale = new Vector3(init_scale - 0.37f, init_scale - 0.37f, 1);
					break;
				case 6:
					transform.localScale = new Vector3(init_scale - 0.4f, init_scale - 0.4f, 1);
					break;
			}
		}
		if (!_scale)
			transform.localScale = new Vector3(init_scale, init_scale, 1);





	}

	Sprite Get_Digit(char c)
	{
		switch (c)
		{
			case '0':
				return numbers[0];
			case '1':
				return numbers[1];
			case '2':
				return numbers[2];
			case '3':
				return numbers[3];
			case '4':
				return numbers[4];
			case '5':
				return numbers[5];
			case '6':
				return numbers[6];
			case '7':
				return numbers[7];
			case '8':
				return numbers[8];
			case '9':
				return numbers[9];
			default:
				return numbers[0];
		}
	}
}
