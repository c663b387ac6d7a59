/*
 * Shows one playlist row, setting its label, size and place from the name and index given by
 * Music_Player.
 */
using UnityEngine;
using UnityEngine.UI;
public class Music_Track : MonoBehaviour
{
	public  string _name;
	public Text txt;
	public string _path;
	public int index;

	public RectTransform rect;

	// Use this for initialization
	void Start()
	{

		txt.text = _name;
		rect.sizeDelta = new Vector2(1206,100);
		rect.localScale = new Vector3(1, 1, 1);




		// Rows step 110 down from -20: index 2 gives y -240.
		rect.anchoredPosition = new Vector2(0, (-index) * 100 - index * 10 - 20);
	}
}
