/*
 * One crewman figure in the mobile ship and tavern views, holding a rank and a state and drawing
 * its count text, rank stars and one action button. Clicks on the body and on the action button
 * are raised through static events for listeners to handle; the action click also advances certain
 * tutorial steps. The action button is shared: CanUpgrade and CanHeal both toggle it, so the last
 * one set wins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CrewmanShipMobile : RectTransformMonoBehaviour
{
	public static event Action<CrewmanShipMobile> ActionButtonClicked = delegate(CrewmanShipMobile a)
	{
	};

	public static event Action<CrewmanShipMobile> BodyButtonClicked = delegate(CrewmanShipMobile a)
	{
	};

	[SerializeField]
	private int rank;

	[SerializeField]
	private CrewmanShipMobile.States state;

	[SerializeField]
	private Image bodyImage;

	[SerializeField]
	private Button actionButton;

	[SerializeField]
	private Text actionButtonText;

	[SerializeField]
	private Transform rankPanel;

	[SerializeField]
	private Transform textParent;

	[SerializeField]
	private Text text;

	[SerializeField]
	private LayoutElement starPrefab;

	private int count;

	private bool showRank;

	private bool canUpgrade;

	public Image BodyImage
	{
		get
		{
			return this.bodyImage;
		}
	}

	public CrewmanShipMobile.States State
	{
		get
		{
			return this.state;
		}
		set
		{
			this.state = value;
		}
	}

	public int Count
	{
		get
		{
			return this.count;
		}
		set
		{
			this.count = value;
			// Setting a count of 3 writes "X 3" and shows the text panel.
			this.text.text = "X " + this.Count;
			this.textParent.gameObject.SetActive(true);
		}
	}

	public string Text
	{
		get
		{
			return this.text.text;
		}
		set
		{
			this.text.text = value;
			this.textParent.gameObject.SetActive(true);
		}
	}

	public string ActionButtonText
	{
		get
		{
			return this.actionButtonText.text;
		}
		set
		{
			this.actionButtonText.text = value;
		}
	}

	public Transform ActionButton
	{
		get
		{
			return this.actionButton.transform;
		}
	}

	public int Rank
	{
		get
		{
			return this.rank;
		}
	}

	public bool ShowRank
	{
		get
		{
			return this.showRank;
		}
		set
		{
			this.showRank = value;
			this.rankPanel.gameObject.SetActive(this.ShowRank);
			if (this.ShowRank)
			{
				for (int i = 0; i < this.rankPanel.childCount; i++)
				{
					UnityEngine.Object.Destroy(this.rankPanel.GetChild(i).gameObject);
				}
				// Rank 5 shows a single star at double size; lower ranks show one star per rank,
				// so rank 3 shows three.
				if (this.Rank == 5)
				{
					LayoutElement layoutElement = UnityEngine.Object.Instantiate<LayoutElement>(this.starPrefab);
					layoutElement.preferredHeight *= 2f;
					layoutElement.preferredWidth *= 2f;
					layoutElement.transform.SetParent(this.rankPanel, false);
				}
				else
				{
					for (int j = 0; j < this.Rank; j++)
					{
						LayoutElement layoutElement2 = UnityEngine.Object.Instantiate<LayoutElement>(this.starPrefab);
						layoutElement2.transform.SetParent(this.rankPanel, false);
					}
				}
			}
		}
	}

	public bool CanUpgrade
	{
		get
		{
			return this.canUpgrade;
		}
		set
		{
			this.canUpgrade = value;
			this.actionButton.gameObject.SetActive(this.CanUpgrade);
		}
	}

	public bool CanHeal
	{
		get
		{
			// Counts as healable only for a Wounded crewman whose action button is active,
			// whichever setter turned it on.
			return this.State == CrewmanShipMobile.States.Wounded && this.actionButton.gameObject.activeSelf;
		}
		set
		{
			this.actionButton.gameObject.SetActive(value && this.State == CrewmanShipMobile.States.Wounded);
		}
	}

	public int XpPointsForUpgrade
	{
		get
		{
			// Rank 1 needs 2 XP points and rank 4 needs 5.
			return this.Rank + 1;
		}
	}

	public void ActionButtonClick()
	{
		// Listeners run before the tutorial check, which advances only at step 5 of the tavern
		// tutorial or step 3 of the upgrade tutorial.
		CrewmanShipMobile.ActionButtonClicked(this);
		if (TUT.TUT_team_enabled)
		{
			if ((!TUT.TUT_team_toverna && TUT.step == 5f) || (!TUT.TUT_team_upgrade && TUT.step == 3f))
			{
				TUT.step += 1f;
			}
		}
	}

	public void HideControls()
	{
		this.actionButton.gameObject.SetActive(false);
		this.rankPanel.gameObject.SetActive(false);
		this.textParent.gameObject.SetActive(false);
	}

	public void BodyButtonClick()
	{
		CrewmanShipMobile.BodyButtonClicked(this);
	}

	/// <summary>
	/// ConfigTeamMobile maps only Paru, Aboard and Canon to rank items; the other states get no
	/// item.
	/// </summary>
	public enum States
	{
		Paru,
		Aboard,
		Canon,
		Wounded,
		InTavern,
		Hirable,
		Upgrading
	}
}
