/*
 * Keeps a scroll view's content sized to its text each frame. On enable, it resets the scroll
 * position, and whenever the tutorial back button is not interactable it turns off scrolling and
 * the slider and centres the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentResizer : MonoBehaviour
{
    public  RectTransform TextArea_getfrom;
    public  RectTransform ContentArea_set;
    public  GameObject Slider;
    public  RectTransform ScrollArea;
   
    void Update()
    {
        // Text y is set to -height / 1.7 and the content height to text + 180; for example, 340 of
        // text gives y = -200 and a content height of 520.
        TextArea_getfrom.anchoredPosition = new Vector2(0, -TextArea_getfrom.rect.height / 1.7f);
        if (ContentArea_set != null)
            ContentArea_set.sizeDelta = new Vector2(ContentArea_set.rect.width, TextArea_getfrom.rect.height + 180);
        else if (!ScrollArea.GetComponent<ScrollRect>().vertical)
            transform.localPosition = new Vector3(0, -270, 0);

    }



    void OnEnable()
    {
        transform.localPosition = new Vector3(0, -270, 0);
        Slider.SetActive(true);

        if (ScrollArea.gameObject != null)
        {
            ScrollArea.anchoredPosition = new Vector2(0, -11);// чтобы подном проскроллило когда новый проект
            ScrollArea.GetComponent<ScrollRect>().vertical = true;// чтобы подном проскроллило когда новый проект
        }
        TextArea_getfrom.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        // The condition holds whenever BackBTN is not interactable, whether or not NewTutorial is
        // active.
        if ((H_InterfacePresetup.singletone.NewTutorial.gameObject.activeSelf == true && TUT.singletone.BackBTN.GetComponent<Button>().interactable == false)
            || TUT.singletone.BackBTN.GetComponent<Button>().interactable == false)
        {
            ScrollArea.GetComponent<ScrollRect>().vertical = false;
            TextArea_getfrom.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            Slider.SetActive(false);
        }
    }
}
