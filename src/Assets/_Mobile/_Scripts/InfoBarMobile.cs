/*
 * On each physics step, plays the auto-fight alert flash and updates three HP sliders for the
 * player's ship. Each HP value is clamped between zero and its maximum, and clamped values are
 * written back to the ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBarMobile : SingletonMonoBehaviour<InfoBarMobile>
{
	[SerializeField]
	private Image AlertAutoFight;
	[SerializeField]
	private Slider HP_case;
	[SerializeField]
	private Slider HP_paru;
	[SerializeField]
	private Slider HP_team;
	[SerializeField]
	private Text out_HP_paru;
	[SerializeField]
	private Text out_HP_abor;
	[SerializeField]
	private Text out_HP_case;
	[SerializeField]
	private Text out_crew_morale;

    public float AlertAF { get; set; }

	private void FixedUpdate()
	{
		// Any nonzero AlertAF starts the flash. It grows by 20 per second, its cosine sets the
		// alpha between 0 and 1, and past 35 it resets to 0 and hides the image. Example: starting
		// from 1, the flash lasts about 1.7 seconds.
		if (AlertAF != 0f)
		{
			AlertAF += 20f * Time.deltaTime;
			if (!AlertAutoFight.gameObject.activeSelf)
			{
				AlertAutoFight.gameObject.SetActive(true);
			}
            Events.FightBAR_shadowAlpha = 0f;
            AlertAutoFight.color = new Color(1f, .27f, 0f, H_math.RADcos(AlertAF) * .5f + .5f);
			if (AlertAF > 35f)
			{
				AlertAF = 0f;
				AlertAutoFight.gameObject.SetActive(false);
			}
		}
        if (T_Core.MyShip == null)
			return;
		var ship = T_Core.MyShip;
		var caseHp = ship.case_HP.Get();
		var teamHp = ship.team_HP.Get();
		var paruHp = ship.parus_HP.Get();
		var caseMaxHp = ship.Max_HP_case.Get();
		var teamMaxHp = ship.Max_HP_team.Get();
		var paruMaxHp = ship.Max_HP_parus.Get();
		if (caseHp > caseMaxHp)
		{
			ship.case_HP.Set(caseMaxHp);
			caseHp = caseMaxHp;
			// Case and sail HP above maximum are also written to the per-case arrays at the ship's
			// CaseIndex. Crew HP has no such array here.
			H_Core.ARR_case_HP[ship.CaseIndex].Set(caseMaxHp);
		}
		if (paruHp > paruMaxHp)
		{
			ship.parus_HP.Set(paruMaxHp);
			paruHp = paruMaxHp;
			H_Core.ARR_parus_HP[ship.CaseIndex].Set(paruMaxHp);
		}
		if (teamHp > teamMaxHp)
		{
			ship.team_HP.Set(teamMaxHp);
			teamHp = teamMaxHp;
		}
		if (caseHp < 0)
		{
			ship.case_HP.Set(0);
			caseHp = 0;
		}
		if (paruHp < 0)
		{
			ship.parus_HP.Set(0);
			paruHp = 0;
		}
		if (teamHp < 0)
		{
			ship.team_HP.Set(0);
			teamHp = 0;
		}
		// The added 0.01 avoids dividing by zero when a maximum is 0, and keeps a full bar just
		// under 1 (100 / 100.01).
		HP_case.value = (float)caseHp / ((float)caseMaxHp + 0.01f);
		HP_paru.value = (float)paruHp / ((float)paruMaxHp + 0.01f);
		HP_team.value = (float)teamHp / ((float)teamMaxHp + 0.01f);
	}
}
