/*
 * Sprite button that turns mouse events and an optional keyboard shortcut into calls to its public
 * delegates. Awake caches the renderer, the H_UI_image and a first-child label, hands attached
 * colliders to the image, and wraps DelegateAction and DownedDelegateAction in internal delegates
 * that check IsEnable, toggle the checkbox sprite and play ClickSound. Mouse handlers also set
 * H_input's OverGui and OnGui flags. The component stays enabled only when a shortcut exists,
 * since Update only polls that key.
 */
using UnityEngine;

public class H_UI_button : MonoBehaviour
{
	private H_Core.H_delegate StandartDelegateAction;
	private H_Core.H_delegate StandartDownedDelegateAction;
	public H_Core.H_delegate DelegateAction;
	public H_Core.H_delegate DownedDelegateAction;
	public H_Core.H_delegate DisabledDelegateAction;
	
	private bool IsEnable;
	public bool StartEnabled = true;
	
	public KeyCode ShortCut;
	
	public AudioClip ClickSound;
	
	bool State = true; // Если true - отображается контент, иначе отображается StateOFF
	public bool ManualCheckBoxControlling;
	public Sprite StateOFF;
	
	public bool GetCheckedState()
	{
		return State;
	}

	public bool Activate_UI_Layer_Previous = false;
	public int Activate_UI_Layer = -1;

	public float FocusedButtonScale = 1.05f;

	
	// AUTO-DEFINITIONS v
	Sprite AUTO_StateNormal;
	public SpriteRenderer AUTO_MyRender;
	public H_UI_image AUTO_MyCase;
	public H_UI_label AUTO_Label;
	
	void Awake ()
	{
		if (Activate_UI_Layer_Previous)
			Activate_UI_Layer = -1;
		AUTO_MyRender = this.GetComponent<SpriteRenderer>();
		AUTO_StateNormal = AUTO_MyRender.sprite;
		AUTO_MyCase = this.GetComponent<H_UI_image>();
		if (transform.childCount != 0 && transform.GetChild(0).GetComponent<H_UI_label>() != null)
		{
			AUTO_Label = transform.GetChild(0).GetComponent<H_UI_label>();
		}
		if (AUTO_MyCase != null)
		{
			if (this.GetComponent<BoxCollider2D>() != null)
			{
				AUTO_MyCase.SetBoxCollision(this.GetComponent<BoxCollider2D>());
			}
			if (this.GetComponent<CircleCollider2D>() != null)
			{
				AUTO_MyCase.SetCircleCollision(this.GetComponent<CircleCollider2D>());
			}
			if (this.GetComponent<SphereCollider>() != null)
			{
				AUTO_MyCase.SetSphereCollision(this.GetComponent<SphereCollider>());
			}
		}
		
		// Click path: when enabled, flips the checked state unless ManualCheckBoxControlling is
		// set or there is no StateOFF sprite, then calls DelegateAction; when disabled, calls
		// DisabledDelegateAction. ClickSound plays either way.
		StandartDelegateAction = delegate
		{
			if (IsEnable)
			{
				if (!ManualCheckBoxControlling && StateOFF != null)
				{
					SetChecedState (!State);
				}
				
				if (DelegateAction != null)
				{
					DelegateAction();
				}
			}
			else
			{
				if (DisabledDelegateAction != null)
				{
					DisabledDelegateAction();
				}
			}
			
			if (ClickSound != null)
			{
				AudioSource.PlayClipAtPoint(ClickSound, Vector3.zero, 1f);
			}
		};
		// Held path: calls DownedDelegateAction only while enabled, with no sound.
		StandartDownedDelegateAction = delegate
		{
			if (IsEnable)
			{
				if (DownedDelegateAction != null)
				{
					DownedDelegateAction();
				}
			}
		};
		
		// Applies the initial State so the sprite matches it when a StateOFF sprite exists.
		if (StateOFF != null)
		{
			SetChecedState (State);
		}
		// IsEnable is first set to the opposite so SetEnabled sees a difference; either way it
		// ends equal to StartEnabled.
		IsEnable = !StartEnabled;
		SetEnabled(StartEnabled);
		if (ShortCut == KeyCode.None) 
		{
			this.enabled = false;
		}
	}

	public void SetVisible(bool vis)
	{
		if (!vis)
		{
			this.enabled = false;
		}
		else
		{
			// Showing re-enables Update only when a shortcut exists, matching Awake.
			this.enabled = !(ShortCut == KeyCode.None);
		}
		// Requires an H_UI_image on this object; Update also reads it.
		AUTO_MyCase.SetVisible (vis);
		if (AUTO_Label != null)
		{
			AUTO_Label.SetVisible(vis);
		}
	}
	
	public void ActDowned()
	{
		if (this.gameObject.activeSelf)
		{
			StandartDownedDelegateAction();
		}
	}
	
	public void ActClick()
	{
		if (this.gameObject.activeSelf)
		{
			StandartDelegateAction();
		}
	}
	
	public bool GetEnabled()
	{
		return IsEnable;
	}

	public void SetEnabled(bool Ena)
	{

		if (IsEnable != Ena)
		{
			IsEnable = Ena;
		}
	}

	public void SetChecedState(bool Check)
	{
		State = Check;
		if (Check)
		{
			AUTO_MyRender.sprite = AUTO_StateNormal;
		}
		else
		{
			AUTO_MyRender.sprite = StateOFF;
		}
	}
	
	void Update()
	{
		// The shortcut works only while the rendered alpha exceeds a quarter of the image's target
		// alpha, e.g. target 1 needs over 0.25, so a fading-out button ignores its key.
		if (AUTO_MyRender.color.a > AUTO_MyCase.GetColor().a*0.25f)
		{
			// Releasing the key clicks; every frame it is held fires the downed action.
			if (Input.GetKeyUp(ShortCut))
			{
				ActClick();
			}
			if (Input.GetKey(ShortCut))
			{
				ActDowned();
			}
		}
	}
	
	void OnMouseDown()
	{
		ActDowned();
		H_input.OnGui = true; 
	}

	void OnMouseExit()
	{
		H_input.OverGui = false;
		H_input.OnGui = false; 
	}

	void OnMouseOver()
	{
		H_input.OverGui = true;
		// While the pointer stays over the button with mouse button 0 down or held in H_input, the
		// downed action repeats each frame.
		if (H_input.Downed[0] || H_input.Down[0])
		{
			ActDowned();
			H_input.OnGui = true;
		}
	}
	
	void OnMouseUpAsButton ()
	{
		// Clears the held flag for button 0 before clicking, so other readers of H_input.Downed[0]
		// see it released.
		H_input.Downed[0] = false;
		ActClick();
	}
}
