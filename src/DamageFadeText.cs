/*
 * Moves the text mesh upward and lowers its alpha each frame, then destroys the object once the
 * text is fully transparent.
 */
using UnityEngine;

public class DamageFadeText : MonoBehaviour
{
	public TextMesh MyText;
	
	void Start()
	{
		MyText = GetComponent<TextMesh>();
	}

	public float SpeedMoveUp;
	public float FadeSpeed;
	
	void Update()
	{
		transform.Translate(0f, SpeedMoveUp * Time.deltaTime, 0f);
		
		Color _color = MyText.color;
		// Scaled by frame time, so a FadeSpeed of 1 clears a fully opaque text in about one
		// second.
		_color.a -= FadeSpeed * Time.deltaTime;
		MyText.color = _color;
		
		if(_color.a <= 0f)
		{
			DestroyImmediate(this.gameObject);
		}
	}

}
