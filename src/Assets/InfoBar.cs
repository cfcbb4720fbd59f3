/*
 * Each physics step, this flashes the auto-fight alert while its phase is running. It also clamps
 * the player's ship HP into the range 0..max and shows it on three sliders and three texts. Awake
 * publishes the instance as Singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBar : MonoBehaviour {
	public Image AlertAutoFight;
	public float AlertAF=0f;
	public static InfoBar Singleton;

	public GameObject MyInfoBar;
	public Slider	HP_case;
	public Slider	HP_paru;
	public Slider	HP_team;

	public Text	out_HP_paru;
	public Text	out_HP_abor;
	public Text	out_HP_case;

	void Awake(){
		Singleton=this;
	}

	void FixedUpdate(){
		// A nonzero AlertAF starts the flash, and it then rises 20 per second. Starting from 1, it
		// passes 35 after about 1.7 seconds, which resets it to 0 and hides the image.
		if(AlertAF !=0){
			AlertAF+=20*Time.deltaTime;
			if(!AlertAutoFight.gameObject.activeSelf){
				AlertAutoFight.gameObject.SetActive(true);
			}
			Events.FightBAR_shadowAlpha=0;
			AlertAutoFight.color=new Color(1,0.27f,0,H_math.RADcos(AlertAF)*0.5f+0.5f);
			if(AlertAF>35){
				AlertAF=0;
				AlertAutoFight.gameObject.SetActive(false);
			}
		}
		if(T_Core.MyShip!=null){
			Ship ship=T_Core.MyShip;
			
			int case_hp=ship.case_HP.Get();
			int team_hp=ship.team_HP.Get();
			int parus_hp=ship.parus_HP.Get();
			
			int max_case=ship.Max_HP_case.Get();
			int max_team=ship.Max_HP_team.Get();
			int max_paru=ship.Max_HP_parus.Get();

			// Hull and sail overflow is also written to the H_Core arrays at CaseIndex. Team HP is
			// clamped only on the ship.
			if(case_hp>max_case){ship.case_HP.Set(max_case);case_hp=max_case;H_Core.ARR_case_HP[ship.CaseIndex].Set(max_case);}
			if(parus_hp>max_paru){ship.parus_HP.Set(max_paru);parus_hp=max_paru;H_Core.ARR_parus_HP[ship.CaseIndex].Set(max_paru);}
			if(team_hp>max_team){ship.team_HP.Set(max_team);team_hp=max_team;}
			
			if(case_hp<0){ship.case_HP.Set(0);case_hp=0;}
			if(parus_hp<0){ship.parus_HP.Set(0);parus_hp=0;}
			if(team_hp<0){ship.team_HP.Set(0);team_hp=0;}
			
			// The +0.01 keeps a zero max from dividing by zero; for example, 50/100.01 gives about
			// 0.49995.
			HP_case.value=case_hp/(max_case+0.01f);
			HP_paru.value=parus_hp/(max_paru+0.01f);
			HP_team.value=team_hp/(max_team+0.01f);
			
			out_HP_paru.text=parus_hp+"      "+max_paru;
			out_HP_abor.text=team_hp+"      "+max_team;
			out_HP_case.text=case_hp+"      "+max_case;
		}
	}
	
}
