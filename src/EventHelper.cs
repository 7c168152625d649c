/*
 * Turns scene names into screen events. sendEventByScene maps the home, story and map scenes to
 * their fixed names. A level scene is matched by its position in MyScenesConfigs.LevelScenes, and
 * the name at the same position in LevelScreenNames is used. sendScreenEvent logs the name and
 * passes it to ModuleManager.EnterModule.
 */
using System;
using UnityEngine;

namespace NORTATRA
{
    public class EventHelper
    {

        public const string ScreenName_Launch = "comb1.0_studio";
        public const string ScreenName_Home = "comb1.0_home";
        public const string ScreenName_Story = "comb1.0_story";
        public const string ScreenName_Map = "comb1.0_map";
        public const string ScreenName_EndingStory = "comb1.0_story";


        /// <summary>
        /// Indexed in parallel with MyScenesConfigs.LevelScenes, so the order of entries must
        /// follow that array; for example, a match at LevelScenes[2] sends
        /// "comb1.0_core_treatment".
        /// </summary>
        public static string[] LevelScreenNames = new string[] {
        "comb1.0_core_design_necklace",
        "comb1.0_core_dressup",
        "comb1.0_core_treatment",
        "comb1.0_core_make_potion",
        "comb1.0_core_treatment_wing",
        "comb1.0_core_makeup",
        "comb1.0_core_make_cupcake"
    };


        /// <summary>
        /// isShowCBCP is passed unchanged to ModuleManager.EnterModule; the scene-based path always
        /// sends false.
        /// </summary>
        public static void sendScreenEvent(string _eventName, bool isShowCBCP = false)
        {
            Debug.Log("ScreenEvent-------->" + _eventName);
            ModuleManager.Instance.EnterModule(_eventName, isShowCBCP);
        }

        /// <summary>
        /// Calls Equals on _sceneName, so a null name throws instead of falling through; a name
        /// that matches nothing sends no event.
        /// </summary>
        public static void sendEventByScene(string _sceneName)
        {
            if (_sceneName.Equals("HomeScene"))
            {
                sendScreenEvent(ScreenName_Home);
            }
            else if (_sceneName.Equals("StoryScene"))
            {
                sendScreenEvent(ScreenName_Story);
            }
            else if (_sceneName.Equals("MapScene"))
            {
                sendScreenEvent(ScreenName_Map);
            }
            else
            {
                for (int i = 0; i < MyScenesConfigs.LevelScenes.Length; i++)
                {
                    if (_sceneName.Equals(MyScenesConfigs.LevelScenes[i]))
                    {
                        // A matching scene whose index is past the end of LevelScreenNames sends
                        // nothing, and the loop keeps going because break is reached only after a
                        // send.
                        if (i < LevelScreenNames.Length)
                        {
                            sendScreenEvent(LevelScreenNames[i]);
                            break;
                        }
                    }
                }
            }
        }

        public static void ShowInterstitialAdsBySence()
        {
        }


    }


}
