/*
 * Runs the skill window. Twelve static skill levels, paired into six groups, are bought one level
 * at a time for a fixed 50 of the XP currency and can be reset for a partial refund. SelectSkill
 * moves the selector, fills the description and four level texts from localization, and decides
 * whether the learn button shows. Learn charges the price, raises the selected level, redraws
 * through RefreshSkillWindow and recalculates ship parameters. RefreshSkillWindow recounts the
 * levels to light the learned markers, enable reset and lock the partner of any skill already
 * learned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Skills : SingletonMonoBehaviour<Skills>
{
    public RectTransform BookPanel;
    public RectTransform XpPointsPanel;

    public Text BooksHave;
    public Text Desription;
    public RectTransform Selector;
    public RectTransform[] ButtonsPos;
    
    public GameObject[] ButtonsLOCK;
    public GameObject LearnBtn;
    public GameObject ResetBtn;

    public Text XpPointsCount;
    public Text[] SkillLevelTexts;
    public Text[] SkillLevelPrices;
    public Image[] SkillLevelImages;


    public GameObject[] LearnedRepair;
    public GameObject[] LearnedHeal;
    public GameObject[] LearnedShoot;
    public GameObject[] LearnedArtef;
    public GameObject[] LearnedSail;
    public GameObject[] LearnedAbord;

    /// <summary>
    /// Index of the chosen skill, or -1 for none. Indices 0 and 1 belong to the first pair, 2 and 3
    /// to the second, and so on up to 11.
    /// </summary>
    static int skillSelected = -1;

    public static int SkillPrice
    {
        get { return 50; }
    }

    public static Tovar SkillCurrency
    {
        get { return TowarListLoad.XP_pointTowar; }
    }

    public static Sprite SkillCurrencyIcon
    {
        get { return H_Notify.singletone.XP_Icon; }
    }

    /// <summary>
    /// Levels of the six pairs in the order of Learn's switch: RepairVal is index 0, RepairLim 1,
    /// and so on through AbordDmg at 11.
    /// </summary>
    public static int_z RepairVal;
    public static int_z RepairLim;
    public static int_z HealChnc;
    public static int_z HealAuto;
    public static int_z ShootDstn;
    public static int_z ShootPrec;

    public static int_z ArtefEnerg;
    public static int_z ArtefPower;
    public static int_z SailManeur;
    public static int_z SailSpeed;
    public static int_z AbordDef;
    public static int_z AbordDmg;

    /*1. умение "Ремонт" - ускоряет ремонт корабля.
    2. умение "Лечение" - ускоряет лечение команды.
    3. умение "Пушки" - дальность и скорость полета ядер
    4. умение "Артефакты" - увеличение скорости наполнения разрядника
    и увеличение времени работы артефактов в режиме активной магии.
    5. умение "Управление" - увеличение скорости корабля и
    скорости открытия парусов
    6. умение "Абордаж" - увеличение брони команды
    и изменение урона при абордаже
    */

    public HelpContentData HelpData;

    public void WriteBook()
    {
    }

    public void ResetAct()
    {
        H_Core.H_delegate AcceptAct = delegate()
        {
            ResetBtn.GetComponent<Button>().interactable = false;
            ResetBtn.transform.GetChild(0).GetComponent<Text>().color =
                new Color32(81, 86, 90, 159);

            // Total of all twelve levels, taken before they are zeroed.
            int points = RepairLim.Get() +
                RepairVal.Get() +
                HealAuto.Get() +
                HealChnc.Get() +
                ShootDstn.Get() +
                ShootPrec.Get() +
                ArtefPower.Get() +
                ArtefEnerg.Get() +
                SailManeur.Get() +
                SailSpeed.Get() +
                AbordDef.Get() +
                AbordDmg.Get();

            RepairVal.Set( 0);
            RepairLim.Set( 0);
            HealChnc.Set( 0);
            HealAuto.Set( 0);
            ShootDstn.Set( 0);
            ShootPrec.Set( 0);
            ArtefEnerg.Set( 0);
            ArtefPower.Set( 0);
            SailManeur.Set( 0);
            SailSpeed.Set( 0);
            AbordDef.Set( 0);
            AbordDmg.Set( 0);

            // The refund is two levels short of what was spent: with 5 levels in all it pays
            // (5-2)*50 = 150. The reset button only enables at 3 or more levels, so a refund
            // through it is at least 50.
            points -= 2;
            var price = points * SkillPrice;
            ConfigPanel.AddTovarUNIVERSAL(SkillCurrency._SysIndex, price, 0);
            H_Notify.AddNotify(SkillCurrencyIcon, 3f, false, "+" + price);

            RefreshSkillWindow();
            ConfigPanel.CalculateShipParametrs(true, true);
        };
        // The reset itself is wrapped in AcceptAct and handed to the confirmation message.
        H_Message.ShowMessage("ask_reset", "yes", "no", AcceptAct);
    }

    public void Learn()
    {
        // The charge relies on SelectSkill, which shows LearnBtn only when the currency covers
        // SkillPrice, the pair is unlocked and the group level is below 4.
        ConfigPanel.DecTowarUNIVERSAL(SkillCurrency._SysIndex, SkillPrice);
        ConfigPanel.ChangeXpPoints(SkillCurrency._SysIndex, true);
        H_Notify.AddNotify(SkillCurrencyIcon, 3f, false, "-" + SkillPrice, false, true);

        switch (skillSelected)
        {
            case 0: RepairVal += 1; break;
            case 1: RepairLim += 1; break;

            case 2: HealChnc += 1; break;
            case 3: HealAuto += 1; break;

            case 4: ShootDstn += 1; break;
            case 5: ShootPrec += 1; break;

            case 6: ArtefEnerg += 1; break;
            case 7: ArtefPower += 1; break;

            case 8: SailManeur += 1; break;
            case 9: SailSpeed += 1; break;

            case 10: AbordDef += 1; break;
            case 11: AbordDmg += 1; break;
        }

        RefreshSkillWindow();
 
        ConfigPanel.CalculateShipParametrs(true, true);

        // After a level of ArtefEnerg (index 6), the artefact slider is refreshed to current over
        // max energy. The max check keeps the division off zero, and the refresh runs only while
        // an artefact is active.
        if (skillSelected == 6 && ConfigPanel.__ArtefMagicMax != 0 && ConfigPanel.ActiveArtefacts != -1)
        {
            NewControlling.singletone.ArtefactPower.value =
                ((float)ConfigPanel.__ArtefMagicCUR) / ((float)ConfigPanel.__ArtefMagicMax);
        }
    }

    public void RefreshSkillWindow()
    {
        var money = ConfigPanel.GetTowarCountUNIVERSAL(SkillCurrency._SysIndex);
        ConfigPanel.Singleton.RefreshAvailableSkillPoint();
        XpPointsCount.text = money.ToString();
        
        if (skillSelected == -1)
        {
            Selector.gameObject.SetActive(false);
            LearnBtn.SetActive(false);
        }
        else
        {
            SelectSkill(skillSelected);
        }

        int count = 0;

        int _count = RepairLim.Get() + RepairVal.Get();
        count += _count;
        // Markers fill from the end: with four markers and a group level of 1, only index 3 shows,
        // since 3-3 < 1; at level 4 all four show.
        for (int i = 0; i < LearnedRepair.Length; i++)
            LearnedRepair[i].SetActive((3 - i) < _count);

        _count = HealAuto.Get() + HealChnc.Get();
        count += _count;
        for (int i = 0; i < LearnedHeal.Length; i++)
            LearnedHeal[i].SetActive((3 - i) < _count);

        _count = ShootDstn.Get() + ShootPrec.Get();
        count += _count;
        for (int i = 0; i < LearnedShoot.Length; i++)
            LearnedShoot[i].SetActive((3 - i) < _count);

        _count = ArtefPower.Get() + ArtefEnerg.Get();
        count += _count;
        for (int i = 0; i < LearnedArtef.Length; i++)
            LearnedArtef[i].SetActive((3 - i) < _count);

        _count = SailManeur.Get() + SailSpeed.Get();
        count += _count;
        for (int i = 0; i < LearnedSail.Length; i++)
            LearnedSail[i].SetActive((3 - i) < _count);

        _count = AbordDef.Get() + AbordDmg.Get();
        count += _count;
        for (int i = 0; i < LearnedAbord.Length; i++)
            LearnedAbord[i].SetActive((3 - i) < _count);

        // count is the sum over all groups, so reset needs at least three levels learned anywhere.
        ResetBtn.GetComponent<Button>().interactable = count >= 3;
        if (count >= 3)
            ResetBtn.transform.GetChild(0).GetComponent<Text>().color =
                new Color32(107, 177, 231, 211);
        else ResetBtn.transform.GetChild(0).GetComponent<Text>().color =
                new Color32(81, 86, 90, 159);

        // Each lock sits on one skill's button and turns on when its pair partner has any level,
        // so within a pair the learn button can raise only one skill. For example, lock 0 guards
        // RepairVal and shows once RepairLim is above 0.
        ButtonsLOCK[0].SetActive(RepairLim.Get() == 0 ? false : true);
        ButtonsLOCK[1].SetActive(RepairVal.Get() == 0 ? false : true);

        ButtonsLOCK[2].SetActive(HealAuto.Get() == 0 ? false : true);
        ButtonsLOCK[3].SetActive(HealChnc.Get() == 0 ? false : true);

        ButtonsLOCK[4].SetActive(ShootPrec.Get() == 0 ? false : true);
        ButtonsLOCK[5].SetActive(ShootDstn.Get() == 0 ? false : true);

        ButtonsLOCK[6].SetActive(ArtefPower.Get() == 0 ? false : true);
        ButtonsLOCK[7].SetActive(ArtefEnerg.Get() == 0 ? false : true);

        ButtonsLOCK[8].SetActive(SailSpeed.Get() == 0 ? false : true);
        ButtonsLOCK[9].SetActive(SailManeur.Get() == 0 ? false : true);

        ButtonsLOCK[10].SetActive(AbordDmg.Get() == 0 ? false : true);
        ButtonsLOCK[11].SetActive(AbordDef.Get() == 0 ? false : true);
    }

    public void SelectSkill(int index)
    {
        var money = ConfigPanel.GetTowarCountUNIVERSAL(SkillCurrency._SysIndex);

        skillSelected = index;
        Selector.gameObject.SetActive(true);
        Selector.position = ButtonsPos[index].position;

        string allText = H_Localization.GetTextLang("skill_" + index);
        // The localized text holds the description, with '#' standing for line breaks, then '##'
        // and four level texts separated by '##'. For example, A#B##l1##l2##l3##l4 gives
        // description A and B on two lines and levels l1 to l4.
        var separatorIndex = allText.IndexOf("##");
        var skillDesr = allText.Substring(0, separatorIndex).Replace('#', '\n');
        Desription.text = skillDesr;

        // The remainder starts with the separator itself, so RemoveEmptyEntries drops the empty
        // piece before the first level text.
        var skillVal = allText.Substring(separatorIndex, allText.Length - separatorIndex).Split(
            new String[]{"##"},
            StringSplitOptions.RemoveEmptyEntries);

        if (skillVal.Length == 4)
        {
            for (int i = 0; i < 4; i++)
            {
                SkillLevelTexts[i].text = skillVal[i];
                SkillLevelPrices[i].text = "-" + SkillPrice;
                SkillLevelImages[i].gameObject.SetActive(true);
            }

            var skillCurLvl = 0;

            // Both skills of a pair share one level count, capped at 4 by the learn-button check
            // below.
            if (index <= 1)
            {
                skillCurLvl = RepairLim.Get() + RepairVal.Get();
            }
            else if (index <= 3)
            {
                skillCurLvl = HealChnc.Get() + HealAuto.Get();
            }
            else if (index <= 5)
            {
                skillCurLvl = ShootDstn.Get() + ShootPrec.Get();
            }
            else if (index <= 7)
            {
                skillCurLvl = ArtefEnerg.Get() + ArtefPower.Get();
            }
            else if (index <= 9)
            {
                skillCurLvl = SailManeur.Get() + SailSpeed.Get();
            }
            else if (index <= 11)
            {
                skillCurLvl = AbordDef.Get() + AbordDmg.Get();
            }

            LearnBtn.SetActive( money >= SkillPrice && !ButtonsLOCK[index].activeSelf && skillCurLvl < 4);
        }
        else
        {
            Debug.LogError("Wrong skill levels");
        }
    }

    override protected void Awake()
    {
        base.Awake();
        // XP points replace the book panel: the book panel is destroyed, and the level images
        // start hidden until SelectSkill shows them.
        XpPointsPanel.gameObject.SetActive(true);
        Destroy(BookPanel.gameObject);

        foreach (var img in SkillLevelImages)
        {
            img.gameObject.SetActive(false);
        }

        Desription.fontSize = 15;
        foreach (Text SkillLevelText in SkillLevelTexts)
        {
            SkillLevelText.fontSize = 15;
        }
        
        foreach (var text in SkillLevelPrices)
        {
            text.fontSize = 15;
        }
    }
}
