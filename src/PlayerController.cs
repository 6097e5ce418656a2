/*
 * Controls the player body through its Rigidbody. StartLevel sets up the level chosen in
 * GlobalInfo, FixedUpdate turns touch and keyboard input into velocity, and Update handles
 * turning, side blocking and steering clips. OnGUI draws markers over visible TargetMan objects,
 * and collisions with the Plane keep the shared groundFlag current. The buttons either freeze the
 * scene through FadeInScreen and restore it through FadeOutScreen, or reload GamePlay, whose Start
 * runs StartLevel again. KillScript shares the same slider, gameState and groundFlag.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Length in seconds of a run burst after RunPlayer.
    /// </summary>
    private const float runSeconds = 0.7f;

    public GameObject[] levelSets;
    public Transform[] playerStartPositions;

    public Transform scorePos1;
    public Transform scorePos2;
    public GameObject swimmanScorePos;
    public GameObject boatmanScorePos;
    public GameObject yachtmanScorePos;
    public GameObject beachmanScorePos;
    public GameObject housemanScorePos;

    public UILabel swimmanScore;
    public UILabel boatmanScore;
    public UILabel yachtmanScore;
    public UILabel beachmanScore;
    public UILabel housemanScore;

    public TouchController myTouchController;
    public GameObject uiControlls;
    public GameObject pauseWin;
    public GameObject exitWin;
    public GameObject FailedWin;

    public UILabel LevelLabel;

    public Animation playerAnimation;

    public GameObject waterParticle;

    public UISlider timeSlider;

    public AudioClip playerVoice;
    public AudioSource gameAudioSource;
    public AudioClip breakSound;

    public Texture2D TargetTexture;
    Vector2 enemyTargetSize;
    GameObject[] objs;
    Vector3 screenPos;

    float steer;
    float speed;

    float DistanceSee = 5000;

    public float forwardSpeed = 800.0f;
    public float forwardRunSpeed = 3500.0f;

    private bool jumpFlag = false;
    private bool runFlag = false;

    private float currRunSeconds = runSeconds;

    public GameObject CongratWin;
    public GameObject fadePlane;

    CharacterController charact;
    private Vector3 dir = new Vector3(0, 0, 0);

    RaycastHit hit;

	void Start ()
	{
        // Marker size follows screen width only, e.g. 1280 px wide with a 64x64 texture gives
        // 1280*64*0.0006 ≈ 49 px per side.
        enemyTargetSize.x = Screen.width * TargetTexture.width * 0.0006f;
        enemyTargetSize.y = Screen.width * TargetTexture.height * 0.0006f;

	    StartLevel();
	}

    public void StartLevel()
    {
        HZInterstitialAd.show("default");

        GameGlobalInfo.GlobalInfo.gameState = GameGlobalInfo.GlobalInfo.enumGameState.Ingame;
        GameGlobalInfo.GlobalInfo.groundFlag = false;
        if (GameGlobalInfo.GlobalInfo.soundFlag)
        {
            AudioListener.volume = 1.0f;
            gameAudioSource.Play();
        }

        // Time.timeScale survives scene loads and is 0 after a pause or result window, so this
        // reset is what lets a reloaded GamePlay run again.
        Time.timeScale = 1.0f;
        timeSlider.value = 1.0f;
        myTouchController.gameObject.SetActive(true);
        uiControlls.SetActive(true);

        fadePlane.renderer.material.color = Color.Lerp(Color.clear, Color.black,
            0.0f);

        // selLevelNo picks both the level object and the start transform, so both arrays need an
        // entry for every level number used.
        levelSets[GameGlobalInfo.GlobalInfo.selLevelNo].SetActive(true);
        transform.position = playerStartPositions[GameGlobalInfo.GlobalInfo.selLevelNo].position;
        transform.localRotation = playerStartPositions[GameGlobalInfo.GlobalInfo.selLevelNo].rotation;

        // Each branch shows labels for the kinds with a nonzero target in GlobalInfo's tables,
        // placing the first at scorePos1 and the second at scorePos2; the final else serves level
        // 4, whose house label keeps its scene position.
        if (GameGlobalInfo.GlobalInfo.selLevelNo == 0)
        {
            swimmanScorePos.transform.position = scorePos1.position;
            boatmanScorePos.transform.position = scorePos2.position;
            swimmanScorePos.gameObject.SetActive(true);
            boatmanScorePos.gameObject.SetActive(true);
            swimmanScore.text = GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
            boatmanScore.text = GameGlobalInfo.GlobalInfo.boatmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
        }
        else if (GameGlobalInfo.GlobalInfo.selLevelNo == 1)
        {
            swimmanScorePos.transform.position = scorePos1.position;
            beachmanScorePos.transform.position = scorePos2.position;
            swimmanScorePos.gameObject.SetActive(true);
            beachmanScorePos.gameObject.SetActive(true);
            swimmanScore.text = GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
            beachmanScore.text = GameGlobalInfo.GlobalInfo.beachmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
        }
        else if (GameGlobalInfo.GlobalInfo.selLevelNo == 2)
        {
            swimmanScorePos.transform.position = scorePos1.position;
            yachtmanScorePos.transform.position = scorePos2.position;
            swimmanScorePos.gameObject.SetActive(true);
            yachtmanScorePos.gameObject.SetActive(true);
            swimmanScore.text = GameGlobalInfo.GlobalInfo.swimmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
            yachtmanScore.text = GameGlobalInfo.GlobalInfo.yachtmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
        }
        else if (GameGlobalInfo.GlobalInfo.selLevelNo == 3)
        {
            yachtmanScorePos.transform.position = scorePos1.position;
            yachtmanScorePos.gameObject.SetActive(true);
            yachtmanScore.text = GameGlobalInfo.GlobalInfo.yachtmanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
        }
        else
        {
            housemanScorePos.gameObject.SetActive(true);
            housemanScore.text = GameGlobalInfo.GlobalInfo.housemanKills[GameGlobalInfo.GlobalInfo.selLevelNo]
                + " / 0";
        }

        timeSlider.value = 1.0f;
        // A currTimes of 40 makes KillScript drain the full slider in 40 seconds.
        GameGlobalInfo.GlobalInfo.currTimes = GameGlobalInfo.GlobalInfo.initTimeLimit;

        StartCoroutine("LevelNumShow");
    }

    void FixedUpdate()
    {
        if (GameGlobalInfo.GlobalInfo.gameState == GameGlobalInfo.GlobalInfo.enumGameState.LevelEnd)
            return;

        steer = myTouchController.GetAxis("Horizontal");
        speed = myTouchController.GetAxis("Vertical");

        KeyboardInput();

        if (runFlag)
        {
            // The run lasts runSeconds of scaled time; on the step after the countdown reaches 0
            // or below, the walk clip returns to normal speed and the countdown is reset for the
            // next run.
            if (currRunSeconds > 0)
            {
                currRunSeconds -= Time.deltaTime;
            }
            else
            {
                playerAnimation.CrossFade("PlayerWalk");
                playerAnimation["PlayerWalk"].speed = 1;
                runFlag = false;
                currRunSeconds = runSeconds;
            }
        }

        // Water spray shows only while there is stick input and the body is off the ground.
        if ((speed == 0 && steer == 0) || GameGlobalInfo.GlobalInfo.groundFlag)
        {
            waterParticle.SetActive(false);
        }
        else
        {
            waterParticle.SetActive(true);
        }

        // A jump always moves forward at the full speed of the current mode, ignoring the stick; a
        // run with a neutral stick still moves at forwardRunSpeed, while a backward stick reverses
        // it.
        if (jumpFlag)
        {
            if (runFlag)
                rigidbody.velocity = transform.forward * forwardRunSpeed;
            else
                rigidbody.velocity = transform.forward * forwardSpeed;
        }
        else if (runFlag)
        {
            if (speed == 0)
                speed = 1.0f;
            rigidbody.velocity = transform.forward * forwardRunSpeed * speed;
        }
        else
        {
            // Normal swimming scales with the stick, e.g. vertical 0.5 gives 400 units along
            // forward, and -0.5 moves backward at the same rate.
            rigidbody.velocity = transform.forward * forwardSpeed * speed;
        }
    }

	void Update () 
	{
        Vector3 origin = transform.position;
        Vector3 dir = transform.TransformDirection(Vector3.right);
        // A Block_R object within 2 units to the local right pushes the body back along -forward
        // at 3 units per second and skips turning for that frame; this check also runs after the
        // level ends.
        if (Physics.Raycast(origin, dir, out hit, 2))
        {
            if (hit.collider.tag == "Block_R")
            {
                transform.Translate(-Vector3.forward * 3.0f * Time.deltaTime);
                return;
            }
        }

        if (GameGlobalInfo.GlobalInfo.gameState == GameGlobalInfo.GlobalInfo.enumGameState.LevelEnd)
            return;

        // Steering clips are chosen only when not jumping, running or eating; beyond ±0.7 on the
        // horizontal axis the turn clips play, otherwise the walk clip plays.
        if (!jumpFlag && !runFlag && GameGlobalInfo.GlobalInfo.gameState == GameGlobalInfo.GlobalInfo.enumGameState.Ingame
            && !playerAnimation.IsPlaying("Eat"))
        {
            if (steer < -0.7)
            {
                playerAnimation.CrossFade("LeftRound");
            }
            else if (steer > 0.7)
            {
                playerAnimation.CrossFade("RightRound");
            }
            else
            {
                playerAnimation.CrossFade("PlayerWalk");
            }
        }
        // RotateAroundLocal takes radians, so a full steer of 1 turns about 57 degrees per second.
        transform.RotateAroundLocal(Vector3.up, Time.deltaTime * steer);
	}

    void OnGUI()
    {
        if (GameGlobalInfo.GlobalInfo.gameState != GameGlobalInfo.GlobalInfo.enumGameState.Ingame)
            return;

        objs = GameObject.FindGameObjectsWithTag("TargetMan");
        for (int i = 0; i < objs.Length; i++)
        {
            if (!objs[i])
                continue;
            dir = (objs[i].transform.position - transform.position).normalized;
            float dot = Vector3.Dot(dir, transform.forward);

            // A dot of 0.5 or more keeps targets within 60 degrees of the body's facing; the
            // camera check below keeps points within 120 degrees of the camera's forward.
            if (dot >= 0.5f)
            {
                float distance = Vector3.Distance(objs[i].transform.position,
                transform.position);

                if (DistanceSee > distance)
                {
                    if (objs[i].gameObject != null)
                    {
                        dir = (objs[i].transform.position -
                            Camera.main.camera.transform.position).normalized;
                        dot = Vector3.Dot(dir, Camera.main.camera.transform.forward);
                        if (dot > -0.5f)
                        {
                            screenPos = Camera.main.camera.WorldToScreenPoint(objs[i].transform.position);

                            // Screen y grows upward but GUI y grows downward, hence Screen.height
                            // - y; the rect is centred horizontally and ends at the target's
                            // point, so the marker sits above it.
                            GUI.DrawTexture(
                            new Rect(screenPos.x - enemyTargetSize.x / 2,
                            Screen.height - screenPos.y - enemyTargetSize.y,
                            enemyTargetSize.x, enemyTargetSize.y),
                            TargetTexture);
                        }
                    }
                }
            }
        }
    }

    public void RunPlayer()
    {
        if (timeSlider.value <= 0)
            return;

        // Speed 7 on the walk clip plays it as a fast run; FixedUpdate sets it back to 1 when the
        // run ends.
        runFlag = true;
        playerAnimation.CrossFade("PlayerWalk");
        playerAnimation["PlayerWalk"].speed = 7;
    }

    public void Jump()
    {
        // Jumping is refused while already jumping, while grounded on the Plane, or when no time
        // is left.
        if (!jumpFlag & !GameGlobalInfo.GlobalInfo.groundFlag && timeSlider.value > 0)
            StartCoroutine(JumpAction());
    }

    IEnumerator LevelNumShow()
    {
        LevelLabel.text = "Level " + (GameGlobalInfo.GlobalInfo.selLevelNo + 1);
        LevelLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        LevelLabel.gameObject.SetActive(false);
    }

    IEnumerator JumpAction()
    {
        jumpFlag = true;
        playerAnimation.CrossFade("Jump");
        // The jump state lasts exactly the Jump clip's length, in scaled time.
        yield return new WaitForSeconds(playerAnimation.GetClip("Jump").length);
        playerAnimation.CrossFade("PlayerWalk");
        jumpFlag = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Building")
        {
            gameAudioSource.PlayOneShot(breakSound);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Touching the Plane unfreezes rotation and sets groundFlag, which blocks jumping and
        // water effects here and in KillScript; OnCollisionExit undoes both.
        if (collision.gameObject.tag == "Plane")
        {
            rigidbody.freezeRotation = false;
            GameGlobalInfo.GlobalInfo.groundFlag = true;
        }
        else if (collision.gameObject.tag == "Building")
        {
            gameAudioSource.PlayOneShot(breakSound);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Plane")
        {
            rigidbody.freezeRotation = true;
            GameGlobalInfo.GlobalInfo.groundFlag = false;
        }
    }

    public void OnPlayerVoice()
    {
        if (timeSlider.value <= 0)
            return;

        gameAudioSource.PlayOneShot(playerVoice);
    }

    /// <summary>
    /// selLevelNo is static and survives the reload, so Replay and Retry restart the same level and
    /// NextLevel loads the following one.
    /// </summary>
    public void Replay()
    {
        pauseWin.SetActive(false);
        Application.LoadLevel("GamePlay");
    }
    public void Retry()
    {
        FailedWin.SetActive(false);
        Application.LoadLevel("GamePlay");
    }
    public void NextLevel()
    {
        CongratWin.SetActive(false);
        // CongratWin is shown only for level indexes below 4, so on this path the increment stays
        // within 0 to 4.
        GameGlobalInfo.GlobalInfo.selLevelNo++;
        Application.LoadLevel("GamePlay");
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void GamePause()
    {
        HZInterstitialAd.show("default");
        // Freezes time and hides the controls before showing the pause window; GameResume reverses
        // this through FadeOutScreen.
        FadeInScreen();
        pauseWin.SetActive(true);
    }
    public void GameResume()
    {
        pauseWin.SetActive(false);
        FadeOutScreen();
    }
    void FadeInScreen()
    {
        Time.timeScale = 0f;
        myTouchController.gameObject.SetActive(false);
        uiControlls.SetActive(false);
        // Lerp at 0.7 yields black at alpha 0.7, and FadeOutScreen's Lerp at 0 makes the plane
        // fully clear.
        fadePlane.renderer.material.color = Color.Lerp(Color.clear, Color.black,
        0.7f);
        gameAudioSource.Stop();
    }
    void FadeOutScreen()
    {
        Time.timeScale = 1.0f;
        myTouchController.gameObject.SetActive(true);
        uiControlls.SetActive(true);
        fadePlane.renderer.material.color = Color.Lerp(Color.clear, Color.black,
        0.0f);
        // Music restarts only when sound is on, matching the menu's setting.
        if (GameGlobalInfo.GlobalInfo.soundFlag)
            gameAudioSource.Play();
    }
    public void LoadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void ShowExit()
    {
        pauseWin.SetActive(false);
        exitWin.SetActive(true);
    }
    public void quitYesButtonPress()
    {
        Application.Quit();
    }
    public void quitNoButtonPress()
    {
        // The exit window is reached from the paused state, so declining resumes play.
        FadeOutScreen();
        exitWin.SetActive(false);
    }

    void KeyboardInput() 
    {
        // The up arrow and Escape keys do the same as the run and pause buttons.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            RunPlayer();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GamePause();
        }
        // Digit keys 1 to 5 load the matching level index directly, and 6 works only when there
        // are more than five level sets; GetKey fires on every step the key is held.
        if (Input.GetKey(KeyCode.Alpha1))
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 0;
            Application.LoadLevel("GamePlay");
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 1;
            Application.LoadLevel("GamePlay");
        }
        if (Input.GetKey(KeyCode.Alpha3))
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 2;
            Application.LoadLevel("GamePlay");
        }
        if (Input.GetKey(KeyCode.Alpha4))
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 3;
            Application.LoadLevel("GamePlay");
        }
        if (Input.GetKey(KeyCode.Alpha5))
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 4;
            Application.LoadLevel("GamePlay");
        }
        if (Input.GetKey(KeyCode.Alpha6) && levelSets.Length > 5)
        {
            GameGlobalInfo.GlobalInfo.selLevelNo = 5;
            Application.LoadLevel("GamePlay");
        }
    } 
}
