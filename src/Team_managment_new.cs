/*
 * Runs a crew panel whose members are ConfigPanel inventory items: grades 1 to 5 of the P, A and C
 * groups plus Wund grades, counted at save index 0 for the ship and at Events.InTown_SAVEINDEX for
 * the town. Click_MOVE_TEAM, GradeIt and HealIt each remove one item and add another through
 * DecTowarUNIVERSAL and AddTovarUNIVERSAL. They then call Refresh through the static singletone,
 * which rebuilds icons, counters and the grade, move and heal buttons from fresh counts.
 * RefreshTabern does the same for the town's hire and stock slots. Refresh also publishes static
 * totals, and Click_MOVE_TEAM reads cnt_summ from them for its free-space check. Update slides the
 * panel horizontally between two offsets on a horizontal drag or on the static SetTabern and
 * SetShipOnly requests.
 */
using UnityEngine;
using UnityEngine.UI;

public class Team_managment_new : MonoBehaviour
{
    /// <summary>
    /// Current horizontal anchored position of the panel. Update eases it toward TargOffsetX and
    /// copies it into the RectTransform. Because it is static, every instance shares the one value.
    /// </summary>
    public static float OffsetX = 0;

    public GameObject Offic_block_parus;
    public GameObject Offic_block_abord;
    public GameObject Offic_block_canon;

    /// <summary>
    /// Written at the end of Refresh as team XP against the required amount for each effect.
    /// </summary>
    public Text Effect_det_parus;
    public Text Effect_det_canon;

    /// <summary>
    /// Target for OffsetX: Update sets it to 0 when SetTabern is consumed and to 410 when
    /// SetShipOnly is consumed.
    /// </summary>
    public static float TargOffsetX;
    /// <summary>
    /// One-shot requests that any code can raise because they are static. Update consumes each one
    /// in its next frame, resets it to false and picks the matching target. If both are raised in
    /// the same frame, SetShipOnly wins because it is handled second.
    /// </summary>
    public static bool SetTabern;
    public static bool SetShipOnly;

    public GameObject TabernBG;
    public GameObject TabernBG_2;
    public GameObject TabernBG_3;

    /// <summary>
    /// Assigned in Awake. The click handlers refresh through this reference, so the most recently
    /// awakened instance is the one redrawn.
    /// </summary>
    public static Team_managment_new singletone;
    public Text ___info_team_all_count;
    public Text ___info_team_effect_1;
    public Text ___info_team_effect_3;
    public Text ___info_team_Strelok;
    public Text ___info_team_Boec;
    public Text ___info_team_Reserve;
    public Text ___info_team_count_Wunded;
    public Text ___info_team_count_Wunded_title;
    public Text ___info_team_xp_have;
    public Text ___info_team_xp_have_shadow;
    public Text ___info_team_medicine;
    public Text ___info_team_medicine_shadow;

    /// <summary>
    /// Slot icons indexed by grade. Refresh reads five entries from each of team_paru, team_abor,
    /// team_case and team_wund (index 0 = grade 1). RefreshTabern reads four from team_rest (grades
    /// 2 to 5) and three from team_hire, so the arrays must be at least that long.
    /// </summary>
    public Image[] team_rest;
    public Image[] team_hire;
    public Image[] team_wund;
    public Image[] team_paru;
    public Image[] team_abor;
    public Image[] team_case;

    public GameObject hire_salag;

    /// <summary>
    /// Count labels paired with the icon arrays above at the same indexes; each label is shown and
    /// hidden together with its icon.
    /// </summary>
    public Text[] count_rest;
    public Text[] price_hire;
    public Text[] count_wund;
    public Text[] count_paru;
    public Text[] count_abor;
    public Text[] count_case;

    /// <summary>
    /// Quantity popup opened by ShowDragPricer and closed by HideDraggingPricer.
    /// </summary>
    public GameObject DraggerPricer;
    public Slider Drag_Slider;
    public Text Drag_Count;
    public Image Drag_TovIcon;
    public Sprite PiastresPriceIcon;

    /// <summary>
    /// Per-group sums for the ship, zeroed and rebuilt on every Refresh.
    /// </summary>
    private int cnt_prs;
    private int cnt_abr;
    private int cnt_can;

    /// <summary>
    /// cnt_wun is the Wund total and cnt_summ the whole total including Wund, both as of the last
    /// Refresh. Click_MOVE_TEAM subtracts cnt_summ from ConfigPanel.__TeamMAX to get the free
    /// places.
    /// </summary>
    public static int cnt_wun;
    public static int cnt_summ;

    /// <summary>
    /// GradeButtons[k] matches GradeIt(k): 0 to 3 upgrade P grades 1 to 4, 4 to 7 A grades 1 to 4,
    /// and 8 to 11 C grades 1 to 4. Refresh shows MoveBtns[k] by the same source slot that
    /// Click_MOVE_TEAM case k+1 takes from.
    /// </summary>
    public GameObject[] GradeButtons;
    public GameObject[] MoveBtns;

    /// <summary>
    /// Instantiated twice for each in-ship move in Click_MOVE_TEAM. The prefab must carry a flyAnim
    /// and a RectTransform.
    /// </summary>
    public GameObject FlyPrefab;

    public GameObject HealButton;

    /// <summary>
    /// Published by Refresh: strelok is the A1, A2, A4 and A5 count capped at the capacity, reserve
    /// is the part above that cap, and boec is the A3 count.
    /// </summary>
    public static int strelok;
    public static int reserve;
    public static int boec;

    /// <summary>
    /// Set by a press in Update. Cleared once a horizontal drag picks a side or while the FF
    /// progress bar slider is visible.
    /// </summary>
    private bool SlideDetection;

    void Awake()
    {
        // Awake runs before this object's OnEnable, so the static reference exists before the
        // first Refresh.
        singletone = this;
    }

    /// <summary>
    /// Opens the quantity popup. maxValue is set before value, so the new value is clamped to
    /// limitDrag rather than to the previous range. The value weights CountFloat three to one
    /// against Count: CountFloat 10 and Count 2 give (30 + 2) / 4 = 8. The label shows only the
    /// integer Count.
    /// </summary>
    public void ShowDragPricer(float CountFloat, int Count, Tovar TovarLink, Sprite TovSprite, int limitDrag)
    {
        Drag_Slider.maxValue = limitDrag;
        Drag_Slider.direction = Slider.Direction.LeftToRight;
        Drag_Slider.value = ((CountFloat * 3f) + Count) / 4f;
        Drag_Count.text = Count.ToString();

        // The icon is assigned only when the popup is opening, so repeated calls while it is open
        // keep the icon it already has.
        if (!DraggerPricer.activeSelf)
        {
            Drag_TovIcon.gameObject.SetActive(true);
            Drag_TovIcon.sprite = ConfigPanel.GetIconTovar(TovarLink);
        }

        DraggerPricer.SetActive(true);
    }

    public void HideDraggingPricer()
    {
        DraggerPricer.SetActive(false);
    }

    /// <summary>
    /// Moves one member for button code f. Codes 1 to 20 move between groups on the ship at the
    /// same grade. Codes 21 to 23 send the lowest grade present of P, A or C to the town. Codes 24
    /// to 27 take one member of grade 2 to 5 from the town onto the ship as A. Grade_Descend
    /// records which case ran and drives both the transfer branch and the fly animation. It stays
    /// -1 for an unknown code or a blocked market code, and then outA and outB stay -1 and nothing
    /// changes.
    /// </summary>
    public void Click_MOVE_TEAM(int f)
    {
        int outA = -1;
        int outB = -1;

        int Grade_Descend = -1;

        // cnt_summ comes from the last Refresh, so this is only current if every count change
        // since then was followed by a Refresh.
        int empty_space = ConfigPanel.__TeamMAX - cnt_summ;

        // A full crew shows the message only for the market codes 24 to 27, and only while
        // TUT.TUT_enabled is off. Other codes keep the total unchanged, so they go ahead
        // regardless.
        if (empty_space <= 0)
        {
            if ((f >= 24) && (f <= 27))
            {
                if (!TUT.TUT_enabled)
                    H_Message.ShowMessage("full_team", "ok", null);
            }
        }

        // Each fixed case takes grade n from one group, adds grade n to another, and sets
        // Grade_Descend = f - 1. For example, f = 8 gives Grade_Descend 7 and turns one P3 into an
        // A3.
        switch (f)
        {
            //abord -> paru
            case 1: { outA = TowarListLoad.TEAM_rank_A1._SysIndex; Grade_Descend = 0; outB = TowarListLoad.TEAM_rank_P1._SysIndex; } break;
            case 2: { outA = TowarListLoad.TEAM_rank_A2._SysIndex; Grade_Descend = 1; outB = TowarListLoad.TEAM_rank_P2._SysIndex; } break;
            case 3: { outA = TowarListLoad.TEAM_rank_A3._SysIndex; Grade_Descend = 2; outB = TowarListLoad.TEAM_rank_P3._SysIndex; } break;
            case 4: { outA = TowarListLoad.TEAM_rank_A4._SysIndex; Grade_Descend = 3; outB = TowarListLoad.TEAM_rank_P4._SysIndex; } break;
            case 5: { outA = TowarListLoad.TEAM_rank_A5._SysIndex; Grade_Descend = 4; outB = TowarListLoad.TEAM_rank_P5._SysIndex; } break;
            //paru -> abord
            case 6: { outA = TowarListLoad.TEAM_rank_P1._SysIndex; Grade_Descend = 5; outB = TowarListLoad.TEAM_rank_A1._SysIndex; } break;
            case 7: { outA = TowarListLoad.TEAM_rank_P2._SysIndex; Grade_Descend = 6; outB = TowarListLoad.TEAM_rank_A2._SysIndex; } break;
            case 8: { outA = TowarListLoad.TEAM_rank_P3._SysIndex; Grade_Descend = 7; outB = TowarListLoad.TEAM_rank_A3._SysIndex; } break;
            case 9: { outA = TowarListLoad.TEAM_rank_P4._SysIndex; Grade_Descend = 8; outB = TowarListLoad.TEAM_rank_A4._SysIndex; } break;
            case 10: { outA = TowarListLoad.TEAM_rank_P5._SysIndex; Grade_Descend = 9; outB = TowarListLoad.TEAM_rank_A5._SysIndex; } break;
            //case -> abord
            case 11: { outA = TowarListLoad.TEAM_rank_C1._SysIndex; Grade_Descend = 10; outB = TowarListLoad.TEAM_rank_A1._SysIndex; } break;
            case 12: { outA = TowarListLoad.TEAM_rank_C2._SysIndex; Grade_Descend = 11; outB = TowarListLoad.TEAM_rank_A2._SysIndex; } break;
            case 13: { outA = TowarListLoad.TEAM_rank_C3._SysIndex; Grade_Descend = 12; outB = TowarListLoad.TEAM_rank_A3._SysIndex; } break;
            case 14: { outA = TowarListLoad.TEAM_rank_C4._SysIndex; Grade_Descend = 13; outB = TowarListLoad.TEAM_rank_A4._SysIndex; } break;
            case 15: { outA = TowarListLoad.TEAM_rank_C5._SysIndex; Grade_Descend = 14; outB = TowarListLoad.TEAM_rank_A5._SysIndex; } break;
            //abord -> case
            case 16: { outA = TowarListLoad.TEAM_rank_A1._SysIndex; Grade_Descend = 15; outB = TowarListLoad.TEAM_rank_C1._SysIndex; } break;
            case 17: { outA = TowarListLoad.TEAM_rank_A2._SysIndex; Grade_Descend = 16; outB = TowarListLoad.TEAM_rank_C2._SysIndex; } break;
            case 18: { outA = TowarListLoad.TEAM_rank_A3._SysIndex; Grade_Descend = 17; outB = TowarListLoad.TEAM_rank_C3._SysIndex; } break;
            case 19: { outA = TowarListLoad.TEAM_rank_A4._SysIndex; Grade_Descend = 18; outB = TowarListLoad.TEAM_rank_C4._SysIndex; } break;
            case 20: { outA = TowarListLoad.TEAM_rank_A5._SysIndex; Grade_Descend = 19; outB = TowarListLoad.TEAM_rank_C5._SysIndex; } break;

            case 21:
                {
                    // Cases 21 to 23 check grades from 1 upward at save index 0 and store the
                    // first grade found, unchanged, in the town. All three use Grade_Descend 20.
                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_P1._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_P2._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_P3._SysIndex;
                    else
                                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_P4._SysIndex;
                    else
                                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_P5._SysIndex;

                    Grade_Descend = 20; outB = outA;
                }
                break;

            case 22:
                {
                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_A1._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_A2._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_A3._SysIndex;
                    else
                                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_A4._SysIndex;
                    else
                                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_A5._SysIndex;

                    Grade_Descend = 20; outB = outA;
                }
                break;

            case 23:
                {
                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_C1._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_C2._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_C3._SysIndex;
                    else
                                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_C4._SysIndex;
                    else
                                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 0) > 0) outA = TowarListLoad.TEAM_rank_C5._SysIndex;

                    Grade_Descend = 20; outB = outA;
                }
                break;

            case 24: //market

                // Market codes need a free place. The town is checked for the code's grade (24 =
                // grade 2 up to 27 = grade 5) in the order A, C, P. The member always arrives on
                // the ship as A of that grade; for example, f = 25 with no A3 but one C3 in town
                // turns that C3 into a ship A3.
                if (empty_space > 0)
                {
                    Grade_Descend = 23;

                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_A2._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_C2._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_P2._SysIndex;

                    outB = TowarListLoad.TEAM_rank_A2._SysIndex;
                }
                break;
            case 25: //market


                if (empty_space > 0)
                {
                    Grade_Descend = 23;

                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_A3._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_C3._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_P3._SysIndex;

                    outB = TowarListLoad.TEAM_rank_A3._SysIndex;
                }
                break;
            case 26: //market

                if (empty_space > 0)
                {
                    Grade_Descend = 23;

                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_A4._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_C4._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_P4._SysIndex;

                    outB = TowarListLoad.TEAM_rank_A4._SysIndex;
                }
                break;
            case 27: //market

                if (empty_space > 0)
                {
                    Grade_Descend = 23;

                    if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_A5._SysIndex;
                    else
                        if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_C5._SysIndex;
                    else
                            if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, Events.InTown_SAVEINDEX) > 0) outA = TowarListLoad.TEAM_rank_P5._SysIndex;

                    outB = TowarListLoad.TEAM_rank_A5._SysIndex;
                }
                break;
        }

        // Direction follows Grade_Descend: 23 moves from the town to save index 0, 20 moves from
        // save index 0 to the town, and any other assigned case stays within save index 0. One
        // unit is removed and one added, so only the town moves change the ship total.
        if (Grade_Descend == 23)
        {
            ConfigPanel.DecTowarUNIVERSAL(outA, 1, Events.InTown_SAVEINDEX);
            ConfigPanel.AddTovarUNIVERSAL(outB, 1, 0, false, true);
        }
        else
            if (((Grade_Descend == 20) || (Grade_Descend == 21) || (Grade_Descend == 22)))
        {
            ConfigPanel.DecTowarUNIVERSAL(outA, 1, 0);
            ConfigPanel.AddTovarUNIVERSAL(outB, 1, Events.InTown_SAVEINDEX, false, true);
        }
        else
        {
            if ((outA != -1) || (outB != -1))
            {
                ConfigPanel.DecTowarUNIVERSAL(outA, 1, 0);
                ConfigPanel.AddTovarUNIVERSAL(outB, 1, 0, false, true);
            }
        }

        //fly

        //Abord to Paru
        if ((Grade_Descend >= 0) && (Grade_Descend <= 4))
        {
            // Two FlyPrefab copies travel from the source icon toward the target icon under the
            // source's parent. f1 carries the source sprite at its size. f2 starts at f1's
            // position with the target sprite, every colour channel at 0 (Color.white * 0f) and
            // InvertAlpha set. Here Grade_Descend itself is the slot index 0 to 4.
            GameObject f1 = Instantiate(FlyPrefab, team_abor[Grade_Descend].transform.position, team_abor[Grade_Descend].transform.rotation, team_abor[Grade_Descend].transform.parent);
            f1.GetComponent<flyAnim>().To = team_paru[Grade_Descend].transform.position;
            f1.GetComponent<flyAnim>().Myself.sprite = team_abor[Grade_Descend].sprite;
            f1.GetComponent<RectTransform>().sizeDelta = team_abor[Grade_Descend].GetComponent<RectTransform>().sizeDelta;

            GameObject f2 = Instantiate(FlyPrefab, f1.transform.position, f1.transform.rotation, f1.transform.parent);
            f2.GetComponent<flyAnim>().To = team_paru[Grade_Descend].transform.position;
            f2.GetComponent<flyAnim>().InvertAlpha = true;
            f2.GetComponent<flyAnim>().Myself.sprite = team_paru[Grade_Descend].sprite;
            f2.GetComponent<flyAnim>().Myself.color = Color.white * 0f;
            f2.GetComponent<RectTransform>().sizeDelta = team_paru[Grade_Descend].GetComponent<RectTransform>().sizeDelta;
        }
        else
        //Paru to Abord
        if ((Grade_Descend >= 5) && (Grade_Descend <= 9))
        {
            // Subtracting the case base turns Grade_Descend back into the 0 to 4 slot index, e.g.
            // 7 - 5 = 2 for the grade-3 slots.
            int inx = Grade_Descend - 5;

            GameObject f1 = Instantiate(FlyPrefab, team_paru[inx].transform.position, team_paru[inx].transform.rotation, team_paru[inx].transform.parent);
            f1.GetComponent<flyAnim>().To = team_abor[inx].transform.position;
            f1.GetComponent<flyAnim>().Myself.sprite = team_paru[inx].sprite;
            f1.GetComponent<RectTransform>().sizeDelta = team_paru[inx].GetComponent<RectTransform>().sizeDelta;

            GameObject f2 = Instantiate(FlyPrefab, f1.transform.position, f1.transform.rotation, f1.transform.parent);
            f2.GetComponent<flyAnim>().To = team_abor[inx].transform.position;
            f2.GetComponent<flyAnim>().InvertAlpha = true;
            f2.GetComponent<flyAnim>().Myself.sprite = team_abor[inx].sprite;
            f2.GetComponent<flyAnim>().Myself.color = Color.white * 0f;
            f2.GetComponent<RectTransform>().sizeDelta = team_abor[inx].GetComponent<RectTransform>().sizeDelta;
        }
        else
        //Case to Abord
        if ((Grade_Descend >= 10) && (Grade_Descend <= 14))
        {
            // Same base subtraction for the C to A cases, e.g. 12 - 10 = 2.
            int inx = Grade_Descend - 10;

            GameObject f1 = Instantiate(FlyPrefab, team_case[inx].transform.position, team_case[inx].transform.rotation, team_case[inx].transform.parent);
            f1.GetComponent<flyAnim>().To = team_abor[inx].transform.position;
            f1.GetComponent<flyAnim>().Myself.sprite = team_case[inx].sprite;
            f1.GetComponent<RectTransform>().sizeDelta = team_case[inx].GetComponent<RectTransform>().sizeDelta;

            GameObject f2 = Instantiate(FlyPrefab, f1.transform.position, f1.transform.rotation, f1.transform.parent);
            f2.GetComponent<flyAnim>().To = team_abor[inx].transform.position;
            f2.GetComponent<flyAnim>().InvertAlpha = true;
            f2.GetComponent<flyAnim>().Myself.sprite = team_abor[inx].sprite;
            f2.GetComponent<flyAnim>().Myself.color = Color.white * 0f;
            f2.GetComponent<RectTransform>().sizeDelta = team_abor[inx].GetComponent<RectTransform>().sizeDelta;
        }
        else
        //Abord to Case
        if ((Grade_Descend >= 15) && (Grade_Descend <= 19))
        {
            // Same base subtraction for the A to C cases, e.g. 19 - 15 = 4 for the grade-5 slots.
            int inx = Grade_Descend - 15;

            GameObject f1 = Instantiate(FlyPrefab, team_abor[inx].transform.position, team_abor[inx].transform.rotation, team_abor[inx].transform.parent);
            f1.GetComponent<flyAnim>().To = team_case[inx].transform.position;
            f1.GetComponent<flyAnim>().Myself.sprite = team_abor[inx].sprite;
            f1.GetComponent<RectTransform>().sizeDelta = team_abor[inx].GetComponent<RectTransform>().sizeDelta;

            GameObject f2 = Instantiate(FlyPrefab, f1.transform.position, f1.transform.rotation, f1.transform.parent);
            f2.GetComponent<flyAnim>().To = team_case[inx].transform.position;
            f2.GetComponent<flyAnim>().InvertAlpha = true;
            f2.GetComponent<flyAnim>().Myself.sprite = team_case[inx].sprite;
            f2.GetComponent<flyAnim>().Myself.color = Color.white * 0f;
            f2.GetComponent<RectTransform>().sizeDelta = team_case[inx].GetComponent<RectTransform>().sizeDelta;
        }
        else
        if ((Grade_Descend >= 20) && (Grade_Descend <= 22))
        {
            //no animation
        }
        else
        if (Grade_Descend == 23)
        {
            //no animation
        }

        // Town moves (20 and 23) change the town stock, so the town slots are redrawn as well.
        // Every path then rebuilds the ship view.
        if (Grade_Descend >= 20)
        {
            Team_managment_new.singletone.RefreshTabern();
        }

        Team_managment_new.singletone.Refresh();
    }

    /// <summary>
    /// Upgrades one member by one grade for index 0 to 11: index / 4 picks the group (0 P, 1 A, 2
    /// C) and index % 4 + 1 is the starting grade. The XP cost is also index % 4 + 1, taken through
    /// ConfigPanel.ChangeXpPoints before the items change. There is no XP check here; the
    /// GradeButtons that Refresh shows act as the gate.
    /// </summary>
    public void GradeIt(int index)
    {
        int xppointstoremove = 1;

        if ((index == 1) || (index == 5) || (index == 9)) xppointstoremove = 2;
        if ((index == 2) || (index == 6) || (index == 10)) xppointstoremove = 3;
        if ((index == 3) || (index == 7) || (index == 11)) xppointstoremove = 4;

        ConfigPanel.ChangeXpPoints(-xppointstoremove, true);

        int calcedOut = -1;

        if (index == 0) { calcedOut = (TowarListLoad.TEAM_rank_P2._SysIndex); };
        if (index == 1) { calcedOut = (TowarListLoad.TEAM_rank_P3._SysIndex); };
        if (index == 2) { calcedOut = (TowarListLoad.TEAM_rank_P4._SysIndex); };
        if (index == 3) { calcedOut = (TowarListLoad.TEAM_rank_P5._SysIndex); };

        if (index == 4) { calcedOut = (TowarListLoad.TEAM_rank_A2._SysIndex); };
        if (index == 5) { calcedOut = (TowarListLoad.TEAM_rank_A3._SysIndex); };
        if (index == 6) { calcedOut = (TowarListLoad.TEAM_rank_A4._SysIndex); };
        if (index == 7) { calcedOut = (TowarListLoad.TEAM_rank_A5._SysIndex); };

        if (index == 8) { calcedOut = (TowarListLoad.TEAM_rank_C2._SysIndex); };
        if (index == 9) { calcedOut = (TowarListLoad.TEAM_rank_C3._SysIndex); };
        if (index == 10) { calcedOut = (TowarListLoad.TEAM_rank_C4._SysIndex); };
        if (index == 11) { calcedOut = (TowarListLoad.TEAM_rank_C5._SysIndex); };

        // The removed item is found as calcedOut - 1, which relies on each group's grades having
        // consecutive ascending _SysIndex values. For example, index 6 adds A4 and removes the
        // item just before it, A3.
        ConfigPanel.AddTovarUNIVERSAL(calcedOut, 1, 0, false, true);

        int prevIndex = calcedOut - 1;
        ConfigPanel.DecTowarUNIVERSAL(prevIndex, 1, 0);

        Team_managment_new.singletone.Refresh();
    }

    /// <summary>
    /// Turns one member of the highest active Wund grade into a member of the same grade in one
    /// group and spends one unit of the first price item of TEAM_rank_Wund1. It decides the grade
    /// from which team_wund icons are active, so it depends on Refresh having run since the counts
    /// last changed.
    /// </summary>
    public void HealIt()
    {
        int outA = -1;

        int index = -1;

        // Checked from grade 5 downward, so the highest Wund grade is handled first.
        if (team_wund[4].gameObject.activeSelf) { outA = (TowarListLoad.TEAM_rank_Wund5._SysIndex); index = 5; }
        else if (team_wund[3].gameObject.activeSelf) { outA = (TowarListLoad.TEAM_rank_Wund4._SysIndex); index = 4; }
        else if (team_wund[2].gameObject.activeSelf) { outA = (TowarListLoad.TEAM_rank_Wund3._SysIndex); index = 3; }
        else if (team_wund[1].gameObject.activeSelf) { outA = (TowarListLoad.TEAM_rank_Wund2._SysIndex); index = 2; }
        else if (team_wund[0].gameObject.activeSelf) { outA = (TowarListLoad.TEAM_rank_Wund1._SysIndex); index = 1; }

        int outB = -1;

        bool rim_effect = false;
        bool cannon_effect = true;
        bool ablord_effect = false;
        
        // min_Efect starts at 1000. It takes Efective_Parus, then Efective_Case, whenever the
        // value is at least 0.01 and lower than the current minimum. It is then forced to 70 when
        // 1 to 4 Team_Abordage items are on the ship. For example, Parus 0.8, Case 0.5 and 5 such
        // items give 0.5, so the member goes to C.
        float min_Efect = 1000f;

        int count_ablord_existing = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);

        if ((ConfigPanel.Efective_Parus < min_Efect) && (ConfigPanel.Efective_Parus >= 0.01f)) min_Efect = ConfigPanel.Efective_Parus;
        if ((ConfigPanel.Efective_Case < min_Efect) && (ConfigPanel.Efective_Case >= 0.01f)) min_Efect = ConfigPanel.Efective_Case;
        if ((count_ablord_existing < 5) && (count_ablord_existing >= 1)) min_Efect = 70f;

        // Exact float equality holds because min_Efect was copied from these same fields. Parus is
        // tested first, so it wins a tie with Case. If no branch matches, for example both effects
        // are below 0.01 and there are no Team_Abordage items, the defaults leave cannon_effect
        // true and the member goes to C.
        if (ConfigPanel.Efective_Parus == min_Efect)
        {
            rim_effect = true;
            cannon_effect = false;
            ablord_effect = false;
        }
        else
        if (ConfigPanel.Efective_Case == min_Efect)
        {
            rim_effect = false;
            cannon_effect = true;
            ablord_effect = false;
        }
        else
        if (min_Efect == 70f)
        {
            rim_effect = false;
            cannon_effect = false;
            ablord_effect = true;
        }

        if (ablord_effect)
        {
            if (index == 1) outB = TowarListLoad.TEAM_rank_A1._SysIndex;
            if (index == 2) outB = TowarListLoad.TEAM_rank_A2._SysIndex;
            if (index == 3) outB = TowarListLoad.TEAM_rank_A3._SysIndex;
            if (index == 4) outB = TowarListLoad.TEAM_rank_A4._SysIndex;
            if (index == 5) outB = TowarListLoad.TEAM_rank_A5._SysIndex;
        }
        else
            if (rim_effect)
        {
            if (index == 1) outB = TowarListLoad.TEAM_rank_P1._SysIndex;
            if (index == 2) outB = TowarListLoad.TEAM_rank_P2._SysIndex;
            if (index == 3) outB = TowarListLoad.TEAM_rank_P3._SysIndex;
            if (index == 4) outB = TowarListLoad.TEAM_rank_P4._SysIndex;
            if (index == 5) outB = TowarListLoad.TEAM_rank_P5._SysIndex;

        }
        else
            if (cannon_effect)
        {
            if (index == 1) outB = TowarListLoad.TEAM_rank_C1._SysIndex;
            if (index == 2) outB = TowarListLoad.TEAM_rank_C2._SysIndex;
            if (index == 3) outB = TowarListLoad.TEAM_rank_C3._SysIndex;
            if (index == 4) outB = TowarListLoad.TEAM_rank_C4._SysIndex;
            if (index == 5) outB = TowarListLoad.TEAM_rank_C5._SysIndex;
        }

        ConfigPanel.AddTovarUNIVERSAL(outB, 1, 0, false, false);
        ConfigPanel.DecTowarUNIVERSAL(outA, 1, 0);

        // The cost is always one unit, and H_Notify shows that item's icon with a "-1" label.
        ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 1, 0);
        H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]), 3.7f, false, "-1", false, true);

        Team_managment_new.singletone.Refresh();
        H_Sound_Music.PlayClipAt(ConfigPanel.Singleton.BuySound, Vector3.zero, 0.6f, 3f, 25f);
    }


    /// <summary>
    /// Rebuilds the ship view from save index 0. It reads the counts for grades 1 to 5 of P, A, C
    /// and Wund, re-links the drag slots, toggles icons and labels, and sets the grade, move and
    /// heal buttons. It then writes the totals and effect texts.
    /// </summary>
    public void Refresh()
    {
        //schet
        int[] cnt_paru = {
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex, 0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, 0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 0)
                                        };
        // Running totals are zeroed here and summed in the loop below; without the reset each call
        // would add onto the previous totals.
        cnt_prs = 0;

        int[] cnt_abord = {
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex,0)
                                        };
        cnt_abr = 0;

        int[] cnt_case = {
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex,0)
                                        };
        cnt_can = 0;

        int[] cnt_wunded = {
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex,0),
            ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex,0)
                                        };
        cnt_wun = 0;

        

        //link
        team_abor[0].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_A1;
        // Binds each slot's Dragable to the item of the same group and grade, with index 0 = grade
        // 1, on every refresh.
        team_abor[1].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_A2;
        team_abor[2].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_A3;
        team_abor[3].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_A4;
        team_abor[4].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_A5;

        team_case[0].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_C1;
        team_case[1].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_C2;
        team_case[2].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_C3;
        team_case[3].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_C4;
        team_case[4].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_C5;

        team_paru[0].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_P1;
        team_paru[1].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_P2;
        team_paru[2].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_P3;
        team_paru[3].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_P4;
        team_paru[4].GetComponent<Dragable>().sys_MyTovar = TowarListLoad.TEAM_rank_P5;

        // An icon and its count label are visible only while the count is above 0. The grade, move
        // and heal buttons below read these activeSelf states, so they must be set first.
        for (int i = 0; i < 5; i++)
        {
            cnt_prs += cnt_paru[i];
            team_paru[i].gameObject.SetActive(cnt_paru[i] > 0);
            count_paru[i].gameObject.SetActive(cnt_paru[i] > 0);
            count_paru[i].text = (cnt_paru[i].ToString());

            cnt_abr += cnt_abord[i];
            team_abor[i].gameObject.SetActive(cnt_abord[i] > 0);
            count_abor[i].gameObject.SetActive(cnt_abord[i] > 0);
            count_abor[i].text = (cnt_abord[i].ToString());

            cnt_can += cnt_case[i];
            team_case[i].gameObject.SetActive(cnt_case[i] > 0);
            count_case[i].gameObject.SetActive(cnt_case[i] > 0);
            count_case[i].text = (cnt_case[i].ToString());

            cnt_wun += cnt_wunded[i];
            team_wund[i].gameObject.SetActive(cnt_wunded[i] > 0);
            count_wund[i].gameObject.SetActive(cnt_wunded[i] > 0);
            count_wund[i].text = (cnt_wunded[i].ToString());
        }

        int xppoints = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);

        // While TUT.TUT_enabled is set, the grade-1 buttons also need TUT.proc above 54, and the
        // higher ones need 200, 300 and 400 XP points. Otherwise the button for grade k needs k
        // points, which matches the cost GradeIt takes. Grade 5 has no button, so GradeIt never
        // goes past grade 5.
        if (TUT.TUT_enabled)
        {
            GradeButtons[0].SetActive(team_paru[0].gameObject.activeSelf && xppoints >= 1 && TUT.proc > 54);
            GradeButtons[1].SetActive(team_paru[1].gameObject.activeSelf && xppoints >= 200);
            GradeButtons[2].SetActive(team_paru[2].gameObject.activeSelf && xppoints >= 300);
            GradeButtons[3].SetActive(team_paru[3].gameObject.activeSelf && xppoints >= 400);

            GradeButtons[4].SetActive(team_abor[0].gameObject.activeSelf && xppoints >= 1 && TUT.proc > 54);
            GradeButtons[5].SetActive(team_abor[1].gameObject.activeSelf && xppoints >= 200);
            GradeButtons[6].SetActive(team_abor[2].gameObject.activeSelf && xppoints >= 300);
            GradeButtons[7].SetActive(team_abor[3].gameObject.activeSelf && xppoints >= 400);

            GradeButtons[8].SetActive(team_case[0].gameObject.activeSelf && xppoints >= 1 && TUT.proc > 54);
            GradeButtons[9].SetActive(team_case[1].gameObject.activeSelf && xppoints >= 200);
            GradeButtons[10].SetActive(team_case[2].gameObject.activeSelf && xppoints >= 300);
            GradeButtons[11].SetActive(team_case[3].gameObject.activeSelf && xppoints >= 400);
        }
        else
        {
            GradeButtons[0].SetActive(team_paru[0].gameObject.activeSelf && xppoints >= 1);
            GradeButtons[1].SetActive(team_paru[1].gameObject.activeSelf && xppoints >= 2);
            GradeButtons[2].SetActive(team_paru[2].gameObject.activeSelf && xppoints >= 3);
            GradeButtons[3].SetActive(team_paru[3].gameObject.activeSelf && xppoints >= 4);

            GradeButtons[4].SetActive(team_abor[0].gameObject.activeSelf && xppoints >= 1);
            GradeButtons[5].SetActive(team_abor[1].gameObject.activeSelf && xppoints >= 2);
            GradeButtons[6].SetActive(team_abor[2].gameObject.activeSelf && xppoints >= 3);
            GradeButtons[7].SetActive(team_abor[3].gameObject.activeSelf && xppoints >= 4);

            GradeButtons[8].SetActive(team_case[0].gameObject.activeSelf && xppoints >= 1);
            GradeButtons[9].SetActive(team_case[1].gameObject.activeSelf && xppoints >= 2);
            GradeButtons[10].SetActive(team_case[2].gameObject.activeSelf && xppoints >= 3);
            GradeButtons[11].SetActive(team_case[3].gameObject.activeSelf && xppoints >= 4);
        }


        // MoveBtns[k] follows the source slot of Click_MOVE_TEAM case k+1, so a move button shows
        // only when that slot has a member.
        MoveBtns[0].SetActive(team_abor[0].gameObject.activeSelf);
        MoveBtns[1].SetActive(team_abor[1].gameObject.activeSelf);
        MoveBtns[2].SetActive(team_abor[2].gameObject.activeSelf);
        MoveBtns[3].SetActive(team_abor[3].gameObject.activeSelf);
        MoveBtns[4].SetActive(team_abor[4].gameObject.activeSelf);

        MoveBtns[5].SetActive(team_paru[0].gameObject.activeSelf);
        MoveBtns[6].SetActive(team_paru[1].gameObject.activeSelf);
        MoveBtns[7].SetActive(team_paru[2].gameObject.activeSelf);
        MoveBtns[8].SetActive(team_paru[3].gameObject.activeSelf);
        MoveBtns[9].SetActive(team_paru[4].gameObject.activeSelf);

        MoveBtns[10].SetActive(team_case[0].gameObject.activeSelf);
        MoveBtns[11].SetActive(team_case[1].gameObject.activeSelf);
        MoveBtns[12].SetActive(team_case[2].gameObject.activeSelf);
        MoveBtns[13].SetActive(team_case[3].gameObject.activeSelf);
        MoveBtns[14].SetActive(team_case[4].gameObject.activeSelf);

        MoveBtns[15].SetActive(team_abor[0].gameObject.activeSelf);
        MoveBtns[16].SetActive(team_abor[1].gameObject.activeSelf);
        MoveBtns[17].SetActive(team_abor[2].gameObject.activeSelf);
        MoveBtns[18].SetActive(team_abor[3].gameObject.activeSelf);
        MoveBtns[19].SetActive(team_abor[4].gameObject.activeSelf);

        // The store-in-town buttons need any member of their group, Events.InTown set and
        // TUT.TUT_enabled off.
        MoveBtns[20].SetActive((team_paru[0].gameObject.activeSelf || team_paru[1].gameObject.activeSelf || team_paru[2].gameObject.activeSelf || team_paru[3].gameObject.activeSelf || team_paru[4].gameObject.activeSelf) && Events.InTown && !TUT.TUT_enabled);
        MoveBtns[21].SetActive((team_abor[0].gameObject.activeSelf || team_abor[1].gameObject.activeSelf || team_abor[2].gameObject.activeSelf || team_abor[3].gameObject.activeSelf || team_abor[4].gameObject.activeSelf) && Events.InTown && !TUT.TUT_enabled);
        MoveBtns[22].SetActive((team_case[0].gameObject.activeSelf || team_case[1].gameObject.activeSelf || team_case[2].gameObject.activeSelf || team_case[3].gameObject.activeSelf || team_case[4].gameObject.activeSelf) && Events.InTown && !TUT.TUT_enabled);

        int medcount = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex, 0);

        // Heal shows when there is at least 1 medicine item and Wund grade 1 to 4 is present, or
        // when Wund5 is present with at least 2 items. For example, medcount 1 with only Wund5
        // keeps the button hidden.
        HealButton.SetActive(((medcount >= 1) && (team_wund[0].gameObject.activeSelf || team_wund[1].gameObject.activeSelf || team_wund[2].gameObject.activeSelf || team_wund[3].gameObject.activeSelf)) || (team_wund[4].gameObject.activeSelf && (medcount >= 2)));

        // The shadow label receives the same text as the main label.
        ___info_team_xp_have_shadow.text = ___info_team_xp_have.text = H_Localization.GetTextLang("XP_point", string.Empty) + "\n" + xppoints.ToString();
        ___info_team_medicine_shadow.text = ___info_team_medicine.text = H_Localization.GetTextLang(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._ID, string.Empty) + "\n" + medcount.ToString();

        // Wund members count toward the total, so they use up the free places Click_MOVE_TEAM
        // checks.
        cnt_summ = cnt_prs + cnt_can + cnt_abr + cnt_wun;

        // Called after the counts are read and before the effect labels, which read ConfigPanel's
        // effect and requirement fields.
        ConfigPanel.CalculateShipParametrs(true, true);

        if (cnt_wun == 0)
        {
            ___info_team_count_Wunded.enabled = false;
            ___info_team_count_Wunded_title.enabled = false;
        }
        else
        {
            ___info_team_count_Wunded.text = cnt_wun.ToString();
            ___info_team_count_Wunded.enabled = true;
            ___info_team_count_Wunded_title.enabled = true;
        }
        ___info_team_all_count.text = cnt_summ.ToString() + "/" + ConfigPanel.__TeamMAX.ToString();
        // Shown as a rounded percentage of Efective_Parus times 100, e.g. 0.756 gives 76%. The
        // label shows 0% when the requirement is not above 0.
        if (ConfigPanel.__ReqEffect_pars > 0) ___info_team_effect_1.text = Mathf.RoundToInt(ConfigPanel.Efective_Parus * 100f).ToString() + "%";
        else ___info_team_effect_1.text = "0%";


        // Capacity is half the length of _CrewAsCrew under integer division, so 17 entries give 8.
        // A3 is left out of this sum and shown as boec instead. For example, 12 counted members
        // with capacity 8 give strelok 8 and reserve 4; 5 members give strelok 5 and reserve 0.
        int cnt_irl = T_Core.MyShip.BoardingMAIN._CrewAsCrew.Length / 2;
        strelok =
(ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, 0) +
ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 0) +
ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 0) +
ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 0));
        reserve = (strelok - cnt_irl);
        if (reserve < 0) reserve = 0;

        if (strelok > cnt_irl) strelok = cnt_irl;
        ___info_team_Strelok.text = strelok.ToString() + " / " + cnt_irl.ToString();

        boec = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0);

        ___info_team_Boec.text = boec.ToString();

        ___info_team_Reserve.text = reserve.ToString();

        // Same rounding and zero rule as the first effect label, using Efective_Case and
        // __ReqEffect_case.
        if (ConfigPanel.__ReqEffect_case > 0) ___info_team_effect_3.text = Mathf.RoundToInt(ConfigPanel.Efective_Case * 100f).ToString() + "%";
        else ___info_team_effect_3.text = "0%";

        Effect_det_parus.text = ConfigPanel.__TeamXP_pars.ToString() + " / " + ConfigPanel.__ReqEffect_pars.ToString();
        Effect_det_canon.text = ConfigPanel.__TeamXP_case.ToString() + " / " + ConfigPanel.__ReqEffect_case.ToString();
    }

    /// <summary>
    /// Redraws the town side. Hire slots come from the town sale list when Events.Singletone exists
    /// and InTown_serv_tabern is set; otherwise all three are hidden. The town stock per grade 2 to
    /// 5 is always read from the town save index.
    /// </summary>
    public void RefreshTabern()
    {
        if ((Events.Singletone != null) && Events.InTown_serv_tabern)
        {
            bool dispplay_rebordone_paru = false;
            bool dispplay_rebordone_abord = false;
            bool dispplay_rebordone_case = false;

            // Hire slots 0, 1 and 2 show when P2, P3 and P4 respectively appear anywhere in the
            // sale list. Other entries have no effect.
            for (int i = 0; i < Events.InTown_sale_list.Length; i++)
            {
                if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P2) { dispplay_rebordone_paru = true; }
                if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P3) { dispplay_rebordone_abord = true; }
                if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P4) { dispplay_rebordone_case = true; }
            }

            team_hire[0].gameObject.SetActive(dispplay_rebordone_paru);
            price_hire[0].gameObject.SetActive(dispplay_rebordone_paru);

            team_hire[1].gameObject.SetActive(dispplay_rebordone_abord);
            price_hire[1].gameObject.SetActive(dispplay_rebordone_abord);

            team_hire[2].gameObject.SetActive(dispplay_rebordone_case);
            price_hire[2].gameObject.SetActive(dispplay_rebordone_case);
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                team_hire[i].gameObject.SetActive(false);
                price_hire[i].gameObject.SetActive(false);

            }
        }


        // Each entry adds A, P and C of one grade at the town save index, from index 0 = grade 2
        // to index 3 = grade 5. These are the same grades that codes 24 to 27 of Click_MOVE_TEAM
        // take from.
        int[] cnt_rest = {
            (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex,Events.InTown_SAVEINDEX)),
            (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex,Events.InTown_SAVEINDEX)),
            (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex,Events.InTown_SAVEINDEX)),
            (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex,Events.InTown_SAVEINDEX)) + (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex,Events.InTown_SAVEINDEX))
        };
        count_rest[0].text = (cnt_rest[0].ToString());
        team_rest[0].gameObject.SetActive(cnt_rest[0] > 0);
        count_rest[1].text = (cnt_rest[1].ToString());
        team_rest[1].gameObject.SetActive(cnt_rest[1] > 0);
        count_rest[2].text = (cnt_rest[2].ToString());
        team_rest[2].gameObject.SetActive(cnt_rest[2] > 0);
        count_rest[3].text = (cnt_rest[3].ToString());
        team_rest[3].gameObject.SetActive(cnt_rest[3] > 0);
    }

    /// <summary>
    /// Shows each officer block only when the ship holds at least one item of that officer slot
    /// type.
    /// </summary>
    void Refresh_Block_officerst_visiblity()
    {
        int CountParus = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Officer_Parus, 0);
        int CountAblord = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Officer_Abordage, 0);
        int CountCannon = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Officer_Canon, 0);

        Offic_block_parus.SetActive(CountParus != 0);
        Offic_block_abord.SetActive(CountAblord != 0);
        Offic_block_canon.SetActive(CountCannon != 0);
    }

    void OnEnable()
    {
        // Refresh reads T_Core.MyShip.BoardingMAIN, so all three refreshes are skipped while
        // MyShip is null. The officer blocks are updated only here, on enable.
        if (T_Core.MyShip != null)
        {
            Refresh();
            RefreshTabern();
            Refresh_Block_officerst_visiblity();
        }
    }

    void Update()
    {
        // Drag handling runs only with Events.Singletone present, InTown_serv_tabern and InTown
        // set. A press arms detection, a visible FF progress bar slider disarms it, and the first
        // horizontal delta beyond 0.03 picks a side and disarms.
        if ((Events.Singletone != null) && Events.InTown_serv_tabern && Events.InTown)
        {
            if (H_input.Down[0])
            {
                SlideDetection = true;
            }

            if (NEW_UI_aditional.singletne.FF_ProgressbarSlider.gameObject.activeInHierarchy)
            {
                SlideDetection = false;
            }

            if (SlideDetection)
            {
                // A positive delta requests offset 0 and a negative one offset 410. Both only
                // raise the static requests that are consumed just below.
                if (H_input.delta[0].x > 0.03f) { SetTabern = true; SetShipOnly = false; SlideDetection = false; }
                if (H_input.delta[0].x < -0.03f) { SetTabern = false; SetShipOnly = true; SlideDetection = false; }
            }
        }

        if (SetTabern)
        {
            SetTabern = false;
            TargOffsetX = 0f;
        }
        if (SetShipOnly)
        {
            SetShipOnly = false;
            TargOffsetX = 410f;
        }

        // Eases only while not at the target: H_math.Flow is applied twice and H_math.Fade once
        // per frame. Then only the x of anchoredPosition is replaced, and y keeps its value.
        if (OffsetX != TargOffsetX)
        {
            H_math.Flow(ref OffsetX, TargOffsetX, 1, 2, false);
            H_math.Flow(ref OffsetX, TargOffsetX, 1, 2, false);

            H_math.Fade(ref OffsetX, TargOffsetX, 5f);

            Vector3 pos = (Vector3)GetComponent<RectTransform>().anchoredPosition;
            pos.x = OffsetX;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }

}
