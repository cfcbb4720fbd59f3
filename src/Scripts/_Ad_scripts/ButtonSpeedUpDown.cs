/*
 * Labels a speed button from H_Core.UserSlowMo and the current language, and forwards presses to
 * the H_Core singleton. At most 1 shows the speed-up text and above 1 the slow-down text. The
 * handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSpeedUpDown : MonoBehaviour {

	[SerializeField] Text textButton;
	[SerializeField] GameObject title;
	[SerializeField] GameObject percentText;


	// Use this for initialization
	void Start () {
		title.SetActive (false);
		percentText.SetActive (false);
		UpdateText ();
	}

	void OnEnable(){
		H_Localization.LanguageChanged += UpdateText;
		H_Core.UserSlowMoChanged += UpdateText;
	}

	void OnDisable(){
		H_Localization.LanguageChanged -= UpdateText;
		H_Core.UserSlowMoChanged -= UpdateText;
	}

	void UpdateText () {
		textButton.text = (H_Core.UserSlowMo <= 1) ? 
			H_Localization.GetTextLang("speed_up_mobile",string.Empty) : 
				H_Localization.GetTextLang("slow_down_mobile",string.Empty);
	}

	/// <summary>
	/// Above 1, a press resets the scale to 1 instead of applying TargetTimeScale.
	/// </summary>
	public void SetSlowMo_nonstatc(float TargetTimeScale){
		if (H_Core.UserSlowMo <= 1){
			H_Core.Singletoon.SetSlowMo_nonstatc(TargetTimeScale);
		}else{
			H_Core.Singletoon.SetSlowMo_nonstatc(1f);
		}
	}

}
