/*
 * Review prompt view that picks its background sprite from a text value and reports back through
 * finishedCallback from each of its three buttons. OK records progress and the review flag, then
 * opens a store page; Close and No only play a sound.
 */
using UnityEngine;
using System;

public class ReviewViewController : BaseViewController
{
    /// <summary>
    /// Invoked after any button press if set; null is skipped.
    /// </summary>
    public Action finishedCallback;
    public UISprite bgSprite;

    public ReviewViewController()
        : base()
    {

    }

    /// <summary>
    /// Only the exact string "0" selects bg_window; any other text, including an empty string,
    /// selects bg_window2.
    /// </summary>
    public void Init(string text)
    {
        if (text == "0")
        {
            bgSprite.spriteName = "bg_window";
        }
        else
        {
            bgSprite.spriteName = "bg_window2";
        }
    }

    public void OnOkButton()
    {
        Debug.Log("ok");
        // Prefs are written and saved before the store page opens and before the callback runs.
        PPPlayerPrefs.SetStageRelease(41);
        PlayerPrefs.SetInt(Config.REVIEW, 1);
        PPPlayerPrefs.SetStageRelease(61);
        PlayerPrefs.Save();
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
        if(finishedCallback != null)
        {
            finishedCallback();
        }
    }

    public void OnCloseButton()
    {
        Debug.Log("close");
        SoundManager.instance.SEPlay(SEType.xxxx);
        if (finishedCallback != null)
        {
            finishedCallback();
        }
    }

    public void OnNoButton()
    {
        Debug.Log("no");
        SoundManager.instance.SEPlay(SEType.xxxx);
        if (finishedCallback != null)
        {
            finishedCallback();
        }
    }
}
