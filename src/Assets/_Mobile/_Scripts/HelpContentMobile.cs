/*
 * Turns a HelpContentData into a vertical list of HelpPanel instances and separators under
 * verticalPanel, in row order. Each row's image and text are shown only when set, and an added
 * horizontal or vertical layout group arranges them. Disabling the component destroys everything
 * it built.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpContentMobile : RectTransformMonoBehaviour
{
    [SerializeField]
    private HelpPanel helpPanelPrefab;
    [SerializeField]
    private RectTransform helpPanelSeparatorPrefab;
    [SerializeField]
    private VerticalLayoutGroup verticalPanel;

    private const float HelpPanelSpacing = 10f;

    public void SetData(HelpContentData data)
    {
        foreach (var dataRow in data.DataRows)
        {
            // Separators go before and after a row as its flags ask, so adjacent rows can produce
            // two separators in a row.
            if (dataRow.ShowTopSeparator)
                AddSeparator();
            var newPanel = Instantiate(helpPanelPrefab);
            newPanel.gameObject.SetActive(true);
            newPanel.transform.SetParent(verticalPanel.transform, false);
            if (dataRow.ImageSprite)
            {
                newPanel.Image.sprite = dataRow.ImageSprite;
                // Min and preferred sizes both take the row's size, so the layout can't shrink the
                // image below it.
                newPanel.ImageLE.preferredWidth = newPanel.ImageLE.minWidth = dataRow.ImageSize.x;
                newPanel.ImageLE.preferredHeight = newPanel.ImageLE.minHeight = dataRow.ImageSize.y;
            }
            else
                newPanel.Image.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(dataRow.TextLocId))
                newPanel.Text.text = TextFormatting.FormatGameText(H_Localization.GetTextLang(dataRow.TextLocId, string.Empty));
            else
                newPanel.Text.gameObject.SetActive(false);
            // Horizontal rows put the image beside left-aligned text. Vertical rows stack them
            // centered. Both use 10 units of spacing.
            if (dataRow.IsHorizontal)
            {
                var layoutGroup = newPanel.gameObject.AddComponent<HorizontalLayoutGroup>();
                layoutGroup.childForceExpandWidth = layoutGroup.childForceExpandHeight = false;
                layoutGroup.spacing = HelpPanelSpacing;
                newPanel.Text.alignment = TextAnchor.MiddleLeft;
                layoutGroup.childAlignment = TextAnchor.MiddleLeft;
            }
            else
            {
                var layoutGroup = newPanel.gameObject.AddComponent<VerticalLayoutGroup>();
                layoutGroup.childForceExpandWidth = layoutGroup.childForceExpandHeight = false;
                layoutGroup.spacing = HelpPanelSpacing;
                newPanel.Text.alignment = TextAnchor.MiddleCenter;
                layoutGroup.childAlignment = TextAnchor.MiddleCenter;
            }
            if (dataRow.ShowBottomSeparator)
                AddSeparator();
        }
    }

    private void OnDisable()
    {
        // Destroy takes effect at frame end, so the loop still visits every child.
        for (var i = 0; i < verticalPanel.transform.childCount; i++)
        {
            Destroy(verticalPanel.transform.GetChild(i).gameObject);
        }
    }

    private void AddSeparator()
    {
        var newSeparator = Instantiate(helpPanelSeparatorPrefab);
        newSeparator.gameObject.SetActive(true);
        newSeparator.SetParent(verticalPanel.transform, false);
    }
}
