/*
 * Shows a tooltip popup while the element is held down. A press starts a half-second delay that
 * ignores time scale. After the delay, a view is built from localized text and measured one frame
 * later. It is placed on the chosen side of the element, kept on screen, and grown out from the
 * element's centre. Releasing cancels any pending delay, shrinks the popup back into the element
 * and destroys it.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopupInfoMobile
    : RectTransformMonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum PopupPositions
    { Top, Bottom, Left, Right }

    [SerializeField]
    private PopupPositions position;

    [SerializeField]
    private string[] textLocalizationKeys;

    public string[] TextLocalizationKeys
    {
        get { return this.textLocalizationKeys; }
        set { this.textLocalizationKeys = value; }
    }

    private const float AnimationTime = 0.25f;
    /// <summary>
    /// True between press and release. ShowPopup checks it, so a release before the delay ends
    /// shows nothing.
    /// </summary>
    private bool isDown = false;
    private PopupInfoViewMobile view;

    protected override void Awake()
    {
        base.Awake();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.isDown = true;

        // Ignoring time scale keeps the delay running while the game runs at time scale zero.
        LeanTween.delayedCall(this.gameObject, 0.5f, () =>
        {
            StartCoroutine(this.ShowPopup());
        }).setIgnoreTimeScale(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isDown)
        {
            this.isDown = false;
            // Re-enables the Selectable, which waits one frame. LeanTween.cancel drops the delay
            // if it has not fired yet.
            StartCoroutine(this.SetSelectableEnabled(true));
            this.HidePopup();
            LeanTween.cancel(this.gameObject); 
        }
    }

    /// <summary>
    /// Disabling happens at once, while enabling waits one frame first. Does nothing when the
    /// object has no Selectable.
    /// </summary>
    private IEnumerator SetSelectableEnabled(bool enabled)
    {
        var selectable = this.GetComponent<Selectable>();
        if (selectable)
        {
            if (enabled)
            {
                yield return null;
            }
            selectable.enabled = enabled;
        }
    }

    private IEnumerator ShowPopup()
    {
        if (this.isDown)
        {
            StartCoroutine(this.SetSelectableEnabled(false));

            this.view = Instantiate(NEW_UI_aditional.singletne.PopupInfoViewMobilePrefab);

            var textBuilder = new StringBuilder();
            // Joins each key's localized text with newlines, with none after the last: two keys
            // give "A\nB".
            for (int i = 0; i < this.textLocalizationKeys.Length; i++)
            {
                textBuilder.Append(H_Localization.GetTextLang(this.textLocalizationKeys[i]));
                if (i < this.textLocalizationKeys.Length - 1)
                {
                    textBuilder.Append('\n');
                }
            }
            this.view.Text = TextFormatting.FormatGameText(textBuilder.ToString());

            // The view is hidden by alpha instead of being deactivated, so its layout still builds
            // and can be measured after the next frame.
            this.view.Visible = false;
            this.view.transform.SetParent(NEW_UI_aditional.singletne.transform, false);
            
            var targetXPos = 0f;
            var targetYPos = 0f;

            yield return null;

            var viewRect = this.view.VisibleArea.gameObject.GetWorldRect();
            var viewRectHalfSize = viewRect.size/2;

            this.view.Visible = true;
            this.view.transform.localScale = Vector3.zero;

            var gameObjectRect = this.gameObject.GetWorldRect();
            var camera = H_UI_Resizer.singletone.CameraUI;

            this.view.transform.position = gameObjectRect.center;

            // Centres the popup on the element along one axis, clamped to a 10-unit margin inside
            // the screen. On the other axis it sits 10 units past the element's edge.
            switch (this.position)
            {
                case PopupPositions.Top:
                case PopupPositions.Bottom:
                {
                    var left = camera.WorldToScreenPoint(new Vector2
                        (gameObjectRect.center.x - viewRectHalfSize.x, 0)).x;

                    // Edges are tested in screen pixels through the UI camera, and corrections are
                    // made in world space. Example: if the left edge lands at -20 pixels, the
                    // popup's left edge moves to the screen's left plus 10.
                    if (left < 0)
                    {
                        targetXPos = camera.ScreenToWorldPoint(Vector2.zero).x + viewRectHalfSize.x + 10;
                    }
                    else
                    {
                        var right = camera.WorldToScreenPoint(new Vector2
                            (gameObjectRect.center.x + viewRectHalfSize.x, 0)).x;
                        if (right > Screen.width)
                        {
                            targetXPos = camera.ScreenToWorldPoint(new Vector2
                                (Screen.width, 0)).x - viewRectHalfSize.x - 10;
                        }
                        else
                        {
                            targetXPos = gameObjectRect.center.x;
                        }
                    }

                    // Top places the popup's bottom edge 10 above the element; Bottom places its
                    // top edge 10 below.
                    targetYPos = this.position == PopupPositions.Top
                        ? gameObjectRect.yMax + viewRectHalfSize.y + 10
                        : gameObjectRect.yMin - viewRectHalfSize.y - 10;

                    break;
                }

                case PopupPositions.Left:
                case PopupPositions.Right:
                {
                    var bottom = camera.WorldToScreenPoint(new Vector2
                        (0, gameObjectRect.center.y - viewRectHalfSize.y)).y;

                    if (bottom < 0)
                    {
                        targetYPos = camera.ScreenToWorldPoint(Vector2.zero).y + viewRectHalfSize.y + 10;
                    }
                    else
                    {
                        var top = camera.WorldToScreenPoint(new Vector2
                            (0, gameObjectRect.center.y + viewRectHalfSize.y)).y;
                        if (top > Screen.height)
                        {
                            targetYPos = camera.ScreenToWorldPoint(new Vector2
                                (0, Screen.height)).y - viewRectHalfSize.y - 10;
                        }
                        else
                        {
                            targetYPos = gameObjectRect.center.y;
                        }
                    }

                    targetXPos = this.position == PopupPositions.Right
                       ? gameObjectRect.xMax + viewRectHalfSize.x + 10
                       : gameObjectRect.xMin - viewRectHalfSize.x - 10;

                    break;
                }
            }

            var targetPosition = new Vector2(targetXPos, targetYPos);

            LeanTween.scale(this.view.gameObject, Vector3.one, AnimationTime).setIgnoreTimeScale(true);
            LeanTween.move(this.view.gameObject, targetPosition, AnimationTime).setIgnoreTimeScale(true);
        }
    }

    /// <summary>
    /// Cancels running tweens first so the show animation cannot fight this one. The view is
    /// destroyed once it has shrunk back to the element's centre.
    /// </summary>
    private void HidePopup()
    {
        if (this.view)
        {
            LeanTween.cancel(this.view.gameObject);

            LeanTween.scale(this.view.gameObject, Vector3.zero, AnimationTime).setIgnoreTimeScale(true);

            LeanTween.move(this.view.gameObject, this.gameObject.GetWorldRect().center, AnimationTime)
                         .setIgnoreTimeScale(true)
                         .setOnComplete(() =>
                         {
                             Destroy(this.view.gameObject);
                         });
        }
    }
}
