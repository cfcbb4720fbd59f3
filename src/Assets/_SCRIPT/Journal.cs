using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if REWIRED
using Rewired;
#endif

public class Journal : MonoBehaviour {
static public Journal singletone;

 public Transform SelectorDownMenu;
 public Transform Btn_Task;
 public Transform Btn_Lege;
 public Transform Btn_Immu;
 public Transform Btn_Frac;
 public Transform Btn_Stat;

 // Task //

 public RectTransform SelectorLINE_task;
 public RectTransform SelectorLINE_legend;
 public RectTransform SelectorLINE_goods;

 public GameObject Task;
 public GameObject Task_describe;
 public GameObject[] Task_List;
 public Button Task_next;
 public Button Task_prev;
 public Text Task_pages_out;

 public Text Task_ev_desc;
 public Text Task_ev_choose;
 public Button[] Task_ev_ChoseBG;
 public Toggle Task_show_on_map;
 public NewEvent Legend_Event;

 public static int Task_Page = 0;
 private static NewEvent[] OnThisPage = new NewEvent[10];

 int currentTaskIndex = -1;

 public void Choose_Btn_Act(int loca) {
  Tovar tt = null;
  int ind = -1;
  int ctg = 0;
  int cc = 0;
  for (int i = Events.ShowText_EXE+1; i<Events.ShowText_Event.SCR.Length; i++) {
   if (Events.ShowText_Event.SCR[i].cmd == 11 || Events.ShowText_Event.SCR[i].cmd == 17) {
    if (cc == loca) {
     if (Events.ShowText_Event.SCR[i].param_int[0] >= 0) {
      ind = Events.ShowText_Event.SCR[i].param_int[0];
      ctg = Events.ShowText_Event.SCR[i].param_int[1];
     }
     break;
    } else {
     cc++;
    }
   } else {
    break;
   }
  }

  if (ind >= 0) {
   tt = ConfigPanel.Singleton.TowarsList.GetChild(ind).GetComponent<Tovar>();
  }

  if (M_Event_ResultWin.RequireChoose) {
   if (M_Event_ResultWin.singletone.SelectedTrophy == loca && tt != null) {
    ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, tt, null,
                                                           null, null, null, null,
                                                           -1, -1, -1, -1, -1, -1,
                                                           false, false,
                                                           false, false, false, true,
                                                           false, false, false, true,
                                                           false, false, AWE_global.SlotType.NONE, false, false, false, ctg);
   } else {
    M_Event_ResultWin.singletone.SelectedTrophy = loca;
   }
  } else {
   if (tt != null) {
    ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, tt, null,
                                                           null, null, null, null,
                                                           -1, -1, -1, -1, -1, -1,
                                                           false, false,
                                                           false, false, false, true,
                                                           false, false, false, true,
                                                           false, false, AWE_global.SlotType.NONE, false, false, false, ctg);
   }
  }
 }
 // Событие по клику на выбор квеста
 public void Task_List_Click(int local) {
  currentTaskIndex = local;
  if (local == -1) {
   Task_describe.SetActive(false);
   SelectorLINE_task.gameObject.SetActive(false);
  } else {
   string CurrentText = string.Empty;

   for (int ii = 0; ii < OnThisPage[local].EXE.Get(); ii++) {
    if (OnThisPage[local].SCR[ii].cmd == 38) {
     CurrentText = OnThisPage[local].SCR[ii].param_str[0];
    }
   }

   Task_ev_desc.text = H_Localization.GetTextLang(CurrentText);

   if (OnThisPage[local].NewQwestInJournal) {
    OnThisPage[local].NewQwestInJournal = false;
    Task_List[local].transform.GetChild(0).gameObject.SetActive(false);
    Events.Singletone.CheckNewJournalMessage();
   }
   Task_describe.SetActive(true);
   if (OnThisPage[local].DaysTo_Block.Get() > 0) {
    Task_ev_desc.text += "\n" + OnThisPage[local].DaysTo_Block.Get().ToString() + " " + H_Localization.GetTextLang("days_remain");
   }

   SelectorLINE_task.gameObject.SetActive(true);
   SelectorLINE_task.localPosition = new Vector3(0, Task_List[local].GetComponent<RectTransform>().localPosition.y - 8.0f, 0);

   Task_show_on_map.gameObject.SetActive(true);
   Task_show_on_map.isOn = OnThisPage[local].ShowOnMap;
  }
 }

 public void Close_Journal() {
  NEW_UI_aditional.singletne.UI_Journal.SetActive(false);
  H_camera.CurCamera.GetComponent<Camera>().enabled = true;
  SelectorDownMenu.transform.position += (new Vector3(0.1f, 0.2f, 0.2f));
  H_Menu.singletone.MM_ResumeOrPause(false);
  H_Core.GLOBAL_SAVE(false, false, false, true);
  Events.Singletone.Refresh_small_icons();
  Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);
  ConfigPanel.Singleton.Call_BACK();
 }

 // квесты

 public void Task_refresh() {
  SelectorDownMenu.transform.position = Btn_Task.transform.position;
  SelectorLINE_task.gameObject.SetActive(false);

  if (!Task.activeSelf) {
   Task_Page = 0;
   Task.SetActive(true);
   Legend.SetActive(false);
   Goods.SetActive(false);
   Status.SetActive(false);
   Statistic.SetActive(false);
   Task_describe.SetActive(false);
  }

  for (int ik = 0; ik<Task_List.Length; ik++) {
   Task_List[ik].gameObject.SetActive(false);
  }

  Task_next.gameObject.SetActive(false);
  Task_pages_out.gameObject.SetActive(Task_Page > 0);
  Task_prev.gameObject.SetActive(Task_Page > 0);

  int minLox = 0;

  foreach (NewEvent EVS in Events.Singletone.NewEventsList) {
   if (EVS.HAVE_QWEST && EVS.ENABLE.Get() == 1) {
    bool printQwest = false;
    int modeQws = -1;
    for (int ik = 0; ik<EVS.EXE.Get(); ik++) {
     if (EVS.SCR[ik].cmd == 38 || EVS.SCR[ik].cmd == 301) {
      modeQws = EVS.SCR[ik].cmd;
      printQwest = true;
     }
    }
    if (printQwest && modeQws == 301) {
     printQwest = false;
    }
    if (printQwest) {
     if (minLox - Task_Page * 10 >= 0 && minLox - Task_Page * 10 < 10) {
      Task_List[minLox - Task_Page * 10].SetActive(true);
      Task_List[minLox - Task_Page * 10].transform.GetChild(0).gameObject.SetActive(EVS.NewQwestInJournal);
      Task_List[minLox - Task_Page * 10].GetComponent<Text>().text = H_Localization.GetTextLang(EVS.NAME);


      OnThisPage[minLox - Task_Page * 10] = EVS;
     }
     minLox++;

     if (minLox - Task_Page * 10 > 10) {
      Task_pages_out.gameObject.SetActive(true);
      Task_next.gameObject.SetActive(true);
     }
    }
   }
  }

  Task_List_Click(-1);
  Task_pages_out.text = H_Localization.GetTextLang("page") + " " + (Task_Page + 1).ToString() + "/" + ((minLox - 1 + 10) / 10).ToString();
 }

 public void Task_next_ACT() {
  Task_Page++;
  Task_refresh();
 }

 public void Task_prev_ACT() {
  Task_Page--;
  Task_refresh();
 }

 // легенды ///////////////////////////////
 public static int Legend_Page = 0;
 public GameObject Legend;
 public GameObject[] Legend_List;
 public Button Legend_next;
 public Button Legend_prev;
 public Text Legend_pages_out;

 public Image Legend_Image;
 Sprite Legend_Image_sprite;
 WWW www;
 bool ExeSpriteSetuped;
 Texture2D texArt;

 public Text Legend_Describe;
 static string Legend_Text = string.Empty;
 
 public void LegendClick(int local) {
  Legend_Event = OnThisPage[local];
  Legend_Image.gameObject.SetActive(false);
  Legend_Image_sprite = null;

  if (H_Core.DEV_MODE) {
   www = null;
   www = new WWW("file://" + "BalancingDevMode\\" + Legend_Event.NAME + ".png");
   ExeSpriteSetuped = false;
  } else {
   texArt=null;
   texArt = Resources.Load<Texture2D>(Legend_Event.NAME);
   if (texArt != null) {
    Legend_Image_sprite = Sprite.Create((Texture2D)texArt, new Rect(0, 0, texArt.width, texArt.height), new Vector2(0.5f, 0.5f));
    Legend_Image.sprite = Legend_Image_sprite;
    Legend_Image.gameObject.SetActive(true);
   }
  }
  SelectorLINE_legend.gameObject.SetActive(true);
  SelectorLINE_legend.localPosition = new Vector3(0, Legend_List[local].GetComponent<RectTransform>().localPosition.y - 8.0f, 0);
  Legend_Text=string.Empty;
  for (int k=Legend_Event.EXE.Get(); k >= 0; k--) { 
   if (k < OnThisPage[local].SCR.Length && OnThisPage[local].SCR[k].cmd == 9) {
    int date=OnThisPage[local].SCR[k].param_journ_save.Get();
    if (date != 0) {
     int year = date / 10000; int month = (date / 100) - (year * 100); if(month==0){month=1;} int day = date - (year * 10000) - (month * 100); if(day==0){day=30;}
     Legend_Text+=day.ToString()+" "+H_Localization.GetTextLang("month"+month.ToString())+" "+year.ToString()+":\n"+
                 H_Localization.GetTextLang(Legend_Event.SCR[k].param_str[0]).Replace('#','\n')+"\n\n";
    }
   }
  }
  Legend_Describe.text = Legend_Text;
  string olo = Legend_Describe.text.Replace("{","<color=#c90000>");
  olo = olo.Replace("}","</color>");
  Legend_Describe.text = olo;
  Legend_Describe.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = -6.0f;
 }

 public void Legend_refresh() {
  SelectorDownMenu.transform.position = Btn_Lege.transform.position;
  SelectorLINE_legend.gameObject.SetActive(false);

  if (!Legend.activeSelf) {
   Legend_Page = 0;
   Task.SetActive(false);
   Legend.SetActive(true);
   Goods.SetActive(false);
   Status.SetActive(false);
   Statistic.SetActive(false);
  }

  Legend_next.gameObject.SetActive(false);
  Legend_pages_out.gameObject.SetActive(Legend_Page > 0);
  Legend_prev.gameObject.SetActive(Legend_Page > 0);
  Legend_Image.gameObject.SetActive(false);

  for (int ik = 0; ik < Legend_List.Length; ik++) {
   Legend_List[ik].gameObject.SetActive(false);
  }

  int minLox = 0;

  foreach (NewEvent EVS in Events.Singletone.NewEventsList) {
   if (EVS.IS_LEGEND && EVS.ENABLE.Get() != 0) {
    bool printQwest = false;
    for (int ik = 0; ik < EVS.EXE.Get(); ik++) {
     if (EVS.SCR[ik].cmd == 9 && EVS.SCR[ik].param_journ_save != null) {
      printQwest = true;
      break;
     }
    }
    if (printQwest) {
     if (minLox - Legend_Page * 10 >= 0 && minLox - Legend_Page * 10 < 10) {
      Legend_List[minLox - Legend_Page * 10].SetActive(true);
      Legend_List[minLox - Legend_Page * 10].GetComponent<Text>().text = H_Localization.GetTextLang(EVS.NAME);

      OnThisPage[minLox - Legend_Page * 10] = EVS;
     }
     minLox++;

     if (minLox - Legend_Page * 10 > 10) {
      Legend_next.gameObject.SetActive(true);
      Legend_pages_out.gameObject.SetActive(true);
     }
    }
   }
  }

  Legend_pages_out.text = H_Localization.GetTextLang("page") + " " + (Legend_Page + 1).ToString() + "/" + ((minLox - 1 + 10) / 10).ToString();
  if(Legend_List[0].activeSelf){LegendClick(0);}
 }

 public void Legend_next_act() {
  Legend_Page++;
  Legend_refresh();
 }

 public void Legend_prev_act() {
  Legend_Page--;
  Legend_refresh();
 }
 ////////////////////////////////////////////////////////
 public GameObject Goods;
 public GameObject[] Goods_List;
 public Button Goods_next;
 public Button Goods_prev;
 public Text Goods_pages_out;
 public GameObject[] Goods_Tovars;

 public static int Goods_Page=0;
 static int[] TovarList = new int[9];
 
 public int Goods_ShowType = 0;
 static Tovar[] FullList = new Tovar[0];
 static string[] FullListTownList = new string[0];

 public void Goods_refresh() {
  SelectorDownMenu.transform.position = Btn_Immu.transform.position;

  Goods_next.gameObject.SetActive(false);
  Goods_prev.gameObject.SetActive(Goods_Page > 0);
  Goods_pages_out.gameObject.SetActive(Goods_Page > 0);

  Task.SetActive(false);
  Legend.SetActive(false);
  Goods.SetActive(true);
  Status.SetActive(false);
  Statistic.SetActive(false);
  Task_describe.SetActive(false);

  for (int ik = 0; ik < Goods_Tovars.Length; ik++) {
   Goods_Tovars[ik].gameObject.SetActive(false);
  }

  SelectorLINE_goods.gameObject.SetActive(true);
  SelectorLINE_goods.localPosition = new Vector3(0, Goods_List[Goods_ShowType].GetComponent<RectTransform>().localPosition.y - 8.0f, 0);

  int minLox = 0;

  if (Goods_ShowType == 2) {
    for (int ik = 0; ik < FullListTownList.Length; ik++) {
    FullListTownList[ik] = string.Empty;
    }
   foreach (NewEvent EVS in Events.Singletone.NewEventsList) {
    if (EVS.SaveIndex >= 500 && EVS.SaveIndex <= 6000) {
     int scrLen=ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, EVS.SaveIndex);
     if (scrLen > 0) {
      for (int ik = 0; ik < EVS.SCR[0].param_tovar.Length; ik++) {
       if (EVS.SCR[0].param_tovar[ik]._Type != AWE_global.SlotType.Team_Abordage &&
           EVS.SCR[0].param_tovar[ik]._Type != AWE_global.SlotType.Team_Canon &&
           EVS.SCR[0].param_tovar[ik]._Type != AWE_global.SlotType.Team_Parus) {
        int Idx = -1;
        for (int jk=0; jk<FullList.Length; jk++) {
         if(FullList[jk]._ID==EVS.SCR[0].param_tovar[ik]._ID){ Idx=jk; break; }
         Idx=-1;
        }
        if (Idx >= 0) {
         if (string.IsNullOrEmpty(FullListTownList[Idx])) { FullListTownList[Idx] = H_Localization.GetTextLang("YouCanBuyHere") + "\n\n"; } FullListTownList[Idx] += H_Localization.GetTextLang(EVS.NAME) + "\n";
        } else {
         int Local = FullList.Length; System.Array.Resize<Tovar>(ref FullList, Local+1); System.Array.Resize<string>(ref FullListTownList, Local + 1);
         FullList[Local] = EVS.SCR[0].param_tovar[ik];
         FullListTownList[Local] = H_Localization.GetTextLang("YouCanBuyHere") + "\n\n"; FullListTownList[Local] += H_Localization.GetTextLang(EVS.NAME) + "\n";
        }
       }
      }
     }
    }
   }
    
    
   for (int ik = 0; ik < FullList.Length; ik++) {
    if (ik - Goods_Page * 9 >= 0 && ik - Goods_Page * 9 < 9) {
     TovarList[minLox - Goods_Page * 9] = FullList[ik]._SysIndex;
     Goods_Tovars[minLox - Goods_Page * 9].gameObject.SetActive(true);
     ConfigPanel.SetIconTovar(FullList[ik],Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(1).GetComponent<Image>(),true);
     Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(FullList[ik]._ID);
     if (Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text.Length > 16) {
      Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text.Remove(16) + "...";
     }
    }
    minLox++;
    if (minLox - Goods_Page * 9 > 9) {
     Goods_next.gameObject.SetActive(true);
     Goods_pages_out.gameObject.SetActive(true);
    }
   }
  }else{
   for (int ik = 0; ik < ConfigPanel.Unvrs_item_Towar.Length; ik++) {
    if (ConfigPanel.Unvrs_item_Count[ik].Get() > 0 && ConfigPanel.Unvrs_item_Towar[ik].Get()>=0) {
     if (Goods_ShowType == 0 && ConfigPanel.Unvrs_item_Where[ik].Get() == 0 || Goods_ShowType == 1 && ConfigPanel.Unvrs_item_Where[ik].Get() > 0) {
      Tovar ActiveTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[ik].Get()).GetComponent<Tovar>();
      if (ActiveTovar._Type != AWE_global.SlotType.Case_color &&
          ActiveTovar._Type != AWE_global.SlotType.decor_aura &&
          ActiveTovar._Type != AWE_global.SlotType.decor_bort &&
          ActiveTovar._Type != AWE_global.SlotType.decor_nose &&
          ActiveTovar._Type != AWE_global.SlotType.decor_patch &&
          ActiveTovar._Type != AWE_global.SlotType.decor_water &&
          ActiveTovar._Type != AWE_global.SlotType.XP_poin &&
          ActiveTovar._Type != AWE_global.SlotType.SHIP &&
          ActiveTovar._Type != AWE_global.SlotType.Team_Abordage &&
          ActiveTovar._Type != AWE_global.SlotType.Team_Canon &&
          ActiveTovar._Type != AWE_global.SlotType.Team_Parus &&
          ActiveTovar._Type != AWE_global.SlotType.Team_wunded &&
          ActiveTovar._Type != AWE_global.SlotType.Officer_Abordage &&
          ActiveTovar._Type != AWE_global.SlotType.Officer_Canon &&
          ActiveTovar._Type != AWE_global.SlotType.Officer_Parus &&
          ActiveTovar._Type != AWE_global.SlotType.Herb &&
          ActiveTovar._Type != AWE_global.SlotType.Flag &&
          ActiveTovar._Type != AWE_global.SlotType.Fraction &&
          ActiveTovar._IconID >= 0) {
       if (minLox - Goods_Page * 9 >= 0 && minLox - Goods_Page * 9 < 9) {
        TovarList[minLox - Goods_Page * 9] = ik;
        Goods_Tovars[minLox - Goods_Page * 9].gameObject.SetActive(true);
        ConfigPanel.SetIconTovar(ActiveTovar,Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(1).GetComponent<Image>(),true);
        Goods_Tovars[minLox - Goods_Page * 9].transform.GetChild(0).GetComponent<Text>().text = ConfigPanel.Unvrs_item_Count[ik].Get().ToString();
       }
       minLox++;
       if (minLox - Goods_Page * 9 > 9) {
        Goods_next.gameObject.SetActive(true);
        Goods_pages_out.gameObject.SetActive(true);
       }
     
      }
     }
    }
   }
  }

  Goods_pages_out.text = H_Localization.GetTextLang("page") + " " + (Goods_Page + 1).ToString() +"/"+ ((minLox-1+9) / 9).ToString();
 }

 void Push_Goods_Show_Descr(){
  ConfigPanel.Singleton.HideEquipmentDialog();
  ConfigPanel.Singleton.RefreshAllSlotsIcons();
 }

 public  void Pop_Goods_Show_Descr(){
  if(NEW_UI_aditional.singletne.UI_Journal.activeSelf){
   ConfigPanel.Singleton.PopBackActionMobile();
  }
 }

 public void Goods_Show_Descr(int localTT) {
  ConfigPanel.Singleton.PushBackActionMobile(Push_Goods_Show_Descr);
  if (Goods_ShowType == 2) {
   Tovar ActiveTovar = FullList[Goods_Page * 9 + localTT];
   int count_towar = 0;
   ConfigPanel.TowIndex = TovarList[localTT];
   ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, ActiveTovar, null, null, null, null, null,
                                   -1, -1, -1, -1, -1, -1, false, false, false, false, false,true, false, false, false,
                                   true, false, false, AWE_global.SlotType.NONE, false, false, false, count_towar);
   ConfigPanel.Singleton.DescribeParam_1.text = string.Empty;
   ConfigPanel.Singleton.DescribeParam_title.text = string.Empty;
   ConfigPanel.Singleton.Describe.text = FullListTownList[Goods_Page * 9 + localTT];
  }else{
   Tovar ActiveTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[TovarList[localTT]].Get()).GetComponent<Tovar>();
   int count_towar = ConfigPanel.Unvrs_item_Count[TovarList[localTT]].Get();
   ConfigPanel.TowIndex = TovarList[localTT];
   ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, ActiveTovar, null, null, null, null, null,
                                   -1, -1, -1, -1, -1, -1, false, false, false, false, false,true, false, false, false,
                                   true, false, false, AWE_global.SlotType.NONE, false, false, false, count_towar);
  }
 }

 public void Goods_next_act() {
  Goods_Page++;
  Goods_refresh();
 }

 public  void Goods_prev_act() {
  Goods_Page--;
  Goods_refresh();
 }
 ////////////////////////////////////////////////////////
 public void Goods_category(int choose) {
  Goods_ShowType = choose;
  Goods_Page = 0;
  Goods_refresh();
 }

 ////////////////////////////////////////////////////////
 public GameObject Status;
 public Text[] Status_StatePoints;
 public Text[] Status_StateName;
 public Image[] Status_Flags;
 public Slider[] Status_Progress;

 public Color Col_ALAY;
 public Color Col_FRND;
 public Color Col_NEUT;
 public Color Col_ENEM;
 public Color Col_WARS;

 public void Status_Refresh() {
  SelectorDownMenu.transform.position = Btn_Frac.transform.position;
  int maxx = -100000;
  int Loc = -1;

  Task.SetActive(false);
  Legend.SetActive(false);
  Goods.SetActive(false);
  Status.SetActive(true);
  Statistic.SetActive(false);
  Task_describe.SetActive(false);

  bool[] forcheck = new bool[9];
  for (int ik = 0; ik<9; ik++) {
   if (ik != 1) {
    forcheck[ik] = false;
   }
  }

  for (int ik = 0; ik < 9; ik++) {
   if (ik != 1) {
    maxx = -800000;
    Loc = -1;
    for (int jk = 0; jk < 9; jk++) {
     if (jk != 1) {
      if (Fractions.Frac2Player[jk].Get() >= maxx) {
       if (!forcheck[jk]) {
        maxx = Fractions.Frac2Player[jk].Get();
        Loc = jk;
       }
      }
     }
    }
    forcheck[Loc] = true;
    if (Loc == -1) { Loc = ik; }

    int SSS = Fractions.Frac2Player[Loc].Get();
    if (Fractions.Frac2Player[Loc].Get() > 0) {
     Status_StatePoints[ik].text = "+"+SSS.ToString();
    } else {
     Status_StatePoints[ik].text = SSS.ToString();
    }
    Status_Progress[ik].value = SSS;
    Vector3 tmpPos = Status_StatePoints[ik].transform.localPosition;
    tmpPos.x = -147.8f;
    tmpPos.y -= 0.002f;
    Status_Flags[Loc].transform.localPosition = tmpPos + new Vector3(0, -0.021f, 0);


    int FR = Fractions.Frac2Player[Loc].Get();
    if (FR < -750) {
     Status_StateName[ik].color = ((Col_WARS + Color.black * 2) * 0.334f);
    } else {
     if (FR < -250) {
      Status_StateName[ik].color = ((Col_ENEM + Color.black * 2) * 0.334f);
     } else {
      if (FR < 0) {
       Status_StateName[ik].color = ((Col_NEUT + Color.black * 2) * 0.334f);
      } else {
       if (FR < 500) {
        Status_StateName[ik].color = ((Col_FRND + Color.black * 2) * 0.334f);
       } else {
        Status_StateName[ik].color = ((Col_ALAY + Color.black * 2) * 0.334f);
       }
      }
     }
    }
    Color Cool = Color.white;
    if (FR < -750) {
     Cool = Col_WARS;
    } else {
     if (FR < -250) {
      Cool = Col_ENEM;
     } else {
      if (FR < 0) {
       Cool = Col_NEUT;
      } else {
       if (FR < 500) {
        Cool = Col_FRND;
       } else {
        Cool = Col_ALAY;
       }
      }
     }
    }
    Status_Progress[ik].transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Cool;



    if (Fractions.Frac2Player[Loc].Get() < -750) {
     Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate1");
    } else {
     if (Fractions.Frac2Player[Loc].Get() < -500) {
      Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate2");
     } else {
      if (Fractions.Frac2Player[Loc].Get() < -250) {
       Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate3");
      } else {
       if (Fractions.Frac2Player[Loc].Get() < 0) {
        Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate4");
       } else {
        if (Fractions.Frac2Player[Loc].Get() < 250) {
         Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate5");
        } else {
         if (Fractions.Frac2Player[Loc].Get() < 500) {
          Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate6");
         } else {
          if (Fractions.Frac2Player[Loc].Get() < 750) {
           Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate7");
          } else {
           Status_StateName[ik].text = H_Localization.GetTextLang("frac_rate8");
          }
         }
        }

       }
      }
     }
    }

   }
  }
 }////////////////////////////////////////////////////////
 public GameObject Statistic;
 public Text[] Statistic_Text;
 public static int_z Stat_Distance_Passed;
 public static int_z Stat_Done_Qwests;
 public static int_z Stat_Done_Legends;
 public static int_z Stat_SummarGold;
 public static int_z Stat_SummarTrade;
 public static int_z Stat_Canonballs;
 public static int_z Stat_CanonballsMiss;
 public static int_z Stat_Kills;
 public static int_z Stat_Lose;
 public static int_z Stat_Abordaged;
 public static int_z Stat_Abordaged_fail;
 public static int_z Stat_Escape;
 public static int_z Stat_Kills_Towers;
 public static int_z Stat_Kills_Monstr;

 public void Statistic_Refresh() {
  SelectorDownMenu.transform.position = Btn_Stat.transform.position;
 
  Task.SetActive(false);
  Legend.SetActive(false);
  Goods.SetActive(false);
  Status.SetActive(false);
  Statistic.SetActive(true);

  float QweryProcent=0;
  for (int ik = 0; ik < NewGlobalMap.FogOfWar.Length; ik++){if(NewGlobalMap.FogOfWar[ik].color.a<0.65f) {QweryProcent++;}}
  QweryProcent /= 512.0f;
  QweryProcent *= 100;

  Statistic_Text[0].text = Stat_Distance_Passed.Get().ToString();
  Statistic_Text[1].text = Mathf.RoundToInt(QweryProcent)+"%";
  Statistic_Text[2].text = Stat_Done_Qwests.Get().ToString();
  Statistic_Text[3].text = Stat_Done_Legends.Get().ToString();
  Statistic_Text[4].text = Stat_SummarGold.Get().ToString();
  Statistic_Text[5].text = Stat_SummarTrade.Get().ToString();
  Statistic_Text[6].text = Stat_Canonballs.Get().ToString();
  if(Stat_Canonballs.Get()!=0){
  Statistic_Text[7].text = Mathf.RoundToInt((100.0f/Stat_Canonballs.Get()) * Stat_CanonballsMiss.Get()).ToString() + "%";
  }else{  Statistic_Text[7].text = "0%";}
  Statistic_Text[8].text = Stat_Kills.Get().ToString();
  Statistic_Text[9].text = Stat_Lose.Get().ToString();
  Statistic_Text[10].text = Stat_Abordaged.Get().ToString();
  Statistic_Text[11].text = Stat_Abordaged_fail.Get().ToString();
  Statistic_Text[12].text = Stat_Escape.Get().ToString();
  Statistic_Text[13].text = Stat_Kills_Towers.Get().ToString();
  Statistic_Text[14].text = Stat_Kills_Monstr.Get().ToString();
 }
//////////////////////////////// репутация


 static public int hawk = 0;
 static public int ram = 0;
 static public int spider = 0;
 static public int rabbit = 0;
 static public int snake = 0;

 public Button[] ReputationICONS;
 public Text[] Reputation_Percent;

 public Text Reputation_Desc;

 static public int_z HAWK_far_shoot;
 static public int_z RAM_hits;
 static public int_z SPIDER_knipp_canonb;
 static public int_z SNAKE_pois_canonb;

 void Awake(){
  singletone = this;
  Recalc_Reputation();
 }

 public void ShowDescribe(int num){
  Reputation_Desc.text = H_Localization.GetTextLang("Rep_"+num.ToString()+"_title")+"\n"+H_Localization.GetTextLang("Rep_"+num.ToString());
  string olo = Reputation_Desc.text.Replace("{","<color=#c90000>");
  olo = olo.Replace("}","</color>");
  Reputation_Desc.text = olo;  
 }

 public void Recalc_Reputation(){

  if (Stat_Canonballs.Get() != 0) {hawk = Mathf.RoundToInt(((HAWK_far_shoot.Get() * 4.0f) / Stat_Canonballs.Get())*100);} else { hawk = 0; }

  if (Stat_Kills.Get() != 0) { ram = Mathf.RoundToInt(((RAM_hits.Get() * 3.0f) / Stat_Kills.Get())*100); } else { ram = 0; }

  if (Stat_Canonballs.Get() != 0) { spider = Mathf.RoundToInt(((SPIDER_knipp_canonb.Get() * 3.0f) / Stat_Canonballs.Get())*100); } else { spider = 0; }

  if (Stat_Kills.Get() != 0) { rabbit = Mathf.RoundToInt(((Stat_Escape.Get() * 3.0f) / Stat_Kills.Get())*0.5f*100); } else { rabbit = 0; }

  if (Stat_Canonballs.Get() != 0) { snake = Mathf.RoundToInt(((SNAKE_pois_canonb.Get() * 3.0f) / Stat_Canonballs.Get())*100); } else { snake = 0; }

   Reputation_Percent[0].text = hawk.ToString() + "%";
   Reputation_Percent[1].text = ram.ToString() + "%";
   Reputation_Percent[2].text = spider.ToString() + "%";
   Reputation_Percent[3].text = rabbit.ToString() + "%";
   Reputation_Percent[4].text = snake.ToString() + "%";

   ReputationICONS[0].interactable = (hawk >= 100);
   ReputationICONS[1].interactable = (ram >= 100);
   ReputationICONS[2].interactable = (spider >= 100);
   ReputationICONS[3].interactable = (rabbit >= 100);
   ReputationICONS[4].interactable = (snake >= 100);

 }

  void Start(){if(NewGlobalMap.FogOfWar[0]==null){NewGlobalMap.singletone.gameObject.SetActive(true);}}


  public static NewEvent EveCurr;

  public HelpContentData HelpData;

  void Update(){

    if (Legend.activeSelf){
     if (www!=null && ExeSpriteSetuped==false && www.isDone) {
      ExeSpriteSetuped = true;
      Legend_Image_sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
      Legend_Image.sprite = Legend_Image_sprite;
      Legend_Image.gameObject.SetActive(true);
     }
    }

    if (NEW_UI_aditional.singletne.UI_Journal.activeSelf) {
     if (H_input.Down[0]) {
      swiped = false;
     }

     if (H_input.delta[0].x > 0.12f && Mathf.Abs(H_input.delta[0].y) < 0.05f && !swiped) {
      if (Task.activeSelf && Task_next.gameObject.activeSelf) { Task_next_ACT(); }
      if (Legend.activeSelf && Legend_next.gameObject.activeSelf) { Legend_next_act(); }
      if (Goods.activeSelf && Goods_next.gameObject.activeSelf) { Goods_next_act(); }
      swiped = true;
     }

     if (H_input.delta[0].x < -0.12f && Mathf.Abs(H_input.delta[0].y) < 0.05f && !swiped) {
      if (Task.activeSelf && Task_prev.gameObject.activeSelf) { Task_prev_ACT(); }
      if (Legend.activeSelf && Legend_prev.gameObject.activeSelf) { Legend_prev_act(); }
      if (Goods.activeSelf && Goods_prev.gameObject.activeSelf) { Goods_prev_act(); }
      swiped = true;
     }
    }
  }

  bool swiped = false;

    public void OnTaskMakeActiveValueChanged(bool isOn)
    {
      if (currentTaskIndex != -1)
      {
        OnThisPage[currentTaskIndex].ShowOnMap = isOn;
      }
      
    }
}
