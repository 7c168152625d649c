/*
 * Keeps player progress and unlock state in PlayerPrefs behind a lazily created singleton, with
 * the current level mirrored in the static currentLv. Purchase flags (full version, all content,
 * all levels) are stored as ints set to 1. Timed unlocks store DateTime.Now ticks as a string
 * under an item id and count as open for 24 hours. Each Save method writes its value and calls
 * PlayerPrefs.Save at once; currentLv is loaded only by Init and written only by SaveCurrentlv.
 */
using UnityEngine;
using System;

namespace NORTATRA
{
    public class UnlockManager
    {
        /// <summary>
        /// Static, and stays 1 until Init reads the stored value.
        /// </summary>
        public static int currentLv = 1;
        private static UnlockManager m_instance;
        public UnlockManager() { }
        public static UnlockManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new UnlockManager();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Key names for the purchase flags; the Get methods read these same keys.
        /// </summary>
        public static string full_version = "full_version";
        public static string all_content = "all_content";
        public static string all_level = "all_level";
        public static string no_ads = "no_ads";

        public void Init()
        {
            currentLv = PlayerPrefs.GetInt("CurrentLv", 1);
        }
        public void SaveCurrentlv()
        {
            PlayerPrefs.SetInt("CurrentLv", currentLv);
            PlayerPrefs.Save();
        }

        public int GetUnlockMapLevel()
        {
            return PlayerPrefs.GetInt("UnlockMapLevel", 1);
        }

        public void SetUnlockMapLevel(int value)
        {
            // Only ever raises the stored level, so a lower value is ignored.
            if (GetUnlockMapLevel() < value)
            {
                PlayerPrefs.SetInt("UnlockMapLevel", value);
                PlayerPrefs.Save();
            }
        }

        public void SaveAllLevelFinished()
        {
            PlayerPrefs.SetInt("allLevelFinished", 1);
            PlayerPrefs.Save();
        }
        public int GetAllLevelFinished()
        {
            return PlayerPrefs.GetInt("allLevelFinished", 0);
        }
        public void ResetMapLevel()
        {
            PlayerPrefs.SetInt("UnlockMapLevel", 1);
            PlayerPrefs.SetInt("CurrentLv", 1);
            PlayerPrefs.Save();
            // Also resets the in-memory value, so it matches storage without another Init.
            currentLv = 1;
        }
        public int totalLv = 7;

        public bool GetUnlockFullVersion()
        {
            if (PlayerPrefs.GetInt(full_version, 0) == 1) return true;

            // Without the full_version flag, three things must all hold: the content flag, the
            // level flag and ad removal as reported by PluginManager.
            if (PlayerPrefs.GetInt(all_content, 0) == 1
                && PlayerPrefs.GetInt(all_level, 0) == 1 && PluginManager.Instance.IsAdRemovedByIAP)
            {
                return true;
            }
            return false;
        }

        public void SaveUnlockFullVersion()
        {
            PlayerPrefs.SetInt(full_version, 1);
            PlayerPrefs.Save();
        }

        public bool GetUnlockAllContent()
        {
            if (PlayerPrefs.GetInt(full_version, 0) == 1) return true;
            if (PlayerPrefs.GetInt(all_content, 0) == 1)
            {
                return true;
            }
            return false;
        }

        public void SaveUnlockAllContent()
        {
            PlayerPrefs.SetInt(all_content, 1);
            PlayerPrefs.Save();
        }

        public bool GetUnlockAllLevel()
        {
            if (PlayerPrefs.GetInt(full_version, 0) == 1) return true;

            if (PlayerPrefs.GetInt(all_level, 0) == 1)
            {
                return true;
            }
            return false;
        }
        public void SaveUnlockAllLevel()
        {
            PlayerPrefs.SetInt(all_level, 1);
            PlayerPrefs.Save();
        }

        public bool GetMapSceneUnlockStatus(string id)
        {
            if (GetUnlockFullVersion()) return true;
            if (GetUnlockAllLevel()) return true;
            // Stored ticks are 100 ns units; multiplying by 1e-7 gives seconds and dividing by
            // 3600 gives hours. A save made 12 h ago is 432,000,000,000 ticks, which is 12 h, less
            // than 24, so the scene is unlocked. A stored value that does not parse as a long
            // makes long.Parse throw.
            if (PlayerPrefs.HasKey(id))
            {
                long ticks = long.Parse(PlayerPrefs.GetString(id));
                if ((DateTime.Now.Ticks - ticks) * 0.0000001f / 3600 < 24)
                {
                    return true;
                }

            }
            return false;
        }
        public void SaveMapSceneUnlocked(string id)
        {
            PlayerPrefs.SetString(id, DateTime.Now.Ticks + "");
            PlayerPrefs.Save();
        }

        public bool GetSideIconUnlockStatus(ToolIconButton icon)
        {
            if (PlayerPrefs.GetInt(full_version, 0) == 1) return true;
            // Icons of a shop type are unlocked by the matching purchase flag; only icons with the
            // Video lock type can be opened by the 24-hour timestamp.
            if (icon.iapShopType == IapPopUp.IapShopType.Full_Decora && PlayerPrefs.GetInt(all_content, 0) == 1)
            {
                return true;
            }
            if (icon.iapShopType == IapPopUp.IapShopType.Full_Level && PlayerPrefs.GetInt(all_level, 0) == 1)
            {
                return true;
            }
            if (icon.lockType == ToolIconButton.LockType.Video)
            {
                if (!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id))
                {
                    long ticks = long.Parse(PlayerPrefs.GetString(icon.id));
                    if ((DateTime.Now.Ticks - ticks) * 0.0000001f / 3600 < 24)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Empty ids are skipped, so such items can never be unlocked by time.
        /// </summary>
        public void SaveSideIconUnlock(ToolIconButton icon)
        {
            if (!string.IsNullOrEmpty(icon.id))
            {
                PlayerPrefs.SetString(icon.id, DateTime.Now.Ticks + "");
                PlayerPrefs.Save();
            }
        }

        public void SaveById(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                PlayerPrefs.SetString(id, DateTime.Now.Ticks + "");
                PlayerPrefs.Save();
            }
        }

        public bool GetToolUnlockStatus(BaseTool icon)
        {
            if (PlayerPrefs.GetInt(full_version, 0) == 1) return true;
            
            // Tools are unlocked by the level flag, not by the content flag.
            if (PlayerPrefs.GetInt(all_level, 0) == 1)
            {
                return true;
            }
            if (icon.lockType == BaseTool.LockType.Video)
            {
                if (!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id))
                {
                    long ticks = long.Parse(PlayerPrefs.GetString(icon.id));
                    if ((DateTime.Now.Ticks - ticks) * 0.0000001f / 3600 < 24)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public void SaveToolUnlock(BaseTool icon)
        {
            if (!string.IsNullOrEmpty(icon.id))
            {
                PlayerPrefs.SetString(icon.id, DateTime.Now.Ticks + "");
                PlayerPrefs.Save();
            }
        }


        public void SaveRateused()
        {
            PlayerPrefs.SetInt("rate_us", 1);
            PlayerPrefs.Save();
        }
        public bool GetRateused()
        {
            return PlayerPrefs.GetInt("rate_us", 0) == 1;
        }


        //lv完美通关几次
        public void SaveLvCompleteCount()
        {
            // Increments by reading the stored count, so no cached value is needed.
            PlayerPrefs.SetInt("lv_complete_count", GetLvCompleteCount() + 1);
            PlayerPrefs.Save();
        }
        public void ResetLvCompleteCount()
        {
            PlayerPrefs.SetInt("lv_complete_count", 0);
            PlayerPrefs.Save();
        }
        public int GetLvCompleteCount()
        {
            return PlayerPrefs.GetInt("lv_complete_count", 0);
        }


        //lv进入次数
        public void SaveLvInCount()
        {
            PlayerPrefs.SetInt("lv_in", GetLvInCount()+1);
            PlayerPrefs.Save();
        }

      
        public int GetLvInCount()
        {
            return PlayerPrefs.GetInt("lv_in",0);
        }

    }
}
