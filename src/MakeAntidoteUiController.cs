/*
 * Extends the level UI with the talk panel and a bottle tool, and unlocks tool buttons in two
 * stages: CupToolFinished whitens the middle circle images and tool buttons, and BottleToolEnable
 * unlocks tool 4 once four tools are done.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class MakeAntidoteUiController : LevelUIController
    {
        public TalkUIController talkUI;
        public BaseTool bottleTool;

        public void CupToolFinished()
        {
            Image[] images = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle").GetComponentsInChildren<Image>();
            // Skips the first and last image; with six images, indices 1 to 4 turn white.
            for (int i = 1; i < images.Length - 1; i++)
            {
                images[i].color = Color.white;
            }

            // The Length - 2 bound leaves the last two tools locked; with six tools, only indices
            // 1 to 3 become white and clickable.
            for (int i = 1; i < tools.Length - 2; i++)
            {
                tools[i].transform.Find("Image").GetComponent<Image>().color = Color.white;
                tools[i].GetComponent<Image>().raycastTarget = true;
            }
        }


        public void BottleToolEnable()
        {
            // Acts only when exactly four tools are finished, and needs at least five images and
            // five tools.
            if (toolsFinishedCount == 4)
            {
                Image[] images = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle").GetComponentsInChildren<Image>();
                images[4].color = Color.white;

                tools[4].transform.Find("Image").GetComponent<Image>().color = Color.white;
                tools[4].GetComponent<Image>().raycastTarget = true;
            }
        }
    }
}
