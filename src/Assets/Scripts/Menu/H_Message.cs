/*
 * Modal message window with up to three buttons, plus a floating popup text and a scrollable help
 * panel. Each ShowMessage overload opens the single instance, pushes it on the GUI window stack,
 * turns '#' in the localised text into line breaks, sets which buttons are visible with localised
 * labels, and scrolls to the top a frame later. A button click closes the window and then runs
 * either the one-shot int callback, which gets the button index or -1 from the locker, or the
 * static delegate for that button. All state sits in static fields and on the instance set in
 * Awake, so opening a new message replaces the handlers of the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class H_Message : BaseWindow
{
    /// <summary>
    /// These values match the indices the int callback receives: 0 to 2 from Act_Btn_1 to Act_Btn_3
    /// and -1 from LockerMobileOnClick.
    /// </summary>
    public enum ButtonType
    {
        BackButton      = -1,
        FirstButton     = 0,
        SecondButton    = 1,
        ThirdButton     = 2
    }

    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private HelpContentMobile helpContentPrefab;
    [SerializeField]
    private RectTransform view;

    public static H_Message singletone = null;
    public Text MessageText;
    public Button[] Btns;
    public GameObject MsgWin;
    public H_UI_popup_text MsgPopupPrefab;
    public static bool Inited = false;
    /// <summary>
    /// Overwritten only by the ShowMessage overloads that take them; the callback overload does not
    /// touch them.
    /// </summary>
    public static H_Core.H_delegate _BtnFunc1 = null;
    public static H_Core.H_delegate _BtnFunc2 = null;
    public static H_Core.H_delegate _BtnFunc3 = null;
    public static H_Core.H_delegate _BackFunc = null;
    /// <summary>
    /// Set only by the callback overload; it takes priority over the static delegates and is
    /// cleared before being invoked, so it fires at most once.
    /// </summary>
    private System.Action<int> _callback = null;
    private HelpContentMobile helpContent;

    public override void Open()
    {
        windowBody.SetActive(true);
    }

    public override void Hide(){}

    /// <summary>
    /// Pops the window stack and restores the plain text layout that ShowHelpMessage changes:
    /// message text visible again, help content destroyed, view height back to 300.
    /// </summary>
    public override void Close()
    {
        windowBody.SetActive(false);
        GUIWindowsController.Instance.Pop();

        MessageText.gameObject.SetActive(true);
        if (helpContent)
            Destroy(helpContent.gameObject);
        view.sizeDelta = new Vector2(view.sizeDelta.x, 300);
    }

    public void Act_Btn_1()
    {
        // Close runs before the handler, so a handler that opens a new message is not hidden or
        // popped by this click.
        Close();
        if (_callback != null)
        {
            // Copied to a local and cleared before the call, so a callback that opens another
            // callback message keeps its new callback.
            System.Action<int> callback = _callback;
            _callback = null;
            callback(0);
        }
        else if (_BtnFunc1 != null)
            _BtnFunc1();
    }
    public void Act_Btn_2()
    {
        Close();
        if (_callback != null)
        {
            System.Action<int> callback = _callback;
            _callback = null;
            callback(1);
        }
        else if (_BtnFunc2 != null)
            _BtnFunc2();
    }
    public void Act_Btn_3()
    {
        Close();
        if (_callback != null)
        {
            System.Action<int> callback = _callback;
            _callback = null;
            callback(2);
        }
        else if (_BtnFunc3 != null)
            _BtnFunc3();
    }

    public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, string Btn_3, H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null, H_Core.H_delegate BtnFunc3 = null)
    {
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, false);
        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

		_BtnFunc1 = BtnFunc1;
        _BtnFunc2 = BtnFunc2;
        _BtnFunc3 = BtnFunc3;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(true);
        singletone.Btns[2].gameObject.SetActive(true);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
        singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
        singletone.Btns[2].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_3, Btn_3);

        CheckActButtonsMobile();
        
        singletone.StartCoroutine(singletone.ScrollUp());
    }

    public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null)
    {
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, false);
        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        _BtnFunc1 = BtnFunc1;
        _BtnFunc2 = BtnFunc2;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(true);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
        singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);

        CheckActButtonsMobile();
        
        singletone.StartCoroutine(singletone.ScrollUp());
    }

	/// <summary>
	/// The callback receives 0 or 1 for the two buttons and -1 from the locker; the static
	/// delegates stay as they were.
	/// </summary>
	public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, System.Action<int> callback)
	{
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, false);
		singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');
		
		singletone._callback = callback;
		
		singletone.Btns[0].gameObject.SetActive(true);
		singletone.Btns[1].gameObject.SetActive(true);
		singletone.Btns[2].gameObject.SetActive(false);

		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
		
		CheckActButtonsMobile();
		
		singletone.StartCoroutine(singletone.ScrollUp());
	}

	public static void ShowMessage(string MsgText, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
    {
        Debug.Log("msg_called");
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, false);
        singletone.MessageText.text = H_Localization.GetTextLang(MsgText, MsgText).Replace('#', '\n');

        _BtnFunc1 = BtnFunc1;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(false);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);

        CheckActButtonsMobile();

        singletone.StartCoroutine(singletone.ScrollUp());
    }

    /// <summary>
    /// Every text is localised and followed by a newline, then the final newline is removed: ["A",
    /// "B"] becomes "A\nB\n" and then "A\nB".
    /// </summary>
    public static void ShowMessage(IEnumerable<string> MsgTexts, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
    {
        Debug.Log("msg_called");
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, false);
        StringBuilder fullMsgTexts = new StringBuilder();
        foreach (string m in MsgTexts)
            fullMsgTexts.Append(H_Localization.GetTextLang(m, m).Replace('#', '\n') + '\n');
        singletone.MessageText.text = fullMsgTexts.Remove(fullMsgTexts.Length - 1, 1).ToString();

        _BtnFunc1 = BtnFunc1;

        singletone.Btns[0].gameObject.SetActive(true);
        singletone.Btns[1].gameObject.SetActive(false);
        singletone.Btns[2].gameObject.SetActive(false);

        singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);

        CheckActButtonsMobile();

        singletone.StartCoroutine(singletone.ScrollUp());
    }

    /// <summary>
    /// Independent of the window: it does not open it or touch the window stack, only instantiates
    /// the popup prefab and passes it the text, colour, parent and position.
    /// </summary>
    public static void ShowPopupMessage(string text, Color textColor, Transform parent, Vector3 localPosition)
    {
        H_UI_popup_text popupText;
        popupText = Instantiate(singletone.MsgPopupPrefab);
        popupText.Show(text, textColor, parent, localPosition);
    }

    /// <summary>
    /// Hides the message text and all three buttons, clears _BtnFunc1, instantiates the help
    /// content under content and raises the view to 440; Close reverses each of these.
    /// </summary>
    public static void ShowHelpMessage(HelpContentData helpContentData)
    {
        singletone.Open();
        GUIWindowsController.Instance.Push(singletone, false);
        singletone.MessageText.gameObject.SetActive(false);
        _BtnFunc1 = null;
        singletone.Btns[0].gameObject.SetActive(false);
        singletone.Btns[1].gameObject.SetActive(false);
        singletone.Btns[2].gameObject.SetActive(false);
        
        singletone.helpContent = Instantiate(singletone.helpContentPrefab);
        singletone.helpContent.transform.SetParent(singletone.content, false);
        singletone.helpContent.SetData(helpContentData);

        CheckActButtonsMobile();
        singletone.view.sizeDelta = new Vector2(singletone.view.sizeDelta.x, 440);

        singletone.StartCoroutine(singletone.ScrollUp());
    }

    /// <summary>
    /// FindLastIndex gives the index of the last active button. When that is 0 only the first
    /// button is showing, and it is hidden too, so one-button messages show no button at all.
    /// Example: [active, inactive, inactive] gives 0 and the button is hidden; with nothing active
    /// it gives -1 and nothing changes.
    /// </summary>
    private static void CheckActButtonsMobile()
    {
        int lastActBtn = System.Array.FindLastIndex(singletone.Btns, (Button b) => b.gameObject.activeSelf ); //возвращает индекс найденного елемента соответствующего условию
        if (lastActBtn == 0)
            singletone.Btns[0].gameObject.SetActive(false);
    }

    /// <summary>
    /// With a callback set, closes the window and reports -1. Otherwise it invokes the first
    /// button's onClick listeners, which also runs when CheckActButtonsMobile has hidden that
    /// button.
    /// </summary>
    public void LockerMobileOnClick()
    {
		if (_callback != null)
        {
            Close();
            System.Action<int> callback = _callback;
            _callback = null;
            callback(-1);
        }
        else
            Btns[0].onClick.Invoke();
    }

    void Awake()
    {
        singletone = this;
    }

    /// <summary>
    /// Waits one frame after the content changes, then sets the normalized position to 1, the top
    /// of the scroll area.
    /// </summary>
    IEnumerator ScrollUp()
    {
        yield return null;
        scrollRect.verticalNormalizedPosition = 1;
    }
}
