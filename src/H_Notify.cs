/*
 * Shows short notifications in a fixed set of UI slots, where each slot is a panel in Notify
 * paired with the icon image at the same index in NotifyIcon. AddNotify is called statically
 * through the singletone that Start assigns. It picks a slot, writes localized text and a colour
 * into the panel's fifth child Text, sets the icon, and starts a countdown in HideNotify. While a
 * countdown is positive, Update moves the panel toward its shown position; afterwards it sends the
 * panel back up and clears the icon. A slot counts as free when its panel sits above y 40 and its
 * icon is null, so Start must run before any AddNotify call.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_Notify : MonoBehaviour
{
  public static H_Notify singletone;
  public Image[] Notify;
  public Image[] NotifyIcon;
  public AudioClip NotifySound;
  public bool isAch;
  public Sprite Gold_Icon;
  public Sprite Piastr_Icon;

  [SerializeField]
  private Sprite xp_icon_pc;

  [SerializeField]
  private Sprite xp_icon_mobile;

  public Sprite XP_Icon
  {
    get
    {
      return xp_icon_mobile;
    }
  }

  public Sprite No_targ;
  public Sprite No_rain;
  public Sprite Debuf_reload;
  public Sprite Overload;
  public Sprite Escape;
  public Sprite Fire;
  public Sprite Slower;
  public Sprite Freez;
  public Sprite Poisoned;
  public Sprite Blinded;

  /// <summary>
  /// Countdowns in seconds, indexed by slot; with nine entries, Notify can hold at most nine
  /// panels.
  /// </summary>
  public static float[] HideNotify = new float[9];

  public static Vector3 wasPosition;

  /// <summary>
  /// Slot choice goes in this order: an explicit overrideSlot; then, with ReplaceSame, a visible
  /// slot already showing the same sprite, which only has its timer and text refreshed; then the
  /// first free slot. When no slot qualifies, nothing is shown and no sound plays.
  /// </summary>
  public static void AddNotify (Sprite view, float HideTime, bool ReplaceSame, string text = "", bool RotIcon = false, bool ColorRed = false, bool ColorGreen = false, int overrideSlot = -1, bool isAch = false)
  {
    int ShowingWithin = overrideSlot;
    singletone.isAch = isAch;
    if (overrideSlot == -1 && ReplaceSame)
    {
      // There is no break here, so if several visible slots show the same sprite, the last one
      // wins.
      for (int stst = 0; stst < singletone.Notify.Length; stst++)
      {
        if (singletone.NotifyIcon[stst].sprite == view)
        {
          // A y below 40 means the panel is on screen or moving in; parked panels sit at 46.
          if (singletone.Notify[stst].rectTransform.anchoredPosition.y < 40)
          {
            ShowingWithin = stst;
          }
        }
      }
    }

    Color TextColor = new Color32(255, 192, 79, 240); // yellow
    if (ColorRed)
    {
      // Two parts red plus one part yellow, scaled by a third, gives an orange-red whose alpha
      // also comes out at about 1.
      TextColor = (Color.red * 2 + Color.yellow) * 0.333f;
    }
    else if (ColorGreen)
    {
      TextColor = (Color.green * 2 + Color.yellow) * 0.333f;
    }

    if (overrideSlot != -1)
    {
      var pos = singletone.Notify[overrideSlot].rectTransform.anchoredPosition;
      // The forced slot first jumps to its parked height (46, or 150 for achievements), so Update
      // always moves it in from there.
      pos.y = 46;
      if (isAch)
      {
        pos.y = 150;
      }
      singletone.Notify[overrideSlot].rectTransform.anchoredPosition = pos;
      HideNotify[overrideSlot] = HideTime;
      singletone.Notify[overrideSlot].transform.GetChild(4).GetComponent<Text>().text = H_Localization.GetTextLang(text, text);
      singletone.Notify[overrideSlot].transform.GetChild(4).GetComponent<Text>().color = TextColor;
      singletone.NotifyIcon[overrideSlot].sprite = view;
      // RotIcon gives the icon a 270-degree turn; otherwise any earlier turn is undone.
      if (RotIcon)
        singletone.NotifyIcon[overrideSlot].transform.localRotation = Quaternion.Euler(0f, 0f, 270);
      else
        singletone.NotifyIcon[overrideSlot].transform.localRotation = Quaternion.Euler(0f, 0f, 0);

      if (singletone.NotifySound != null)
        AudioSource.PlayClipAtPoint(singletone.NotifySound, Vector3.zero, 1f);
    }
    else if (ShowingWithin != -1)
    {
      // Only the timer, text and colour are refreshed here; the sprite and rotation stay as they
      // were.
      HideNotify[ShowingWithin] = HideTime;
      singletone.Notify[ShowingWithin].transform.GetChild(4).GetComponent<Text>().text = H_Localization.GetTextLang(text, text);
      singletone.Notify[ShowingWithin].transform.GetChild(4).GetComponent<Text>().color = TextColor;

      if (singletone.NotifySound != null)
        AudioSource.PlayClipAtPoint(singletone.NotifySound, Vector3.zero, 1f);
    }
    else
    {
      for (int i = 0; i < singletone.Notify.Length; i++)
      {
        // A slot is free when it is parked above y 40 and its icon has been cleared by Update.
        if (singletone.Notify[i].rectTransform.anchoredPosition.y > 40 && singletone.NotifyIcon[i].sprite == null)
        {
          HideNotify[i] = HideTime;
          singletone.Notify[i].transform.GetChild(4).GetComponent<Text>().text = H_Localization.GetTextLang(text, text);
          singletone.Notify[i].transform.GetChild(4).GetComponent<Text>().color = TextColor;
          singletone.NotifyIcon[i].sprite = view;
          if (RotIcon)
            singletone.NotifyIcon[i].transform.localRotation = Quaternion.Euler(0f, 0f, 270);
          else
            singletone.NotifyIcon[i].transform.localRotation = Quaternion.Euler(0f, 0f, 0);

          if (singletone.NotifySound != null)
            AudioSource.PlayClipAtPoint(singletone.NotifySound, Vector3.zero, 1f);
          // Stopping after the first free slot means each call fills at most one slot.
          break;
        }
      }
    }
  }

  private void Start()
  {
    // AddNotify reaches every slot through this static reference, so calls made before Start have
    // no instance to use.
    singletone = this;
    for (int i = 0; i < Notify.Length; i++)
    {
      HideNotify[i] = 0;
      var pos = Notify[i].rectTransform.anchoredPosition;
      pos.y = 46;
      // wasPosition ends up holding the last slot's parked position.
      wasPosition = pos;
      Notify[i].rectTransform.anchoredPosition = pos;
      NotifyIcon[i].sprite = null;
    }
  }

  private void Update()
  {
    for (int i = 0; i < Notify.Length; i++)
    {
      // isAch is one shared flag, set by the latest AddNotify, so it switches the behaviour of
      // every slot at once.
      if (!singletone.isAch)
        singletone.Notify[i].rectTransform.localScale = new Vector3(1f, 1f, 1f);


      if (HideNotify[i] > 0)
      {
        // Unscaled time lets notifications expire even while the game's timeScale is zero.
        HideNotify[i] -= Time.unscaledDeltaTime;
        var pos = Notify[i].rectTransform.anchoredPosition;
        if (!singletone.isAch)
          H_math.Flow(ref pos.y, -41, 1, 2, true);
        else
        {
          // For achievements the target passed to Flow is minus half the canvas height instead of
          // -41.
          H_math.Flow(ref pos.y, -H_UI_Resizer.singletone.Canvas.GetComponent<RectTransform>().sizeDelta.y / 2, 1, 2, true);
        }
        Notify[i].rectTransform.anchoredPosition = pos;
      }
      else if (NotifyIcon[i].sprite != null)
      {
        var pos = Notify[i].rectTransform.anchoredPosition;
        float target = 46;
        if (singletone.isAch)
          target = 150;
        // Aiming at target + 1 (47 for toasts, 151 for achievements) lets y pass above target, so
        // the check below can fire, clear the icon and free the slot.
        H_math.Flow(ref pos.y, target + 1, 1, 2, true);
        if (pos.y > target)
        {
          NotifyIcon[i].sprite = null;
        }

        Notify[i].rectTransform.anchoredPosition = pos;
      }
    }
  }
}
