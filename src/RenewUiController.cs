/*
 * Holds the tool and dialog references that RenewController and RenewManager reach through
 * RenewManager.Instance.uiController.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class RenewUiController : LevelUIController
    {
        public BaseTool creamTool;
        public BaseTool emptyCupTool;
        public BaseTool cupTool;
        public BaseTool magicTool;
        public TalkUIController talkUI;
    }
}
