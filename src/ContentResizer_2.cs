/*
 * Each frame pins the text at x -199.9 and sets the content height to the text height plus 58.
 */
using UnityEngine;

public class ContentResizer_2 : MonoBehaviour
{
    public RectTransform TextArea_getfrom;
    public RectTransform ContentArea_set;

    void Update()
    {
        TextArea_getfrom.anchoredPosition = new Vector2(-199.9f, 0);
        ContentArea_set.sizeDelta = new Vector2(ContentArea_set.rect.width, TextArea_getfrom.rect.height + 58);

    }
}
