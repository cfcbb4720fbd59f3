/*
 * Show places the label and sets its text and colour; after that it rises each frame and loses
 * FadeSpeed alpha per second, destroying itself at zero, e.g. after one second from full alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_UI_popup_text : MonoBehaviour
{
	public Text MyText;
	public float SpeedMoveUp = 40f;
	public float FadeSpeed = 1f;

	public void Show(string text, Color textColor, Transform parent, Vector3 localPosition)
	{
		transform.SetParent(parent, false);
		transform.localPosition = localPosition;
		MyText.text = text;
		MyText.color = textColor;
	}

	void Update()
	{
		transform.Translate(0f, SpeedMoveUp * Time.deltaTime, 0f);

		Color _color = MyText.color;
		_color.a -= FadeSpeed * Time.deltaTime;
		MyText.color = _color;

		if (_color.a <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
