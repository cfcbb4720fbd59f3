/*
 * Deck area that moves a crewman dropped on it into its own state: one item of the crewman's rank
 * in the old state becomes one item of that rank in teamState, then the ship team is refreshed.
 */
using UnityEngine;

[RequireComponent(typeof(AcceptDrop))]
public class DeckPanelMobile : BaseMonoBehaviour
{
	[SerializeField]
	private TeamManageShipMobile teamManageShipMobile;

	[SerializeField]
	private CrewmanShipMobile.States teamState;

	public void OnDropped(Drag obj)
	{
		CrewmanShipMobile component = obj.ExtraData.GetComponent<CrewmanShipMobile>();
		if (component.State != this.teamState)
		{
			int crewmanTovarIndex = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.GetCrewmanTovarIndex(component);
			if (crewmanTovarIndex != -1)
			{
				int crewmanTovarIndex2 = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.GetCrewmanTovarIndex(component.Rank, this.teamState);
				// The tutorial advances even when the target state has no rank item and nothing
				// moves.
				if (TUT.TUT_team_enabled)
				{
					TUT.step += 1f;
				}
				if (crewmanTovarIndex2 != -1)
				{
					ConfigPanel.DecTowarUNIVERSAL(crewmanTovarIndex, 1, 0);
					ConfigPanel.AddTovarUNIVERSAL(crewmanTovarIndex2, 1, 0, false, true);
					this.teamManageShipMobile.RefreshTeam();
				}
			}
		}
	}
}
