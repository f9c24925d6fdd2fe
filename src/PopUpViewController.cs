/*
 * Popup view whose close handler plays a sound effect and asks ViewManager to hide the most
 * recently shown view.
 */
using UnityEngine;

public class PopUpViewController : BaseViewController
{
    public UILabel label;

    public PopUpViewController()
        : base()
    {

    }

    public void OnCloseButton()
    {
        Debug.Log("close");
        SoundManager.instance.SEPlay(SEType.xxxx);
        ViewManager.instance.HideView();
    }
}
