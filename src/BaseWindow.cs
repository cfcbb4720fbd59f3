/*
 * Base class for modal windows. Open shows the back-screen shield and the window body together.
 * Close hides both and pops the window controller's stack, while Hide only hides them.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    [SerializeField]
    protected GameObject backScreenShield;

    [SerializeField]
    protected GameObject windowBody;

    public virtual void Open()
    {
        this.backScreenShield.SetActive(true);
        this.windowBody.SetActive(true);
    }

    public virtual void Close()
    {
        this.backScreenShield.SetActive(false);
        this.windowBody.SetActive(false);

        GUIWindowsController.Instance.Pop();
    }

    public virtual void Hide()
    {
        this.backScreenShield.SetActive(false);
        this.windowBody.SetActive(false);
    }
}
