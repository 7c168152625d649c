/*
 * Shows the current level's tools in slots named Tool1 to Tool9, reading them from the static
 * uiController that LevelUIController sets. OnStart sets an icon per slot and hides unused slots,
 * and OnShow scales in the done mark of each finished tool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NORTATRA;

namespace NORTATRA
{
	public class ProgressPopup : BasePopUp
	{
		public const int maxToolCount = 9;
		public static LevelUIController uiController;

		protected override void OnStart ()
		{
			base.OnStart ();
			ShowTools (uiController, UnlockManager.currentLv);
		}
		protected override void OnShow ()
		{
			base.OnShow ();
			ShowDoneImage (uiController, UnlockManager.currentLv);
		}
		
		public void ShowTools(LevelUIController uiController, int currentLevel)
		{
			// Slots are numbered from 1, so tool index 0 goes into Tool1.
			int i = 1;
			foreach (BaseTool tool in uiController.tools)
			{
				Transform icon = transform.Find ("Content/Tool" + i + "/IconTool");
				string toolLetter = uiController.toolNameDic[tool].Substring (0,1);	//这里去的是字符的第一个字母
				// For example, a tool named "Brush" on level 2 loads "ToolIcon/Level2/toolB.png".
				string path = "ToolIcon/Level" + currentLevel + "/tool" + toolLetter + ".png";
				Image toolImage = icon.GetComponent<Image> ();
				// Cleared so an old icon is not shown while loading; native size is applied once
				// the sprite arrives.
				toolImage.sprite = null;
				SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, path, toolImage, delegate {
					toolImage.SetNativeSize();
				});
				i ++;
			}
			// After the loop i is the tool count plus one; with 3 tools j runs 3 to 8 and hides
			// Tool4 to Tool9.
			for (int j = i - 1; j < maxToolCount; j ++)
			{
				Transform invalidTool = transform.Find ("Content/Tool" + (j + 1));
				invalidTool.gameObject.SetActive (false);
			}
		}

		//这里有一个动画，顺序是从下往上
		void ShowDoneImage(LevelUIController uiController, int currentLevel)
		{
			int doneCount = 0;
			float doneScaleDuration = 0.25f;
			float damp = 0.15f;
			for (int i = 0; i < uiController.tools.Length; i ++)
			{
				bool isToolDone = uiController.isToolFinished (uiController.toolNameDic [uiController.tools[i]]);
				// Tool index i maps to slot i + 1, matching ShowTools.
				Transform icon = transform.Find ("Content/Tool" + (i + 1) + "/IconDone");
				if(isToolDone)
				{
					// Only done tools are counted in doneCount, so the ticks follow each other 0.15 s
					// apart with no gaps.
					icon.DOScale (1, doneScaleDuration).SetDelay (damp * doneCount).SetEase (Ease.OutBack);
					AudioManager.Instance.PlaySoundEffect ("UI/ticking", 1.0f, damp * doneCount);
					doneCount ++;
				}
			}
		}
	}
}
