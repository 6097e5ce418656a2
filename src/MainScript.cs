/*
 * Runs the main menu: it applies and toggles the global sound setting, switches between the main
 * and exit panels, starts level selection and opens store pages in the browser.
 */
using UnityEngine;

public class MainScript : MonoBehaviour
{
    public GameObject MainWin;
    public GameObject ExitWin;

    public UIButton soundSprite;

    public string AppFireWorks;
    public string AppAD;
    public string AppAudio;

    void Start()
    {
        // soundFlag is a static field, so the setting carries over between scenes;
        // AudioListener.volume mutes or restores all audio at once.
        if (GameGlobalInfo.GlobalInfo.soundFlag)
        {
            AudioListener.volume = 1.0f;
            soundSprite.normalSprite = "sound";
        }
        else
        {
            AudioListener.volume = 0.0f;
            soundSprite.normalSprite = "sound off";
        }


    }

    public void LoadSelectLevel()
    {
        // Sets the shared hideBanner flag before the ad and the scene change.
        GameGlobalInfo.GlobalInfo.hideBanner = true;
        HZInterstitialAd.show("default");
        Application.LoadLevel("SelectLevel");
    }

    public void ShowExitWin()
    {
        HZInterstitialAd.show("default");
        MainWin.SetActive(false);
        ExitWin.SetActive(true);
    }
    public void PressYes()
    {
        Application.Quit();
    }
    /// <summary>
    /// Reverses ShowExitWin by showing the main panel again.
    /// </summary>
    public void PressNo()
    {
        MainWin.SetActive(true);
        ExitWin.SetActive(false);
    }
    public void PressMore()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
    public void PressRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.hungry.shark.beach.attack");
    }
    public void PressSound()
    {
        // Each press flips the shared flag and applies the matching volume and button sprite, the
        // same way Start does.
        GameGlobalInfo.GlobalInfo.soundFlag = !GameGlobalInfo.GlobalInfo.soundFlag;
        if (GameGlobalInfo.GlobalInfo.soundFlag)
        {
            AudioListener.volume = 1.0f;
            soundSprite.normalSprite = "sound";
        }
        else
        {
            AudioListener.volume = 0.0f;
            soundSprite.normalSprite = "sound off";
        }
    }
}
