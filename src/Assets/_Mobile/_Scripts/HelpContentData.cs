/*
 * Serialized help rows, each giving an image, a text localization key, the image size, the layout
 * direction and separator flags for HelpContentMobile to build panels from.
 */
using System;
using UnityEngine;

public class HelpContentData : MonoBehaviour
{
    [SerializeField]
    private HelpContentDataRow[] dataRows;

    public HelpContentDataRow[] DataRows { get { return dataRows; } }

    [Serializable]
    public class HelpContentDataRow
    {
        [SerializeField]
        private Sprite defaultImageSprite;
        [SerializeField]
        private Sprite ruImageSprite;
        [SerializeField]
        private string textLocId;
        /// <summary>
        /// Default 73 by 73 size, applied to the image's layout element.
        /// </summary>
        [SerializeField]
        private Vector2 imageSize = new Vector2(73f, 73f);
        [SerializeField]
        private bool isHorizontal;
        [SerializeField]
        private bool showTopSeparator;
        [SerializeField]
        private bool showBottomSeparator;

        /// <summary>
        /// Uses the alternative sprite only when H_Localization.LANG is 1 and that sprite is
        /// assigned. Otherwise it uses the default sprite, which may itself be unset.
        /// </summary>
        public Sprite ImageSprite { get { return H_Localization.LANG == 1 && ruImageSprite ? ruImageSprite : defaultImageSprite; } }
        public string TextLocId { get { return textLocId; } }
        public Vector2 ImageSize { get { return imageSize; } }
        public bool IsHorizontal { get { return isHorizontal; } }
        public bool ShowTopSeparator { get { return showTopSeparator; } }
        public bool ShowBottomSeparator { get { return showBottomSeparator; } }
    }
}
