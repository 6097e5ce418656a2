// The engine's part: builds each scene's objects in code, wired as the scene's inspector would wire them.
using GameGlobalInfo;
using UnityEngine;

public static class Scenes
{
    // An object named and tagged tag.
    public static GameObject Make(string tag, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(tag);
        g.tag = tag;
        if (parent != null)
            g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    public static T Make<T>(string tag, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(tag, parent, active).AddComponent<T>();
    }

    // The GUI root holds the menu, its windows and the scaled GUI art.
    public static MainScript MainMenu()
    {
        MainScript menu = Make<MainScript>("UIRoot");
        menu.gameObject.AddComponent<GuiScale>();
        menu.MainWin = Make("MainWin", menu.gameObject);
        menu.ExitWin = Make("ExitWin", menu.gameObject, false);
        // The sound button sits under MainWin, so it is active in the hierarchy only while MainWin
        // is.
        menu.soundSprite = Make<UIButton>("SoundButton", menu.MainWin);
        Make<GUITexture>("Logo", menu.gameObject).pixelInset = new Rect(100, 50, 200, 100);
        GUIText title = Make<GUIText>("Title", menu.gameObject);
        title.pixelOffset = new Vector2(40, 20);
        title.fontSize = 30;
        return menu;
    }

    public static LoadingScript Loading()
    {
        return Make<LoadingScript>("Loading");
    }

    public static PlayerController GamePlay()
    {
        // Camera.main finds the camera by the MainCamera tag. Keeping the identity rotation, it
        // looks along +z from 50 units behind the origin.
        Camera camera = Make<Camera>("MainCamera");
        camera.transform.position = new Vector3(0, 20, -50);

        GameObject shark = Make("Player");
        PlayerController player = shark.AddComponent<PlayerController>();
        shark.AddComponent<Rigidbody>();
        player.playerAnimation = shark.AddComponent<Animation>();
        string[] clips = { "PlayerWalk", "LeftRound", "RightRound", "Eat", "Jump", "Death" };
        foreach (string clip in clips)
            player.playerAnimation.AddClip(new AnimationClip { length = 1, wrapMode = clip == "PlayerWalk" ? WrapMode.Loop : WrapMode.Once }, clip);
        player.gameAudioSource = shark.AddComponent<AudioSource>();
        KillScript kill = shark.AddComponent<KillScript>();
        kill.playerCtl = player;
        // One AudioSource serves the player and both of the kill script's audio fields.
        kill.whaleAudio = kill.killAudioSrc = player.gameAudioSource;

        // Each level's set holds the people its goals need; boats carry a rider.
        int[][] goals = { GlobalInfo.swimmanKills, GlobalInfo.boatmanKills, GlobalInfo.yachtmanKills, GlobalInfo.beachmanKills, GlobalInfo.housemanKills };
        string[] kinds = { "Swim", "Boat", "Yacht", "Beach", "House" };
        player.levelSets = new GameObject[5];
        player.playerStartPositions = new Transform[5];
        // Each GlobalInfo kill array needs at least five entries, one per level, or
        // goals[kind][level] throws.
        for (int level = 0; level < 5; level++)
        {
            Transform start = player.playerStartPositions[level] = Make("Start").transform;
            // Start points step 20 units along x and 30 degrees about up per level, so level 2
            // stands at (40, 0, 0) facing 60 degrees from +z.
            start.position = new Vector3(20 * level, 0, 0);
            start.rotation = Quaternion.AngleAxis(30 * level, Vector3.up);
            // Sets start inactive, so their people stay out of the frame loop and tag searches
            // until the set is switched on.
            GameObject set = player.levelSets[level] = Make("LevelSet", null, false);
            // The target stands 50 units ahead of the start; for level 0 that is (0, 0, 50).
            Make("TargetMan", set).transform.position = start.position + start.forward * 50;
            for (int kind = 0; kind < kinds.Length; kind++)
            {
                for (int n = 0; n < goals[kind][level]; n++)
                {
                    // Names, and so tags, alternate by n: 0 gives SwimMan, 1 SwimWoman, 2 SwimMan.
                    // These are plain Colliders, so the sphere-only Physics.Raycast never hits
                    // them.
                    Collider person = Make<Collider>(kinds[kind] + (n % 2 == 0 ? "Man" : "Woman"), set);
                    // Kind 1 is Boat. Its people get a ManScript whose man is a Rider child; the
                    // Rider has no collider, so it is not among the set's colliders.
                    if (kind == 1)
                        person.gameObject.AddComponent<ManScript>().man = Make("Rider", person.gameObject);
                }
            }
        }

        player.scorePos1 = Make("ScorePos1").transform;
        player.scorePos1.position = new Vector3(-300, 200, 0);
        player.scorePos2 = Make("ScorePos2").transform;
        player.scorePos2.position = new Vector3(-300, 150, 0);
        // Score labels start inactive, and each score position field holds the label's own object.
        player.swimmanScorePos = (player.swimmanScore = Make<UILabel>("SwimmanScore", null, false)).gameObject;
        player.boatmanScorePos = (player.boatmanScore = Make<UILabel>("BoatmanScore", null, false)).gameObject;
        player.yachtmanScorePos = (player.yachtmanScore = Make<UILabel>("YachtmanScore", null, false)).gameObject;
        player.beachmanScorePos = (player.beachmanScore = Make<UILabel>("BeachmanScore", null, false)).gameObject;
        player.housemanScorePos = (player.housemanScore = Make<UILabel>("HousemanScore", null, false)).gameObject;

        player.myTouchController = kill.myTouchController = Make<TouchController>("Joystick");
        player.uiControlls = kill.uiControlls = Make("UIControlls");
        player.pauseWin = Make("PauseWin", null, false);
        player.exitWin = Make("ExitWin", null, false);
        player.FailedWin = kill.FailedWin = Make("FailedWin", null, false);
        player.CongratWin = kill.CongratWin = Make("CongratWin", null, false);
        kill.lastCongratWin = Make("LastCongratWin", null, false);
        // Each congratulation score label is a child of its window, so it is active only while
        // that window is.
        kill.congswimScoreLabel = Make<UILabel>("CongScore", kill.CongratWin);
        kill.lastCongswimScoreLabel = Make<UILabel>("LastCongScore", kill.lastCongratWin);
        player.LevelLabel = Make<UILabel>("LevelLabel", null, false);
        player.waterParticle = Make("WaterParticle", null, false);
        player.timeSlider = kill.timeSlider = Make<UISlider>("TimeSlider");
        player.fadePlane = kill.fadePlane = Make<Renderer>("FadePlane").gameObject;
        kill.bloodPaticle = Make<ParticleSystem>("Blood");
        kill.killWaterPaticle = Make<ParticleSystem>("KillWater");
        kill.deckPaticle = Make<ParticleSystem>("DeckParticle");

        player.playerVoice = new AudioClip();
        player.breakSound = kill.breakSound = new AudioClip();
        kill.deaManVoice = new AudioClip();
        kill.deaWomanVoice = new AudioClip();
        player.TargetTexture = new Texture2D(64, 64);
        return player;
    }
}
