/*
 * Fades a SpriteRenderer toward a target color and shows or hides it together with any colliders
 * handed to it. CurrentColor is the target; Update moves the rendered color toward it per channel
 * and disables the component once they match, also turning the renderer off when the target alpha
 * is 0. Setters re-enable the component to restart the fade; SetColor keeps the current alpha
 * while the AndAlpha variants replace it. AUTO_StartColor holds the alpha Sys_Show restores.
 */
using UnityEngine;

public class H_UI_image : MonoBehaviour
{
	public bool StartVisiblity = true;
	
	public SpriteRenderer AUTO_myRender;
	
	BoxCollider2D AUTO_BoxColider;
	CircleCollider2D AUTO_CircleColider;
	SphereCollider AUTO_sphereColider;
	
	Color AUTO_StartColor;
	
	public void SetBoxCollision(BoxCollider2D set)
	{
		AUTO_BoxColider = set;
		// Colliders start disabled; Sys_Show turns them on and Sys_Hide off, so a hidden image
		// cannot be clicked.
		AUTO_BoxColider.enabled = false;
	}

	public void SetCircleCollision(CircleCollider2D set)
	{
		AUTO_CircleColider = set;
		AUTO_CircleColider.enabled = false;
	}
	public void SetSphereCollision(SphereCollider set)
	{
		AUTO_sphereColider = set;
		AUTO_sphereColider.enabled = false;
	}
	
	
	Color CurrentColor;
	bool Visible;
	
	void Awake () 
	{
		AUTO_myRender = this.GetComponent<SpriteRenderer>();
		CurrentColor = AUTO_StartColor = AUTO_myRender.color;
		// Starts transparent with the renderer off; nothing appears until Sys_Show or
		// SetVisible(true) restores the start alpha.
		CurrentColor.a = 0; 
		AUTO_myRender.color = CurrentColor;
		Visible = StartVisiblity;
		AUTO_myRender.enabled = false;
	}
	public void SetColor(Color newColor)
	{
		newColor.a = CurrentColor.a;
		CurrentColor = newColor;
		// Wakes Update only while the renderer is on; a hidden image keeps the new target and
		// fades to it after the next Sys_Show.
		if (GetComponent<Renderer>().enabled)
		{
			this.enabled = true;
		}
	}
	
	public void SetStartColor(Color newColor)
	{
		newColor.a = AUTO_StartColor.a;
		AUTO_StartColor = newColor;
		SetColor(AUTO_StartColor);
	}
	public void SetStartColorAndAlpha(Color newColor)
	{

		AUTO_StartColor = newColor;
		SetColorAndAlpha(AUTO_StartColor);
	}
	
	public void SetColorAndAlpha(Color newColor)
	{
		CurrentColor = newColor;
		if (GetComponent<Renderer>().enabled)
		{
			this.enabled = true;
		}
	}
	public Color GetColor()
	{
		return CurrentColor;
	}
	public Color GetStartColor()
	{
		return AUTO_StartColor;
	}
	public void SetVisible(bool Set)
	{
		Visible = Set;
		if (Set)
		{
			Sys_Show();
		}
		else
		{
			Sys_Hide();
		}
	}
	public void Sys_Show()
	{
		// Does nothing unless Visible is set, so Sys_Show after SetVisible(false) keeps the image
		// hidden.
		if (Visible)
		{
			GetComponent<Renderer>().enabled = true;
			
			CurrentColor.a = AUTO_StartColor.a;
			this.enabled = true;
			if (AUTO_BoxColider != null)
			{
				AUTO_BoxColider.enabled = true;
			}
			if (AUTO_CircleColider != null)
			{
				AUTO_CircleColider.enabled = true;
			}
			if (AUTO_sphereColider != null)
			{
				AUTO_sphereColider.enabled = true;
			}

		}
	}
	public void Sys_Hide()
	{
		CurrentColor.a = 0f;
		
		// Update is woken only when something is drawn; it then turns the renderer off once alpha
		// reaches 0.
		if (AUTO_myRender.enabled)
		{
			this.enabled = true;
		}
		if (AUTO_BoxColider != null)
		{
			AUTO_BoxColider.enabled = false;
		}
		if (AUTO_CircleColider != null)
		{
			AUTO_CircleColider.enabled = false;
		}
		if (AUTO_sphereColider != null)
		{
			AUTO_sphereColider.enabled = false;
		}
		
	}

	public bool GetVisible()
	{
		return Visible;
	}
	
	void Update() 
	{
		Color RenderColor = AUTO_myRender.color;
		H_math.FadeTF(ref RenderColor.r, CurrentColor.r, 3);
		H_math.FadeTF(ref RenderColor.g, CurrentColor.g, 2.75f);
		H_math.FadeTF(ref RenderColor.b, CurrentColor.b, 2.5f);
		H_math.FadeTF(ref RenderColor.a, CurrentColor.a, 3.5f);
		
		AUTO_myRender.color = RenderColor;
		// Exact equality of rendered and target color ends the fade; with target alpha 0 the
		// renderer is also switched off, which is how Sys_Hide completes.
		if (RenderColor == CurrentColor)
		{
			if (CurrentColor.a == 0)
			{
				GetComponent<Renderer>().enabled = false;
			}
			this.enabled = false;
		}
	}
}
