using UnityEngine;

public class sprite_rescale : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

		ResizeSpriteToScreen(gameObject, Camera.main, 1, 1);
	}

	private void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
	{
		SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();

		// Reset first because each fit step keeps the other axis from the current localScale.
		theSprite.transform.localScale = new Vector3(1, 1, 1);

		float width = sr.sprite.bounds.size.x;
		float height = sr.sprite.bounds.size.y;

		// Needs an orthographic camera. Size 5 on a 1080x1920 screen gives 10 units high and 5.625
		// wide.
		float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		// A fit value of 1 fills the whole axis and 2 fills half. For a 2-unit-wide sprite on a
		// 5.625 screen, scale x becomes 2.8125.
		if (fitToScreenWidth != 0)
		{
			// Need to scale image so that it fits the width of the game window
			theSprite.transform.localScale = new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
		}
		if (fitToScreenHeight != 0)
		{
			// Need to scale image so that it fits the height of the game window
			theSprite.transform.localScale = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight);
		}
	}

}
