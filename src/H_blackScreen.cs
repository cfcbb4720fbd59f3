/*
 * Fades a full-screen image to black, runs a callback at the fully black moment, then fades back
 * and hides itself. CallBlackScreen starts a cycle, hides the extra UI children except the three
 * fight bars, and shows the loading text. Calls made while a cycle is pending are ignored through
 * WasShown. Update drives the alpha, with ShowingPeek as the direction: false fades to black, true
 * fades out.
 */
using UnityEngine;
using UnityEngine.UI;
public class H_blackScreen : MonoBehaviour
{
  public float FadingSpeed_In, FadingSpeed_Out;

  public static H_blackScreen singletone;
  static H_Core.H_delegate LoadingMomentDLGT;

  public Image MyRender;
	public GameObject LoadingText;
  /// <summary>
  /// It starts true, so the screen's first Update fades out from whatever alpha the image has.
  /// </summary>
  public static bool ShowingPeek = true;
  static bool WasShown = false;
  public static void CallBlackScreen (H_Core.H_delegate LoadingMoment)
  {
    if (!WasShown)
    {
      WasShown = true;
      if (NEW_UI_aditional.singletne)
      {
					Transform tarns = NEW_UI_aditional.singletne.transform;
					for (int i = 0; i < tarns.childCount; i++)
					{
            // When Events.Singletone is null, every child is hidden; otherwise its three FightBAR
            // objects stay visible.
            if (Events.Singletone == null || tarns.GetChild(i).gameObject != Events.Singletone.FightBAR[0] && tarns.GetChild(i).gameObject != Events.Singletone.FightBAR[1] && tarns.GetChild(i).gameObject != Events.Singletone.FightBAR[2])
            tarns.GetChild(i).gameObject.SetActive(false);
					}
      }
    singletone.gameObject.SetActive (true);
    ShowingPeek = false;
    LoadingMomentDLGT = LoadingMoment;
    singletone.LoadingText.SetActive(true);
    }
  }

  void Update ()
  {
    if (ShowingPeek)
    {
      Color c = MyRender.color;
      H_math.FadeTF (ref c.a, 0, FadingSpeed_Out);
      MyRender.color = c;
      // Deactivating the object stops Update until the next CallBlackScreen activates it again.
      if (c.a == 0)
      {
        ShowingPeek = false;
        this.gameObject.SetActive (false);
      }
    }
    else
    {
      Color c = MyRender.color;
      H_math.FadeTF (ref c.a, 1f, FadingSpeed_In);
      MyRender.color = c;
      if (c.a == 1)
      {
				singletone.LoadingText.gameObject.SetActive(false);
        ShowingPeek = true;       
        // The callback runs before WasShown is cleared. A new call made during the fade-out sets
        // ShowingPeek to false and turns the fade back toward black.
        if (LoadingMomentDLGT != null)
          LoadingMomentDLGT ();
        WasShown = false;
      }
    }
  }
}
