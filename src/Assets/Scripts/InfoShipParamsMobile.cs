/*
 * Builds and fills a list of ship-parameter rows. Init must run first; it creates one row per
 * ShipParameters value under the panel. FillShipParameters then writes localized titles and values
 * from a ship Tovar. The SetParameterDelta and SetParameterChange methods mark each row's
 * difference from another value in green, red or normal colour. Every setter finds its row by enum
 * value and does nothing when no row matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoShipParamsMobile : RectTransformMonoBehaviour
{
    [SerializeField]
    private RectTransform parametersPanel;

    [SerializeField]
    private InfoShipParameter parameterPrefab;

    [SerializeField]
    private RectTransform expandView;

    [SerializeField]
    private Button hideButton;

    /// <summary>
    /// Init fills this with one row per enum value, and every lookup uses List.Find, which returns
    /// the first match.
    /// </summary>
    private List<InfoShipParameter> parameters = new List<InfoShipParameter>();
    /// <summary>
    /// Shows at most two decimals and drops trailing zeros, so 3 shows as "3" and 1.256 as "1.26".
    /// </summary>
    private const string Format = "0.##";

    /// <summary>
    /// Clears the value highlighting set by SetParameterChange, so it does not carry over the next
    /// time the panel is shown.
    /// </summary>
    private void OnDisable()
    {
        foreach (var parameter in this.parameters)
        {
            parameter.ValueText.color = ConfigPanel.Singleton.Normal_text;
        }
    }

    /// <summary>
    /// Titles and values stay blank until filled. SetParent with false keeps the prefab's local
    /// layout instead of its world position.
    /// </summary>
    public void Init()
    {
        foreach (var parameter in Enum.GetValues(typeof (ShipParameters)))
        {
            var newParameter = Instantiate(this.parameterPrefab);
            newParameter.TitleText.text = newParameter.DeltaText.text = newParameter.ValueText.text = string.Empty;
            newParameter.TitleText.color = newParameter.DeltaText.color = newParameter.ValueText.color =
                ConfigPanel.Singleton.Normal_text;
            newParameter.transform.SetParent(this.parametersPanel, false);
            newParameter.ShipParameter = (ShipParameters) parameter;
            this.parameters.Add(newParameter);
        }
    }

    /// <summary>
    /// Anything that is not a ship is logged and leaves the rows unchanged. Each call passes a
    /// localized title and the raw stat, plus an optional suffix and scale.
    /// </summary>
    public void FillShipParameters(Tovar shipTovar)
    {
        if (shipTovar._Type != AWE_global.SlotType.SHIP)
        {
            Debug.Log("Expected ship!");
            return;
        }

        // The leading space separates the unit from the number.
        string sec = " " + H_Localization.GetTextLang("sec");

        SetParameterValue(ShipParameters.Speed, H_Localization.GetTextLang("_Speed"), shipTovar._Speed);
        SetParameterValue(ShipParameters.Maneur, H_Localization.GetTextLang("_Maneur"), shipTovar._Maneur);
        SetParameterValue(
            ShipParameters.ParusOpening, 
            H_Localization.GetTextLang("_ParusOpening"), 
            shipTovar._ParusOpening);
        SetParameterValue(
            ShipParameters.TrumExtension, 
            H_Localization.GetTextLang("_TrumExtension"), 
            shipTovar._TrumExtension);
        SetParameterValue(
            ShipParameters.ReloadSpeed, 
            H_Localization.GetTextLang("_ReloadSpeed"), 
            shipTovar._ReloadSpeed,
            sec);
        SetParameterValue(ShipParameters.Distance, H_Localization.GetTextLang("_distance"), shipTovar._distance);
        SetParameterValue(
            ShipParameters.CanonsShootCount, 
            H_Localization.GetTextLang("_CanonsShootCount"), 
            shipTovar._CanonsShootCount);
        // A coefficient of 0.1 shows the stored integer divided by ten, so a stored 45 displays as
        // "4.5".
        SetParameterValue(
            ShipParameters.ShootZoneWide, 
            H_Localization.GetTextLang("_ShootZone_Wide"), 
            shipTovar._ShootZone_Wide, 
            extraCoef: 0.1f);
        SetParameterValue(
            ShipParameters.Precision, 
            H_Localization.GetTextLang("_Shoot_Precis"), 
            shipTovar._Precision,
            "%");
        SetParameterValue(
            ShipParameters.ShootZonePrecisTime, 
            H_Localization.GetTextLang("_ShootZone_PrecisTime"), 
            shipTovar._ShootZone_PrecisTime,
            sec,
            0.1f);
        SetParameterValue(
            ShipParameters.AbordReload, 
            H_Localization.GetTextLang("_AbordReload"), 
            shipTovar._AbordReload,
            sec);
        // Damage is a range, so the string overload shows min and max joined by a hyphen, for
        // example "10-20", with no scaling.
        SetParameterValue(
            ShipParameters.AbordDamage, 
            H_Localization.GetTextLang("_AbordDamage"), 
            shipTovar._AbordDamage_min + "-" + shipTovar._AbordDamage_max);

        SetParameterValue(
            ShipParameters.DefPars, 
            H_Localization.GetTextLang("_Def_pars"), 
            shipTovar._Def_pars);
        SetParameterValue(
            ShipParameters.DefTeam, 
            H_Localization.GetTextLang("_Def_team"), 
            shipTovar._Def_team);
        SetParameterValue(
            ShipParameters.DefCase, 
            H_Localization.GetTextLang("_Def_case"), 
            shipTovar._Def_case);

        SetParameterValue(
            ShipParameters.ParuHP, 
            H_Localization.GetTextLang("_ParuHP"), 
            shipTovar._ParuHP);
        SetParameterValue(
            ShipParameters.TeamHP, 
            H_Localization.GetTextLang("_TeamHP"), 
            shipTovar._TeamHP);
        SetParameterValue(
            ShipParameters.CaseHP, 
            H_Localization.GetTextLang("_CaseHP"), 
            shipTovar._CaseHP);

        SetParameterValue(
            ShipParameters.RepairPars, 
            H_Localization.GetTextLang("_RepairPars"), 
            shipTovar._RepairPars);
        SetParameterValue(
            ShipParameters.RepairCase, 
            H_Localization.GetTextLang("_RepairCase"), 
            shipTovar._RepairCase);

        SetParameterValue(
            ShipParameters.TeamMAX, 
            H_Localization.GetTextLang("_TeamMAX"),
            shipTovar._TeamMAX);

        SetParameterValue(
            ShipParameters.ArtefMagicMax, 
            H_Localization.GetTextLang("_ArtefMagicMax"), 
            shipTovar._ArtefMagicMax);
    }

    /// <summary>
    /// Scales the value by extraCoef, formats it and appends extraText. The suffix is skipped when
    /// the delta text already ends with it, because the unit is then shown there. A "%" suffix is
    /// always added. Example: value 3, suffix " sec" and delta "+1 sec" give the value "3".
    /// </summary>
    public void SetParameterValue(ShipParameters parameter, string title, int value,
        string extraText = "", float extraCoef = 1f)
    {
        // Find returns null when no row matches, for example before Init, and Unity's object bool
        // check then skips the update.
        var shipParam = this.parameters.Find(s => s.ShipParameter == parameter);
        if (shipParam)
        {
            shipParam.TitleText.text = title;
            string valueText = (value*extraCoef).ToString(Format);
            if (!string.IsNullOrEmpty(extraText) && (!shipParam.DeltaText.text.EndsWith(extraText) || extraText == "%"))
            {
                valueText += extraText;
            }
            shipParam.ValueText.text = valueText;
        }
    }

    /// <summary>
    /// Writes the title and a preformatted string exactly as given, with no coefficient or suffix.
    /// </summary>
    public void SetParameterValue(ShipParameters parameter, string title, string value)
    {
        var shipParam = this.parameters.Find(s => s.ShipParameter == parameter);
        if (shipParam)
        {
            shipParam.TitleText.text = title;
            shipParam.ValueText.text = value;
        }
    }

    /// <summary>
    /// Shows a signed, scaled difference and colours it by whether the change is good. A zero delta
    /// clears the delta text and puts the unit back on the value.
    /// </summary>
    public void SetParameterDelta(ShipParameters parameter, int delta,
        bool positiveDeltaBetter = true, string extraText = "", float deltaCoef = 1f)
    {
        var shipParam = this.parameters.Find(s => s.ShipParameter == parameter);
        if (shipParam)
        {
            if (delta == 0)
            {
                shipParam.DeltaText.text = string.Empty;
                if (!string.IsNullOrEmpty(extraText) && !shipParam.ValueText.text.EndsWith(extraText))
                {
                    shipParam.ValueText.text += extraText;
                }
                return;
            }
        
            string deltaAbsText = (delta*deltaCoef).ToString(Format);
            if (!string.IsNullOrEmpty(extraText))
            {
                // Moves the unit from the value to the delta so it appears only once: value "3
                // sec" with delta 2 becomes "3" and "+2 sec". A "%" stays on both texts.
                if (shipParam.ValueText.text.EndsWith(extraText) && extraText != "%")
                {
                    shipParam.ValueText.text =
                        shipParam.ValueText.text.Remove(shipParam.ValueText.text.LastIndexOf(extraText));
                }
                deltaAbsText += extraText;
            }
        
            // Negative numbers get their minus sign from formatting, so only positive ones get
            // "+". Passing false for positiveDeltaBetter swaps the colours.
            if (positiveDeltaBetter)
            {
                if (delta > 0)
                {
                    shipParam.DeltaText.text = "+" + deltaAbsText;
                    shipParam.DeltaText.color = ConfigPanel.Singleton.Greeny_text;
                }
                else
                {
                    shipParam.DeltaText.text = deltaAbsText;
                    shipParam.DeltaText.color = ConfigPanel.Singleton.Reddy_text;
                }
            }
            else
            {
                if (delta > 0)
                {
                    shipParam.DeltaText.text = "+" + deltaAbsText;
                    shipParam.DeltaText.color = ConfigPanel.Singleton.Reddy_text;
                }
                else
                {
                    shipParam.DeltaText.text = deltaAbsText;
                    shipParam.DeltaText.color = ConfigPanel.Singleton.Greeny_text;
                }

            }
        }
    }

    /// <summary>
    /// Overload for delta text that is already formatted. A null isPositive gives the normal
    /// colour, true gives green and false gives red.
    /// </summary>
    public void SetParameterDelta(ShipParameters parameter, string delta, bool? isPositive)
    {
        var shipParam = this.parameters.Find(s => s.ShipParameter == parameter);
        if (shipParam)
        {
            shipParam.DeltaText.text = delta;
            shipParam.DeltaText.color = isPositive.HasValue
                ? isPositive.Value ? ConfigPanel.Singleton.Greeny_text : ConfigPanel.Singleton.Reddy_text
                : ConfigPanel.Singleton.Normal_text;
        }
    }

    /// <summary>
    /// Colours the value text, not the delta. An old value of -1000, or no change, gives the normal
    /// colour. Example: old 5 and new 7 give green when newValueBetter is true and red when it is
    /// false.
    /// </summary>
    public void SetParameterChange(ShipParameters parameter, float oldValue, float newValue, bool newValueBetter = true)
    {
        var shipParam = this.parameters.Find(s => s.ShipParameter == parameter);
        if (shipParam)
        {
            if (oldValue == -1000 || oldValue == newValue)
            {
                shipParam.ValueText.color = ConfigPanel.Singleton.Normal_text;
            }
            else if (newValueBetter)
            {
                if (oldValue < newValue)
                {
                    shipParam.ValueText.color = ConfigPanel.Singleton.Greeny_text;
                }
                else
                {
                    shipParam.ValueText.color = ConfigPanel.Singleton.Reddy_text;
                }
            }
            else
            {
                if (oldValue > newValue)
                {
                    shipParam.ValueText.color = ConfigPanel.Singleton.Greeny_text;
                }
                else
                {
                    shipParam.ValueText.color = ConfigPanel.Singleton.Reddy_text;
                }
            }
        }
    }

    /// <summary>
    /// Expanding shows the expanded view and hides the hide button; collapsing does the reverse.
    /// </summary>
    public void ChangeState(bool expand)
    {
        this.expandView.gameObject.SetActive(expand);
        this.hideButton.gameObject.SetActive(!expand);
    }
}
