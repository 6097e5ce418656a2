/*
 * Static fields that outlive scene loads hold the game's shared state: the selected level, the
 * level phase, the sound setting, the timer settings and ground contact. The menu and gameplay
 * scripts read and write them.
 */
using UnityEngine;

namespace GameGlobalInfo
{
    public static class GlobalInfo
    {
        public static bool   hideBanner = false;

        public static bool   isHeyzapFetch = false;
        public static bool   isLeadbolt    = true; 

        public static bool   soundFlag = true;



        public enum enumGameState
        {
            Ingame, LevelEnd
        }

        public static enumGameState gameState = enumGameState.Ingame;
        public static int selLevelNo = 0;

        /// <summary>
        /// Each array is indexed by level number 0 to 4 and gives how many of that kind must be
        /// eaten, where 0 means the kind is not required; e.g. level 0 needs 3 swimmers and 2 boat
        /// riders.
        /// </summary>
        public static int[] swimmanKills  = new int[5] { 3,  5, 10, 0,  0 };
        public static int[] boatmanKills  = new int[5] { 2,  0,  0, 0,  0 };
        public static int[] yachtmanKills = new int[5] { 0,  0,  3, 8,  0 };
        public static int[] beachmanKills = new int[5] { 0,  3,  0, 0,  0 };
        public static int[] housemanKills = new int[5] { 0,  0,  0, 0, 10 };

        public static float timeLimit = 15.0f;
        public static int initTimeLimit = 40;
        public static float currTimes = 0;

        public static bool groundFlag = false;

        public static float shake = 0;

        /// <summary>
        /// Returns 0 until a level has been unlocked, since PlayerPrefs.GetInt yields 0 for a
        /// missing key.
        /// </summary>
        public static int getMaxLevel()
        {
            return PlayerPrefs.GetInt("MaxLevel");
        }
    }
}
