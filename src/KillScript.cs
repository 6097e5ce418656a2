/*
 * Handles the player's trigger hits during a level. Eating a person updates per-kind counters and
 * labels, adds time to the shared slider and checks the level's kill targets, while buildings and
 * decks only play sounds or effects. Update drains the slider and, once it empties during plain
 * swimming, starts the failure sequence. Meeting every target calls Congrat a second later. Both
 * endings set the shared state to LevelEnd, which stops further kills here and stops
 * PlayerController movement.
 */
using System.Collections;
using UnityEngine;

public class KillScript : MonoBehaviour
{
    public PlayerController playerCtl;
    public GameObject uiControlls;
    public TouchController myTouchController;

    /// <summary>
    /// Per-kind eaten counts, capped at the current level's targets by ShowKillScore.
    /// </summary>
    int deadSwimmans = 0;
    int deadBoatmans = 0;
    int deadYachtmans = 0;
    int deadBeachmans = 0;
    int deadHousemans = 0;

    public ParticleSystem bloodPaticle;
    public ParticleSystem killWaterPaticle;
    public ParticleSystem deckPaticle;

    public GameObject CongratWin;
    public GameObject lastCongratWin;
    public GameObject fadePlane;

    public AudioSource whaleAudio;
    public AudioSource killAudioSrc;

    public UILabel congswimScoreLabel;
    public UILabel lastCongswimScoreLabel;

    public GameObject FailedWin;
    public UISlider timeSlider;

    int score;

    private bool killWhileFlag = false;

    public AudioClip breakSound;
    public AudioClip deaManVoice;
    public AudioClip deaWomanVoice;
    ManScript manScript;

    void Start()
    {

    }

    void Update()
    {
        // Failed sets LevelEnd before its first yield, so this branch starts it only once, and
        // only while the PlayerWalk clip is playing.
        if (timeSlider.value <= 0 && GameGlobalInfo.GlobalInfo.gameState == GameGlobalInfo.GlobalInfo.enumGameState.Ingame
            && playerCtl.playerAnimation.animation.IsPlaying("PlayerWalk"))
        {
            StartCoroutine("Failed");
        }
        else
        {
            // With currTimes set to 40 by PlayerController, a full slider of 1 drains in 40
            // seconds of scaled time; a timeScale of 0 stops the drain.
            timeSlider.value -= Time.deltaTime / GameGlobalInfo.GlobalInfo.currTimes;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (GameGlobalInfo.GlobalInfo.gameState == GameGlobalInfo.GlobalInfo.enumGameState.LevelEnd)
            return;

        if (col.gameObject.tag == "SwimMan" || col.gameObject.tag == "SwimWoman"
            || col.gameObject.tag == "BoatMan" || col.gameObject.tag == "BoatWoman"
            || col.gameObject.tag == "YachtMan" || col.gameObject.tag == "YachtWoman"
            || col.gameObject.tag == "BeachMan" || col.gameObject.tag == "BeachWoman"
            || col.gameObject.tag == "HouseMan" || col.gameObject.tag == "HouseWoman")
        {
            // Moving backward (negative vertical axis) lets the body pass without being eaten.
            if (myTouchController.GetAxis("Vertical") < 0)
                return;

            playerCtl.playerAnimation.Play("Eat");
            playerCtl.playerAnimation["Eat"].speed = 2.2f;

            // The five male tags get the male voice clip and the five female tags get the other
            // clip.
            if (col.gameObject.tag == "SwimMan" || col.gameObject.tag == "BoatMan"
                || col.gameObject.tag == "YachtMan" || col.gameObject.tag == "BeachMan"
                || col.gameObject.tag == "HouseMan")
            {
                whaleAudio.PlayOneShot(deaManVoice);
            }
            else
            {
                whaleAudio.PlayOneShot(deaWomanVoice);
            }

            if (!GameGlobalInfo.GlobalInfo.groundFlag)
            {
                killWaterPaticle.Play();
            }
            bloodPaticle.Play();

            StartCoroutine("SetKillFlag");

            // The assignment is tested through UnityEngine.Object's bool conversion. The kill
            // counts only while the man child is still active, so a repeated trigger on an eaten
            // person is not counted twice; colliders without ManScript always count.
            if (manScript = col.GetComponent<ManScript>())
            {
                if (manScript.man.activeSelf)
                    ShowKillScore(col.gameObject.tag);
                manScript.man.SetActive(false);
            }
            else
            {
                ShowKillScore(col.gameObject.tag);
            }
            col.gameObject.SetActive(false);

            // With a deltaTime of 0.02 s and timeLimit 15, each kill adds 0.3, i.e. 12 s of the 40
            // s bar.
            timeSlider.value += Time.deltaTime * GameGlobalInfo.GlobalInfo.timeLimit;

            // Every counter must reach its target, and kinds with target 0 pass at once, so level
            // 3 needs only its 8 yacht kills.
            if (deadSwimmans >= GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                && deadBoatmans >= GameGlobalInfo.GlobalInfo.boatmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                && deadYachtmans >= GameGlobalInfo.GlobalInfo.yachtmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                && deadBeachmans >= GameGlobalInfo.GlobalInfo.beachmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                && deadHousemans >= GameGlobalInfo.GlobalInfo.housemanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
            {
                // LevelEnd blocks further kills and movement during the one-second wait before
                // Congrat.
                GameGlobalInfo.GlobalInfo.gameState = GameGlobalInfo.GlobalInfo.enumGameState.LevelEnd;
                Invoke("Congrat", 1.0f);
            }
        }
        else if (col.gameObject.tag == "Building")
        {
            whaleAudio.PlayOneShot(breakSound);
        }
        else if (col.gameObject.tag == "Deck")
        {
            whaleAudio.PlayOneShot(breakSound);
            deckPaticle.Play();
            // The deck stays visible for 0.4 s after the hit, while its sound and particles start.
            StartCoroutine(BreakDeck(col.gameObject));
        }
    }

    IEnumerator BreakDeck(GameObject coll)
    {
        yield return new WaitForSeconds(0.4f);
        coll.SetActive(false);
    }

    void FadeInScreen()
    {
        Time.timeScale = 0;
        myTouchController.gameObject.SetActive(false);
        uiControlls.SetActive(false);
        // Lerp at 0.7 gives black at alpha 0.7 over the scene; timeScale 0 freezes physics, the
        // slider drain and scaled waits.
        fadePlane.renderer.material.color = Color.Lerp(Color.clear, Color.black,
        0.7f);
        whaleAudio.Stop();
    }

    void ShowKillScore(string deadTag)
    {
        // Labels read "target / count", e.g. the second swimmer on level 1 shows "5 / 2"; the
        // swimmer label is rewritten on every swimmer kill, the other labels only when their count
        // grows.
        if (deadTag == "SwimMan" || deadTag == "SwimWoman")
        {
            if (deadSwimmans < GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
                deadSwimmans += 1;
            playerCtl.swimmanScore.text = GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / " + deadSwimmans.ToString();
        }
        else if (deadTag == "BoatMan" || deadTag == "BoatWoman")
        {
            if (deadBoatmans < GameGlobalInfo.GlobalInfo.boatmanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
            {
                deadBoatmans += 1;
                playerCtl.boatmanScore.text = GameGlobalInfo.GlobalInfo.boatmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / " + deadBoatmans.ToString();
            }
        }
        else if (deadTag == "YachtMan" || deadTag == "YachtWoman")
        {
            if (deadYachtmans < GameGlobalInfo.GlobalInfo.yachtmanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
            {
                deadYachtmans += 1;
                playerCtl.yachtmanScore.text = GameGlobalInfo.GlobalInfo.yachtmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / " + deadYachtmans.ToString();
            }
        }
        else if (deadTag == "BeachMan" || deadTag == "BeachWoman")
        {
            if (deadBeachmans < GameGlobalInfo.GlobalInfo.beachmanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
            {
                deadBeachmans += 1;
                playerCtl.beachmanScore.text = GameGlobalInfo.GlobalInfo.beachmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / " + deadBeachmans.ToString();
            }
        }
        else
        {
            // Only the house tags reach this branch, since OnTriggerEnter passes just the ten
            // person tags.
            if (deadHousemans < GameGlobalInfo.GlobalInfo.housemanKills[GameGlobalInfo.GlobalInfo.selLevelNo])
            {
                deadHousemans += 1;
                playerCtl.housemanScore.text = GameGlobalInfo.GlobalInfo.housemanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / " + deadHousemans.ToString();
            }
        }
    }
    public void IncreaseScore()
    {

    }

    IEnumerator Failed()
    {
        // Shows an interstitial ad, ends the level and plays the death clip, then waits 3 s of
        // scaled time before freezing the scene and showing the failure window.
        HZInterstitialAd.show("default");
        GameGlobalInfo.GlobalInfo.gameState = GameGlobalInfo.GlobalInfo.enumGameState.LevelEnd;
        playerCtl.playerAnimation.Play("Death");
        yield return new WaitForSeconds(3.0f);
        FadeInScreen();
        FailedWin.SetActive(true);
    }
    void Congrat()
    {
        Time.timeScale = 0f;
        HZInterstitialAd.show("default");
        FadeInScreen();
        // Level index 4 is the last one, so it gets the final window and no unlock.
        if (GameGlobalInfo.GlobalInfo.selLevelNo == 4)
        {
            lastCongratWin.SetActive(true);
        }
        else
        {
            // Raises the saved MaxLevel only when the next index is higher, e.g. winning level 1
            // with 3 saved leaves 3.
            if (GameGlobalInfo.GlobalInfo.getMaxLevel() < GameGlobalInfo.GlobalInfo.selLevelNo + 1)
            {
                PlayerPrefs.SetInt("MaxLevel", GameGlobalInfo.GlobalInfo.selLevelNo + 1);
            }
            CongratWin.SetActive(true);
        }
    }

    IEnumerator SetKillFlag()
    {
        killWhileFlag = true;
        yield return new WaitForSeconds(1.0f);
        killWhileFlag = false;
    }
}
