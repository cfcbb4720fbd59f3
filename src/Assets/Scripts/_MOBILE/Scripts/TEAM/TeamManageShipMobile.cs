/*
 * Shows the ship's crew by deck (sails, boarding, cannons) and the wounded in the medbay, and lets
 * the player heal, upgrade or move crewmen to a tavern. Crew counts live in the goods store read
 * through ConfigPanel, with slot indexes from ConfigTeamMobile. Every change writes to the store
 * first and then calls RefreshTeam to redraw from it. Static crewman click events are subscribed
 * only while the panel is enabled. The medbay view is reached by scrolling the panel; it registers
 * a back action that scrolls it up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamManageShipMobile : BaseMonoBehaviour
{
	#region Parametri
	[SerializeField]
	private RectTransform scrollingPanel;
	[SerializeField]
	private Image topShadowImage;
	[SerializeField]
	private Image bottomShadowImage;
	[SerializeField]
	private Button tavernButton;
	[SerializeField]
	private Button medbayButton;
	[SerializeField]
	private Text woundedText;
	[SerializeField]
	public CrewmanShipMobile[] teamParu;
	[SerializeField]
	public CrewmanShipMobile[] teamAboard;
	[SerializeField]
	public CrewmanShipMobile[] teamCanon;
	[SerializeField]
	private CrewmanShipMobile[] teamWounded;
	[SerializeField]
	private DeckStatsMobile[] decksStats;
	[SerializeField]
	private Text medicineCountText;
	[SerializeField]
	private Button healAllButton;
	[SerializeField]
	private Text healAllCountText;
	[SerializeField]
	private UpgradeCrewmanWindowMobile upgradeWindow;
	[SerializeField]
	private TeamManageTavernMobile teamManageTavernMobile;
	[SerializeField]
	private CrewmanInfoWindowMobile cremanInfoWindow;
	[SerializeField]
	private RectTransform medbayPanel;
	[SerializeField]
	private HelpContentData helpData;

	/// <summary>
	/// Slots switched on only for the length of a drag; DragEnd needs DragStart to have run first,
	/// because the list is created there.
	/// </summary>
	private List<CrewmanShipMobile> tempActiveHighlightTeam;
	private int medicineCount;
	/// <summary>
	/// Set by Scroll and read by CheckAutoBackFromMedbay to decide whether the medbay back action
	/// is still waiting on the stack.
	/// </summary>
	private bool isScrolledDown;
	#endregion

	#region Proprietati
	/// <summary>
	/// GetWorldCorners puts the bottom-left corner at index 0, so this is true when the medbay
	/// panel's bottom edge is at or above the screen's bottom edge.
	/// </summary>
	public bool IsMedbayVisibleByScreen
	{
		get
		{
			var corners = new Vector3[4];
			medbayPanel.GetWorldCorners(corners);
			var screenPos = H_UI_Resizer.singletone.CameraUI.WorldToScreenPoint(corners[0]);
			return screenPos.y >= 0;
		}
	}
	#endregion

	#region Evenimente interne
	private void OnEnable()
	{
		// Each time the panel opens it starts scrolled to the top with no shadows, so
		// isScrolledDown from the last visit no longer matches what is on screen.
		scrollingPanel.anchoredPosition = new Vector2(scrollingPanel.anchoredPosition.x, 0);
		topShadowImage.gameObject.SetActive(false);
		bottomShadowImage.gameObject.SetActive(false);
		// The tavern button is shown only in a town that offers the tavern service.
		tavernButton.gameObject.SetActive(Events.Singletone != null && 
			Events.InTown_serv_tabern);
		RefreshTeam();
		CrewmanShipMobile.ActionButtonClicked += CrewmanOnActionButtonClicked;
		CrewmanShipMobile.BodyButtonClicked += CrewmanOnBodyButtonClicked;
		// Pushes the default back action; TavernButtonClick pops it before switching panels.
		ConfigPanel.Singleton.PushBackActionMobile(ConfigPanel.Singleton.Call_BACK);
		ConfigPanel.Singleton.CurrentHelpDataMobile = helpData;
	}

	private void OnDisable()
	{
		CrewmanShipMobile.ActionButtonClicked -= CrewmanOnActionButtonClicked;
		CrewmanShipMobile.BodyButtonClicked -= CrewmanOnBodyButtonClicked;
		ConfigPanel.Singleton.CurrentHelpDataMobile = null;
	}
	#endregion

	#region Metode
	public void RefreshTeam()
	{
		ConfigTeamMobile.Instance.Refresh();
		int xpPoints = ConfigTeamMobile.Instance.XpPoints;
		medicineCount = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 0);

		// The loop variable is the 0-based array index; rankInt is the 1-based rank passed on to
		// SetCrewmanShip.
		for (int rank = 0; rank < 5; rank++)
		{
			int rankInt = rank + 1;
			int paruCount = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.ParuIndexes[rank], 0);
			SetCrewmanShip(teamParu[rank], rankInt, paruCount, xpPoints);

			int aboardCount = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.AboardIndexes[rank], 0);
			SetCrewmanShip(teamAboard[rank], rankInt, aboardCount, xpPoints);

			int canonCount = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.CanonIndexes[rank], 0);
			SetCrewmanShip(teamCanon[rank], rankInt, canonCount, xpPoints);

			int woundedCount = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.WoundedIndexes[rank], 0);
			SetCrewmanShip(teamWounded[rank], rankInt, woundedCount, xpPoints);
		}

		// The shortcut to the medbay is shown only when the medbay panel is partly below the
		// screen and someone is wounded.
		medbayButton.gameObject.SetActive(!IsMedbayVisibleByScreen && ConfigTeamMobile.Instance.WoundedCount > 0);
		woundedText.text = ConfigTeamMobile.Instance.WoundedCount.ToString();
		string sec = ' ' + H_Localization.GetTextLang("sec", string.Empty);


		// Efficiency appears as a whole percent, for example 0.834 becomes 83, and as 0 when
		// nothing is required for this deck.
		decksStats[0].SetEfficiency(ConfigPanel.__ReqEffect_pars > 0 ? Mathf.RoundToInt(ConfigPanel.Efective_Parus * 100) : 0);
		decksStats[0].SetExtraStat(0, ConfigPanel.__Speed.ToString());
		decksStats[0].SetExtraStat(1, ConfigPanel.__ParusOpening.ToString());
		decksStats[0].SetExtraStatVisible(2, false);
		decksStats[0].SetOfficers(AWE_global.SlotType.Officer_Parus);

		decksStats[1].SetEfficiencyVisible(false);
		// The base boarding capacity is half the length of _CrewAsCrew. Ranks A1, A2, A4 and A5
		// are summed, while A3 has its own stat. Example: a length of 20 gives a max of 10; an
		// actual count of 13 shows "13/10" with 3 hired, and an actual count of 8 clamps hired to
		// 0.
		int teamBoardingMainMax = T_Core.MyShip.BoardingMAIN._CrewAsCrew.Length / 2;
		int teamBoardingActual = 0;
		var teamBoardingRankIndexes = new int[]{
			TowarListLoad.TEAM_rank_A1._SysIndex,
			TowarListLoad.TEAM_rank_A2._SysIndex,
			TowarListLoad.TEAM_rank_A4._SysIndex,
			TowarListLoad.TEAM_rank_A5._SysIndex
		};
		for(int i = 0; i < teamBoardingRankIndexes.Length; ++i)
		{
			int teamBoardingRankCount = ConfigPanel.GetTowarCountUNIVERSAL(teamBoardingRankIndexes[i], 0);
			teamBoardingActual += teamBoardingRankCount;	
		}
		int teamBoardingRank3Count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0);
		int teamBoardingHiredCount = Mathf.Max(0, teamBoardingActual - teamBoardingMainMax);
		decksStats[1].SetExtraStat(0, teamBoardingActual + "/" + teamBoardingMainMax);
		decksStats[1].SetExtraStat(1, teamBoardingRank3Count.ToString());
		decksStats[1].SetExtraStat(2, teamBoardingHiredCount.ToString());
		decksStats[1].SetOfficers(AWE_global.SlotType.Officer_Abordage);

		decksStats[2].SetEfficiency(ConfigPanel.__ReqEffect_case > 0 ? Mathf.RoundToInt(ConfigPanel.Efective_Case * 100) : 0);
		// The stored precision time is scaled by 0.1 and shown with one decimal, so 25 appears as
		// "2.5 sec".
		decksStats[2].SetExtraStat(0, (ConfigPanel.__ShootZone_PrecisTime * 0.1f).ToString("0.0") + sec);
		decksStats[2].SetExtraStat(1, ConfigPanel.__ReloadSpeed.ToString() + sec);
		decksStats[2].SetExtraStatVisible(2, false);	
		decksStats[2].SetOfficers(AWE_global.SlotType.Officer_Canon);

		medicineCountText.text = medicineCount.ToString();
		// Heal all is offered only when there is at least one wounded crewman and enough medicine
		// to heal all of them, because each heal uses one unit.
		healAllButton.gameObject.SetActive(medicineCount >= ConfigTeamMobile.Instance.WoundedCount && ConfigTeamMobile.Instance.WoundedCount > 0);
		healAllCountText.text = ConfigTeamMobile.Instance.WoundedCount.ToString();
	}

	/// <summary>
	/// Hides the slot when its count is 0. Deck slots can be upgraded below rank 5 with enough XP,
	/// and wounded slots can be healed while any medicine is left.
	/// </summary>
	private void SetCrewmanShip(CrewmanShipMobile crewman, int rank, int count, int xpPoints)
	{
		if (count > 0)
		{
			crewman.Count = count;
			switch (crewman.State)
			{
				case CrewmanShipMobile.States.Paru:
				case CrewmanShipMobile.States.Aboard:
				case CrewmanShipMobile.States.Canon:
					crewman.ShowRank = true;
					crewman.CanUpgrade = rank != 5 && xpPoints >= crewman.XpPointsForUpgrade;
					break;
				case CrewmanShipMobile.States.Wounded:
					crewman.CanHeal = medicineCount > 0;
					break;
			}
			crewman.gameObject.SetActive(true);
		}
		else
		{
			crewman.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Both panels listen to the same static event, so this handler only acts on the Wounded, Paru,
	/// Aboard and Canon states.
	/// </summary>
	private void CrewmanOnActionButtonClicked(CrewmanShipMobile crewman)
	{
		switch (crewman.State)
		{
			case CrewmanShipMobile.States.Wounded:
				HealCrewman(crewman);
				H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]), 3.7f, false, "-1", false, true, false, -1, false);
				RefreshTeam();
				H_Sound_Music.PlayClipAt(ConfigPanel.Singleton.BuySound, Vector3.zero, 0.6f, 3.0f, 25.0f);
				// This runs after RefreshTeam, which calls ConfigTeamMobile.Instance.Refresh
				// before WoundedCount is read again.
				CheckAutoBackFromMedbay();
				break;
			case CrewmanShipMobile.States.Paru:
			case CrewmanShipMobile.States.Aboard:
			case CrewmanShipMobile.States.Canon:
				if (crewman.CanUpgrade)
				{
					CrewmanShipMobile crewman2 = null;
					// Rank is 1-based and the arrays are 0-based, so indexing with Rank gives the
					// slot one rank higher: the target of the upgrade animation.
					switch (crewman.State)
					{
						case CrewmanShipMobile.States.Paru:
							crewman2 = teamParu[crewman.Rank];
							break;
						case CrewmanShipMobile.States.Aboard:
							crewman2 = teamAboard[crewman.Rank];
							break;
						case CrewmanShipMobile.States.Canon:
							crewman2 = teamCanon[crewman.Rank];
							break;
					}
					upgradeWindow.Show(crewman, crewman2, wasUpgrade => {
						if (wasUpgrade)
						{
							// A faded copy of the body slides to the higher-rank slot and is
							// destroyed when the tween ends. The team is redrawn only then, so the
							// target slot still shows its earlier state while the copy moves.
							Image bodyCopy = Instantiate(crewman.BodyImage); // Effect copy
							bodyCopy.transform.SetParent(transform);
							bodyCopy.transform.position = crewman.BodyImage.transform.position;
							bodyCopy.SetAlpha(0.8f);
							LeanTween.moveX(bodyCopy.gameObject, crewman2.transform.position.x, 0.5f)
								.setOnComplete(()=> { Destroy(bodyCopy.gameObject); RefreshTeam(); });
							
						}
					});
				}
				break;
		}
	}

	/// <summary>
	/// The pushed back action scrolls the panel up again. It is popped and invoked either by the
	/// back key or by CheckAutoBackFromMedbay.
	/// </summary>
	public void MedbayButtonClick()
	{
		Scroll(true);
		ConfigPanel.Singleton.PushBackActionMobile(() => { Scroll(false); });
	}

	public void TavernButtonClick()
	{
		// Removes this panel's back action; the tavern's OnEnable pushes one that reopens this
		// panel.
		ConfigPanel.Singleton.PopBackActionMobile();		
		gameObject.SetActive(false);
		teamManageTavernMobile.gameObject.SetActive(true);
		if (TUT.TUT_team_enabled)
		{
			TUT.step++;
		}
	}

	private void Scroll(bool isScrollDown)
	{
		isScrolledDown = isScrollDown;
		if (isScrollDown)
		{
			topShadowImage.gameObject.SetActive(true);
			bottomShadowImage.gameObject.SetActive(true);
		}
		const float duration = 0.5f;
		float fromY = scrollingPanel.anchoredPosition.y;
		// A 390-unit offset brings the medbay into view. Both shadows fade over the same 0.5 s as
		// the scroll and are switched off only after fading out.
		float toY = isScrollDown ? 390f : 0.0f;
		float fromAlpha = isScrollDown ? 0.0f : 1.0f;
		float toAlpha = isScrollDown ? 1.0f : 0.0f;
		topShadowImage.color = new Color(topShadowImage.color.r, topShadowImage.color.g, topShadowImage.color.b, fromAlpha);
		bottomShadowImage.color = new Color(bottomShadowImage.color.r, bottomShadowImage.color.g, bottomShadowImage.color.b, fromAlpha);
		LeanTween.value(topShadowImage.gameObject, (float a) => { topShadowImage.SetAlpha(a); bottomShadowImage.SetAlpha(a); }, fromAlpha, toAlpha, duration).setOnComplete(() => {
			if (!isScrollDown)
			{
				topShadowImage.gameObject.SetActive(false);
				bottomShadowImage.gameObject.SetActive(false);
			}
		});
		LeanTween.value(scrollingPanel.gameObject, (float y) => {
			scrollingPanel.anchoredPosition = new Vector2(scrollingPanel.anchoredPosition.x, y);
		}, fromY, toY, duration);
	}

	/// <summary>
	/// Moves one healed crewman of this rank from the wounded slot to one deck slot, and uses one
	/// medicine.
	/// </summary>
	private void HealCrewman(CrewmanShipMobile crewman)
	{
		int woundedIndex = ConfigTeamMobile.Instance.WoundedIndexes[crewman.Rank - 1];
		int newBoardPlaceIndex = -1;
		bool isAboardMoved = false;
		bool isCanonMoved = true;
		bool isParusMoved = false;

		// Starts at 1000 and keeps the lower of sail and cannon efficiency, ignoring values below
		// 0.01. A boarding crew of 1 to 4 overrides this with 70.
		float effectivePars = 1000.0f;
		int teamBoardingActual = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);

		if (ConfigPanel.Efective_Parus < effectivePars)
			if (ConfigPanel.Efective_Parus >= 0.01f)
				effectivePars = ConfigPanel.Efective_Parus;

		if (ConfigPanel.Efective_Case < effectivePars)
			if (ConfigPanel.Efective_Case >= 0.01f)
				effectivePars = ConfigPanel.Efective_Case;
		
		if (teamBoardingActual < 5 && teamBoardingActual >= 1)
			effectivePars = 70.0f;

		// Example: sails 0.8, cannons 0.5 and 10 boarders pick cannons. With 3 boarders the value
		// becomes 70, so the crewman goes to boarding unless sail or cannon efficiency is exactly
		// 70. If nothing matches, the cannon default set above stays in place.
		if (ConfigPanel.Efective_Parus.Equals(effectivePars))
		{
			isParusMoved = true;
			isCanonMoved = false;
			isAboardMoved = false;	
		}
		else if (ConfigPanel.Efective_Case.Equals(effectivePars))
		{
			isParusMoved = false;
			isCanonMoved = true;
			isAboardMoved = false;
		}
		else if (effectivePars.Equals(70.0f))
		{
			isParusMoved = false;
			isCanonMoved = false;
			isAboardMoved = true;
		}

		if (isAboardMoved)
			newBoardPlaceIndex = ConfigTeamMobile.Instance.AboardIndexes[crewman.Rank - 1];
		else if (isParusMoved)
			newBoardPlaceIndex = ConfigTeamMobile.Instance.ParuIndexes[crewman.Rank - 1];
		else if (isCanonMoved)
			newBoardPlaceIndex = ConfigTeamMobile.Instance.CanonIndexes[crewman.Rank - 1];

		// Adds one to the chosen deck slot, then removes one wounded crewman and one medicine from
		// the ship store (save index 0).
		ConfigPanel.AddTovarUNIVERSAL(newBoardPlaceIndex, 1, 0, false, false);
		ConfigPanel.DecTowarUNIVERSAL(woundedIndex, 1, 0);
		ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 1, 0);
	}

	public void HealAllButtonClick()
	{
		for (int rank = 0; rank < 5; rank++)
		{
			var crewman = teamWounded[rank];
			// Each rank's count is read once before its loop, so every wounded crewman of that
			// rank is healed.
			int woundedCount = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.WoundedIndexes[rank], 0);
			for (int i = 0; i < woundedCount; i++)
			{
				HealCrewman(crewman);
			}
		}
		// The notification shows the wounded count as read before RefreshTeam runs.
		H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]), 3.7f, false, "-" + ConfigTeamMobile.Instance.WoundedCount, false, true, false, -1, false);
		RefreshTeam();
		H_Sound_Music.PlayClipAt(ConfigPanel.Singleton.BuySound, Vector3.zero, 0.6f, 3.0f, 25.0f);
		CheckAutoBackFromMedbay();
	}

	/// <summary>
	/// Takes one crewman off the ship. A crewman above rank 1 is re-added at the same goods index
	/// under the town's save index, where the tavern panel counts it; a rank 1 crewman is only
	/// removed. A -1 index means the dropped object is not a tracked crewman, and nothing happens.
	/// </summary>
	public void OnTavernDropped(Drag droppedObj)
	{
		CrewmanShipMobile crewman = droppedObj.ExtraData.GetComponent<CrewmanShipMobile>();
		int saveIndex = Events.InTown_SAVEINDEX;
		int fromIndex = ConfigTeamMobile.Instance.GetCrewmanTovarIndex(crewman);
		int toIndex = fromIndex;
		if (fromIndex != -1)
		{
			ConfigPanel.DecTowarUNIVERSAL(fromIndex, 1, 0);
			if (crewman.Rank > 1)
				ConfigPanel.AddTovarUNIVERSAL(toIndex, 1, saveIndex, false, true);
			RefreshTeam();
		}
	}

	private void CheckAutoBackFromMedbay()
	{
		if (isScrolledDown && ConfigTeamMobile.Instance.WoundedCount == 0)
		{
			// Pops and runs the Scroll(false) action pushed by MedbayButtonClick once the last
			// wounded crewman is healed.
			ConfigPanel.Singleton.PopBackActionMobile().Invoke();
		}
	}

	/// <summary>
	/// Empty slots are normally hidden. Showing them with hidden controls during a drag lets them
	/// act as drop targets.
	/// </summary>
	public void CrewmanDragOnDragStart(Drag drag)
	{
		tempActiveHighlightTeam = new List<CrewmanShipMobile>();
		for (int i = 0; i < drag.HighlightTargets.Length; i++)
		{
			CrewmanShipMobile crewman = drag.HighlightTargets[i].transform.parent.GetComponent<CrewmanShipMobile>();
			if (crewman && !crewman.gameObject.activeSelf)
			{
				crewman.gameObject.SetActive(true);
				crewman.HideControls();
				tempActiveHighlightTeam.Add(crewman);
			}
		}
	}

	public void CrewmanDragOnDragEnd()
	{
		foreach (var crewman in tempActiveHighlightTeam)
		{
			crewman.gameObject.SetActive(false);
		}
		tempActiveHighlightTeam.Clear();
	}
	#endregion

	/// <summary>
	/// Opens the info window for the crewman whose body was tapped.
	/// </summary>
	public void CrewmanOnBodyButtonClicked(CrewmanShipMobile crewman)
	{
		cremanInfoWindow.Show(crewman);
	}
}
