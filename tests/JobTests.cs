/*
 * Tests each job the game's scripts offer, then the rules those jobs rest on, driving scenes frame
 * by frame and reading the effects back. Each test builds a scene through Scenes, advances it with
 * Program.Step or Engine.Step, and checks the resulting object states. The stubs' printed lines,
 * such as ad shows, quits and store links, are checked through the captured console output.
 * Engine-wide statics like GlobalInfo, Time.timeScale, PlayerPrefs and Console's output are reset
 * in the constructor, so the tests run one at a time.
 */
using System.IO;
using System.Linq;
using GameGlobalInfo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job the scripts offer, then the rules that the jobs rest on; the engine's state is reset before each.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own writer and Lines counts
    /// only that test's output.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// Resets every global a test may change, since GlobalInfo, Time, PlayerPrefs, Input and the
    /// console are shared across tests that run one after another.
    /// </summary>
    public JobTests()
    {
        Application.LoadLevel("");
        GlobalInfo.soundFlag = true;
        GlobalInfo.hideBanner = false;
        GlobalInfo.selLevelNo = 0;
        GlobalInfo.groundFlag = false;
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        Input.ResetInputAxes();
        // The 800 by 480 size is the baseline the GUI scaling test changes; other tests assume
        // this screen.
        Screen.SetResolution(800, 480, false);
        // Redirects Console.WriteLine so the stubs' one-line reports can be counted; this is also
        // why parallel runs are disabled, as output from two tests would mix.
        System.Console.SetOut(console);
    }

    /// <summary>
    /// Counts lines that start with the prefix over everything printed since this test began, so
    /// the totals are cumulative, not per call.
    /// </summary>
    int Lines(string start) => console.ToString().Split('\n').Count(l => l.StartsWith(start));

    /// <summary>
    /// The level index must be set before the scene is built, and one step is taken so the player's
    /// start-up code has run before the caller inspects it.
    /// </summary>
    static PlayerController Level(int level)
    {
        GlobalInfo.selLevelNo = level;
        PlayerController player = Scenes.GamePlay();
        Program.Step(1);
        return player;
    }

    /// <summary>
    /// Returns the collider owners under the current level's set in hierarchy order; tests rely on
    /// that order, using index 3 for a boat that carries a ManScript rider.
    /// </summary>
    static GameObject[] People(PlayerController player) =>
        player.levelSets[GlobalInfo.selLevelNo].GetComponentsInChildren<Collider>().Select(c => c.gameObject).ToArray();

    /// <summary>
    /// Delivers a trigger entry as the physics would, adding a Collider first to objects made bare
    /// by Scenes.Make.
    /// </summary>
    static void Touch(PlayerController player, GameObject other) => player.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<Collider>());

    static KillScript Kill(PlayerController player) => player.GetComponent<KillScript>();

    [Fact]
    public void MainMenuOpensWithTheSoundSetting()
    {
        // The flag is cleared before the menu starts, so the check shows the menu reads the saved
        // setting on start rather than toggling it.
        GlobalInfo.soundFlag = false;
        MainScript menu = Scenes.MainMenu();
        Program.Step(1);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound off", menu.soundSprite.normalSprite);
    }

    [Fact]
    public void PressSoundTogglesTheSetting()
    {
        MainScript menu = Scenes.MainMenu();
        Program.Step(1);
        menu.PressSound();
        Assert.False(GlobalInfo.soundFlag);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound off", menu.soundSprite.normalSprite);
        menu.PressSound();
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound", menu.soundSprite.normalSprite);
    }

    [Fact]
    public void LoadSelectLevelHidesTheBannerShowsAnAdAndLoads()
    {
        Scenes.MainMenu().LoadSelectLevel();
        Assert.True(GlobalInfo.hideBanner);
        // Exactly one ad is printed for this transition, alongside the hidden banner.
        Assert.Equal(1, Lines("HZInterstitialAd.show"));
        Assert.Equal("SelectLevel", Application.loadedLevelName);
    }

    [Fact]
    public void ExitWindowOpensClosesAndQuits()
    {
        MainScript menu = Scenes.MainMenu();
        menu.ShowExitWin();
        Assert.Equal(1, Lines("HZInterstitialAd.show"));
        Assert.False(menu.MainWin.activeSelf);
        Assert.True(menu.ExitWin.activeSelf);
        menu.PressNo();
        Assert.True(menu.MainWin.activeSelf);
        Assert.False(menu.ExitWin.activeSelf);
        menu.PressYes();
        // Only the Yes button quits; No just swaps the two windows back.
        Assert.Equal(1, Lines("Application.Quit"));
    }

    [Fact]
    public void MoreAndRateOpenTheStore()
    {
        MainScript menu = Scenes.MainMenu();
        menu.PressMore();
        menu.PressRate();
        Assert.Equal(1, Lines("Application.OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio"));
        Assert.Equal(1, Lines("Application.OpenURL https://play.google.com/store/apps/details?id=com.samplestudio.hungry.shark.beach.attack"));
    }

    [Fact]
    public void LoadingGoesOnToGamePlay()
    {
        Scenes.Loading();
        Program.Step(1);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void GuiScalesFromTheDesignToTheScreen()
    {
        // The screen is doubled in both directions from the constructor's 800 by 480, so the
        // expected inset, offset and font size are the scaled results for a factor of two.
        Screen.SetResolution(1600, 960, false);
        GameObject root = Scenes.MainMenu().gameObject;
        Program.Step(1);
        Assert.Equal(new Rect(200, 100, 400, 200), root.GetComponentsInChildren<GUITexture>().Single().pixelInset);
        GUIText title = root.GetComponentsInChildren<GUIText>().Single();
        Assert.Equal(new Vector2(80, 40), title.pixelOffset);
        Assert.Equal(60, title.fontSize);
    }

    [Fact]
    public void LevelStartSetsTheLevelUp()
    {
        PlayerController player = Level(2);
        Assert.True(player.levelSets[2].activeSelf);
        Assert.Equal(player.playerStartPositions[2].position, player.transform.position);
        Assert.Equal(player.playerStartPositions[2].rotation, player.transform.rotation);
        Assert.True(player.timeSlider.value > 0.99f);
        Assert.Equal("Level 3", player.LevelLabel.text);
        Assert.True(player.LevelLabel.gameObject.activeSelf);
        // The level start itself shows one ad; later tests expect 2 when a win, fail or pause adds
        // a second.
        Assert.Equal(1, Lines("HZInterstitialAd.show"));
        Assert.True(player.gameAudioSource.isPlaying);
        // The level caption is hidden again within 40 frames.
        Program.Step(40);
        Assert.False(player.LevelLabel.gameObject.activeSelf);
    }

    [Fact]
    public void JoystickDrivesAndTurnsTheShark()
    {
        PlayerController player = Level(0);
        Input.SetAxis("Vertical", 0.5f);
        Input.SetAxis("Horizontal", -1);
        Program.Step(1);
        // At half forward stick the speed along world forward is 400; with the stick hard left the
        // LeftRound clip plays and the shark turns toward negative x.
        Assert.Equal(400f, Vector3.Dot(player.rigidbody.velocity, new Vector3(0, 0, 1)), 3);
        Assert.True(player.playerAnimation.IsPlaying("LeftRound"));
        Assert.True(player.transform.forward.x < 0);
        Assert.True(player.waterParticle.activeSelf);
        Input.SetAxis("Horizontal", 1);
        Program.Step(1);
        Assert.True(player.playerAnimation.IsPlaying("RightRound"));
        // Touching ground turns the water particle off on the next frame.
        GlobalInfo.groundFlag = true;
        Program.Step(1);
        Assert.False(player.waterParticle.activeSelf);
    }

    [Fact]
    public void UpArrowRunsForSevenTenths()
    {
        PlayerController player = Level(0);
        Input.SetKey(KeyCode.UpArrow, true);
        Program.Step(1);
        // Running speeds the walk clip to 7 and the forward velocity to 3500; within 40 frames
        // both return to 1 and 0.
        Assert.Equal(7f, player.playerAnimation["PlayerWalk"].speed);
        Assert.Equal(3500f, player.rigidbody.velocity.z, 3);
        Program.Step(40);
        Assert.Equal(1f, player.playerAnimation["PlayerWalk"].speed);
        Assert.Equal(0f, player.rigidbody.velocity.z);
    }

    [Fact]
    public void JumpLastsTheJumpClip()
    {
        PlayerController player = Level(0);
        player.Jump();
        Program.Step(1);
        Assert.True(player.playerAnimation.IsPlaying("Jump"));
        // The jump's forward speed is 800, and within 55 frames the walk clip plays again with the
        // velocity back at 0.
        Assert.Equal(800f, player.rigidbody.velocity.z, 3);
        Program.Step(55);
        Assert.True(player.playerAnimation.IsPlaying("PlayerWalk"));
        Assert.Equal(0f, player.rigidbody.velocity.z);
    }

    [Fact]
    public void EatingCountsAndRefills()
    {
        PlayerController player = Level(0);
        KillScript kill = Kill(player);
        GameObject[] people = People(player);
        // Starting the bar at 0.5 lets the refill be seen: one eaten swimmer raises it to 0.8.
        player.timeSlider.value = 0.5f;
        Touch(player, people[0]);
        Assert.True(player.playerAnimation.IsPlaying("Eat"));
        Assert.Equal(2.2f, player.playerAnimation["Eat"].speed);
        Assert.Same(kill.deaManVoice, kill.whaleAudio.lastOneShot);
        Assert.True(kill.bloodPaticle.isPlaying);
        Assert.True(kill.killWaterPaticle.isPlaying);
        Assert.False(people[0].activeSelf);
        // Score labels read goal then eaten count, so "3 / 1" is one of three swimmers.
        Assert.Equal("3 / 1", player.swimmanScore.text);
        Assert.Equal(0.8f, player.timeSlider.value, 3);
        Touch(player, people[1]);
        // The second person gives the woman's voice rather than the man's.
        Assert.Same(kill.deaWomanVoice, kill.whaleAudio.lastOneShot);
        GameObject rider = people[3].GetComponent<ManScript>().man;
        Touch(player, people[3]);
        // Eating a boat also hides its rider and counts it under the boat score.
        Assert.False(rider.activeSelf);
        Assert.Equal("2 / 1", player.boatmanScore.text);
    }

    [Fact]
    public void AllGoalsWinTheLevel()
    {
        PlayerController player = Level(0);
        KillScript kill = Kill(player);
        foreach (GameObject person in People(player))
            Touch(player, person);
        // Eating every person in level 0 ends the level at once.
        Assert.Equal(GlobalInfo.enumGameState.LevelEnd, GlobalInfo.gameState);
        // The congratulation window is still hidden after 45 frames and is open by 55.
        Program.Step(45);
        Assert.False(kill.CongratWin.activeSelf);
        Program.Step(10);
        Assert.True(kill.CongratWin.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // With the window open, time is paused and the fade plane is at 0.7 alpha; winning level 0
        // raises the saved maximum level to 1.
        Assert.Equal(0.7f, kill.fadePlane.renderer.material.color.a, 3);
        Assert.Equal(2, Lines("HZInterstitialAd.show"));
        Assert.Equal(1, GlobalInfo.getMaxLevel());
        player.NextLevel();
        Assert.Equal(1, GlobalInfo.selLevelNo);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void TimeOutFailsTheLevel()
    {
        PlayerController player = Level(0);
        // Twenty Engine steps drain the time bar to half, and twenty more empty it; one Program
        // step then lets the failure take effect.
        Engine.Step(20);
        Assert.Equal(0.5f, player.timeSlider.value, 2);
        Engine.Step(20);
        Program.Step(1);
        Assert.Equal(GlobalInfo.enumGameState.LevelEnd, GlobalInfo.gameState);
        Assert.True(player.playerAnimation.IsPlaying("Death"));
        // The failure shows a second ad after the one from the level start.
        Assert.Equal(2, Lines("HZInterstitialAd.show"));
        // The failed window appears between 140 and 160 frames after the failure.
        Program.Step(140);
        Assert.False(player.FailedWin.activeSelf);
        Program.Step(20);
        Assert.True(player.FailedWin.activeSelf);
        player.Retry();
        Assert.False(player.FailedWin.activeSelf);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void BuildingsAndDecksBreak()
    {
        PlayerController player = Level(0);
        Touch(player, Scenes.Make("Building"));
        Assert.Same(player.breakSound, player.gameAudioSource.lastOneShot);
        GameObject deck = Scenes.Make("Deck");
        Touch(player, deck);
        Assert.True(Kill(player).deckPaticle.isPlaying);
        // The deck stays for 19 frames and is gone by 21.
        Program.Step(19);
        Assert.True(deck.activeSelf);
        Program.Step(2);
        Assert.False(deck.activeSelf);
    }

    [Fact]
    public void GroundFreesRotation()
    {
        PlayerController player = Level(0);
        // Entering ground contact sets groundFlag and frees rotation; leaving it undoes both.
        Collision plane = new Collision(Scenes.Make("Plane"));
        player.rigidbody.freezeRotation = true;
        player.gameObject.SendMessage("OnCollisionEnter", plane);
        Assert.True(GlobalInfo.groundFlag);
        Assert.False(player.rigidbody.freezeRotation);
        player.gameObject.SendMessage("OnCollisionExit", plane);
        Assert.False(GlobalInfo.groundFlag);
        Assert.True(player.rigidbody.freezeRotation);
    }

    [Fact]
    public void TargetsAheadAreMarked()
    {
        PlayerController player = Level(0);
        // The level start draws one marker; after the target is moved behind the player the total
        // stays 1, so no marker is drawn for it.
        Assert.Equal(1, Lines("GUI.DrawTexture"));
        GameObject.FindGameObjectsWithTag("TargetMan")[0].transform.position = new Vector3(0, 0, -50);
        Program.Step(1);
        Assert.Equal(1, Lines("GUI.DrawTexture"));
    }

    [Fact]
    public void PauseWindowAndItsButtons()
    {
        PlayerController player = Level(0);
        // Escape pauses the game: time stops, the joystick is hidden, the music stops and a second
        // ad is shown.
        Input.SetKey(KeyCode.Escape, true);
        Program.Step(1);
        Assert.True(player.pauseWin.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(player.myTouchController.gameObject.activeSelf);
        Assert.False(player.gameAudioSource.isPlaying);
        Assert.Equal(2, Lines("HZInterstitialAd.show"));
        player.GameResume();
        Assert.False(player.pauseWin.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player.uiControlls.activeSelf);
        Assert.True(player.gameAudioSource.isPlaying);
        // Pausing before ShowExit means No has to restore time, the controls and the music.
        player.GamePause();
        player.ShowExit();
        Assert.True(player.exitWin.activeSelf);
        player.quitNoButtonPress();
        Assert.False(player.exitWin.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player.myTouchController.gameObject.activeSelf && player.uiControlls.activeSelf);
        Assert.True(player.gameAudioSource.isPlaying);
        // Both the Yes button and Exit quit, which gives two quit lines in total.
        player.quitYesButtonPress();
        player.Exit();
        Assert.Equal(2, Lines("Application.Quit"));
        player.LoadMainMenu();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        player.Replay();
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void PlayerVoicePlays()
    {
        PlayerController player = Level(0);
        player.OnPlayerVoice();
        Assert.Same(player.playerVoice, player.gameAudioSource.lastOneShot);
    }

    [Fact]
    public void NumberKeysLoadTheirLevel()
    {
        Level(0);
        // Number keys count from 1, so Alpha5 selects level index 4.
        Input.SetKey(KeyCode.Alpha5, true);
        Program.Step(1);
        Assert.Equal(4, GlobalInfo.selLevelNo);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Input.SetKey(KeyCode.Alpha5, false);
        // Alpha6 on a new scene leaves the index at 4, so no level is loaded past the fifth.
        Input.SetKey(KeyCode.Alpha6, true);
        Scenes.GamePlay();
        Program.Step(1);
        Assert.Equal(4, GlobalInfo.selLevelNo);
    }

    [Fact]
    public void PathGivesItsPointsAndDebugLines()
    {
        Path2 path = Scenes.Make<Path2>("Path");
        path.pointA = new[] { Scenes.Make("A").transform, Scenes.Make("B").transform, Scenes.Make("C").transform };
        path.pointA[1].position = new Vector3(1, 2, 3);
        // Length is the count of points, and GetPoint returns a point's position.
        Assert.Equal(3f, path.Length);
        Assert.Equal(new Vector3(1, 2, 3), path.GetPoint(1));
        // Three points give two segments, so two lines are drawn; with isDebug off no more are
        // drawn.
        path.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(2, Lines("Debug.DrawLine"));
        path.isDebug = false;
        path.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(2, Lines("Debug.DrawLine"));
    }

    [Fact]
    public void MaxLevelReadsTheSavedProgress()
    {
        PlayerPrefs.SetInt("MaxLevel", 3);
        Assert.Equal(3, GlobalInfo.getMaxLevel());
    }

    [Fact]
    public void EachLevelShowsItsOwnGoals()
    {
        // Goals for levels 0 to 4 in label order swim, boat, yacht, beach, house; only the active
        // labels are listed.
        string[] expected = { "3 / 0, 2 / 0", "5 / 0, 3 / 0", "10 / 0, 3 / 0", "8 / 0", "10 / 0" };
        for (int level = 0; level < 5; level++)
        {
            PlayerController player = Level(level);
            UILabel[] labels = { player.swimmanScore, player.boatmanScore, player.yachtmanScore, player.beachmanScore, player.housemanScore };
            UILabel[] shown = labels.Where(l => l.gameObject.activeSelf).ToArray();
            Assert.Equal(expected[level], string.Join(", ", shown.Select(l => l.text)));
            if (level < 4)
                Assert.Equal(player.scorePos1.position, shown[0].transform.position);
            if (shown.Length > 1)
                Assert.Equal(player.scorePos2.position, shown[1].transform.position);
            Application.LoadLevel("GamePlay");
        }
    }

    [Fact]
    public void EatingRules()
    {
        PlayerController player = Level(0);
        GameObject[] people = People(player);
        // On the ground and moving backward, touching a swimmer neither eats nor counts it.
        GlobalInfo.groundFlag = true;
        Input.SetAxis("Vertical", -1);
        Touch(player, people[0]);
        Assert.True(people[0].activeSelf);
        Assert.Equal("3 / 0", player.swimmanScore.text);
        Input.SetAxis("Vertical", 0);
        // A boat whose rider is already gone does not raise the boat count.
        people[3].GetComponent<ManScript>().man.SetActive(false);
        Touch(player, people[3]);
        Assert.Equal("2 / 0", player.boatmanScore.text);
        foreach (GameObject person in people.Take(3).Append(Scenes.Make("SwimMan")))
            Touch(player, person);
        Assert.Equal("3 / 3", player.swimmanScore.text);
        // groundFlag is still set here, and no water splash plays; with only the swimmer goal met,
        // the level keeps going.
        Assert.False(Kill(player).killWaterPaticle.isPlaying);
        Assert.Equal(GlobalInfo.enumGameState.Ingame, GlobalInfo.gameState);
    }

    [Fact]
    public void MaxLevelIsNeverLoweredNorWrittenOnTheFifth()
    {
        foreach (int level in new[] { 0, 4 })
        {
            // The saved maximum of 3 is above what a level 0 win would write, so it must stay 3;
            // on level 4 the last congratulation window opens instead.
            PlayerPrefs.SetInt("MaxLevel", 3);
            PlayerController player = Level(level);
            foreach (GameObject person in People(player))
                Touch(player, person);
            Program.Step(60);
            Assert.Equal(3, GlobalInfo.getMaxLevel());
            Assert.Equal(level == 4, Kill(player).lastCongratWin.activeSelf);
            Application.LoadLevel("GamePlay");
            // A win leaves time paused, so it is restored before the next round.
            Time.timeScale = 1;
        }
    }

    [Fact]
    public void FailedStartsOnlyWhileWalkingAndOnce()
    {
        PlayerController player = Level(0);
        // Eating starts the Eat clip, so the failure waits for walking to resume: still in play
        // after one frame, ended within 30, with only one extra ad.
        Touch(player, People(player)[0]);
        player.timeSlider.value = 0;
        Program.Step(1);
        Assert.Equal(GlobalInfo.enumGameState.Ingame, GlobalInfo.gameState);
        Program.Step(30);
        Assert.Equal(GlobalInfo.enumGameState.LevelEnd, GlobalInfo.gameState);
        Assert.Equal(2, Lines("HZInterstitialAd.show"));
    }

    [Fact]
    public void EmptyBarRefusesRunJumpAndVoice()
    {
        PlayerController player = Level(0);
        // With an empty bar, running, jumping and the voice are all refused, so the walk speed
        // stays 1 and no sound is played.
        player.timeSlider.value = 0;
        player.RunPlayer();
        player.Jump();
        player.OnPlayerVoice();
        Assert.Equal(1f, player.playerAnimation["PlayerWalk"].speed);
        Assert.False(player.playerAnimation.IsPlaying("Jump"));
        Assert.Null(player.gameAudioSource.lastOneShot);
    }

    [Fact]
    public void JumpIsRefusedOnTheGround()
    {
        PlayerController player = Level(0);
        // Jumping is refused while groundFlag is set.
        GlobalInfo.groundFlag = true;
        player.Jump();
        Assert.False(player.playerAnimation.IsPlaying("Jump"));
    }

    [Fact]
    public void TimeBarStopsWhilePaused()
    {
        PlayerController player = Level(0);
        // While paused, 50 frames leave the bar unchanged.
        player.GamePause();
        float value = player.timeSlider.value;
        Program.Step(50);
        Assert.Equal(value, player.timeSlider.value);
    }

    [Fact]
    public void BlockOnTheRightPushesBack()
    {
        PlayerController player = Level(0);
        // A right-side block at x 1.5 pushes the player back to z -0.06 in one frame.
        Scenes.Make<SphereCollider>("Block_R").transform.position = new Vector3(1.5f, 0, 0);
        Program.Step(1);
        Assert.Equal(-0.06f, player.transform.position.z, 3);
    }
}
