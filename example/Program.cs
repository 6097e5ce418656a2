// The example: plays the engine's part through the main menu, the loading scene and one level (argument 1 to 5).
using System;
using GameGlobalInfo;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each Engine.Step call advances Time.time by seconds times Time.timeScale. At the default
    /// 0.02 s and a scale of 1, Step(50) covers one second.
    /// </summary>
    public static void Step(int frames, float seconds = 0.02f)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step(seconds);
    }

    static void Show(MainScript menu)
    {
        Console.WriteLine("sound sprite \"" + menu.soundSprite.normalSprite + "\", volume " + AudioListener.volume);
    }

    public static void Main(string[] args)
    {
        MainScript menu = Scenes.MainMenu();
        // One frame runs first so the menu's behaviours get their Start call before the sound
        // state is printed.
        Step(1);
        Show(menu);
        menu.PressSound();
        Show(menu);
        menu.PressSound();
        Show(menu);
        menu.LoadSelectLevel();
        Console.WriteLine("scene " + Application.loadedLevelName);

        // No level-select script is among the files: the argument picks the level.
        GlobalInfo.selLevelNo = (args.Length > 0 ? int.Parse(args[0]) : 1) - 1;
        // LoadLevel wipes every object, so the loading scene has to be built after it; anything
        // built before would be cleared.
        Application.LoadLevel("Loading");
        Scenes.Loading();
        Step(1);
        Console.WriteLine("scene " + Application.loadedLevelName);
        // The run ends here unless that single frame of the loading scene switched to GamePlay.
        if (Application.loadedLevelName != "GamePlay")
            return;

        PlayerController player = Scenes.GamePlay();
        Input.SetAxis("Vertical", 1);
        Step(10);
        Console.WriteLine("shark at " + player.transform.position);
        // Colliders of inactive objects are returned too. Each one is delivered to the shark as a
        // trigger, with five frames (0.1 s) between them.
        foreach (Collider person in player.levelSets[GlobalInfo.selLevelNo].GetComponentsInChildren<Collider>())
        {
            player.gameObject.SendMessage("OnTriggerEnter", person);
            Step(5);
        }
        Step(60);
        UILabel[] labels = { player.swimmanScore, player.boatmanScore, player.yachtmanScore, player.beachmanScore, player.housemanScore };
        foreach (UILabel label in labels)
        {
            if (label.gameObject.activeSelf)
                Console.WriteLine(label.gameObject.name + " " + label.text);
        }
        KillScript kill = player.GetComponent<KillScript>();
        Console.WriteLine("CongratWin " + kill.CongratWin.activeSelf + ", lastCongratWin " + kill.lastCongratWin.activeSelf
            + ", MaxLevel " + GlobalInfo.getMaxLevel());
    }
}
