/*
 * Paths to prefabs in Resources, grouped by screen, each loaded through the shared
 * ResourcesLibrary cache. Most getters cache on first use. EmptyCard uses late loading so a
 * preload session can track it. The tutorial back prefab is chosen by the current aspect ratio.
 */
using UnityEngine;

public class PrefabLib : ResourcesLibrary
{
    public const string RESOURCE_DIR = "Prefabs/";

    public static class Popups
    {
        /// <summary>
        /// Written out in full; it equals PrefabLib.RESOURCE_DIR plus "Popups/".
        /// </summary>
        public const string RESOURCE_DIR = "Prefabs/Popups/";

        public static GameObject PopupMessage {
            get { return GetWithCache<GameObject>(Popups.RESOURCE_DIR + "PopupMessage"); }
        }

        public static GameObject PopupConfirmation {
            get { return GetWithCache<GameObject>(Popups.RESOURCE_DIR + "PopupConfirmation"); }
        }

        public static GameObject PopupProgress {
            get { return GetWithCache<GameObject>(Popups.RESOURCE_DIR + "PopupProgress"); }
        }

        public static GameObject PopupContestMessage {
            get { return GetWithCache<GameObject>(Popups.RESOURCE_DIR + "PopupContestMessage_M"); }
        }

        public static GameObject ReturnFocus {
            get { return GetWithCache<GameObject>(Popups.RESOURCE_DIR + "ReturnFocus"); }
        }
    }

    public static class Game
    {
        public const string RESOURCE_DIR = PrefabLib.RESOURCE_DIR + "Game/";

        public static GameObject EmptyCard {
            get { return GetWithLateLoad<GameObject>(Game.RESOURCE_DIR + "EmptyCard"); }
        }
    }

    public static class Training
    {
        public const string RESOURCE_DIR = PrefabLib.RESOURCE_DIR + "Exercises/";

        public static GameObject QuestionContent {
            get { return GetWithCache<GameObject>(Training.RESOURCE_DIR + "QuestionContent_Scroll"); }
        }
    }

    public static class Tutorial
    {
        public const string RESOURCE_DIR = PrefabLib.RESOURCE_DIR + "Tutorial/";

        public static GameObject TutorialFrontConfigurator {
            get { return GetWithCache<GameObject>(Tutorial.RESOURCE_DIR + "TutorialFront"); }
        }

        /// <summary>
        /// Picks a subfolder per aspect ratio. Example: _4_3 gives
        /// "Prefabs/Tutorial/4_3/TutorialBack". Any ratio not listed, including 16:10, falls to the
        /// 16_10 folder.
        /// </summary>
        public static GameObject TutorialBackConfigurator {
            get { 
                string path = Tutorial.RESOURCE_DIR;
                switch(ProjectValues.AspectRatio)
                {
                    case EnumAspectRatios._16_9:
                        path += "16_9/"; break;
                    case EnumAspectRatios._4_3:
                        path += "4_3/";  break;
                    case EnumAspectRatios._5_3:
                        path += "5_3/";  break;
                    case EnumAspectRatios._128_75:
                        path += "128_75/";  break;
                    default:
                        path += "16_10/";  break;
                }
                return GetWithCache<GameObject>(path + "TutorialBack");
            }
        }
    }
}
