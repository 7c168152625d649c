// Stand-in for the editor's prefab files under Resources/NORTATRA/: the level lock screen, the mini shop and the
// level's progress popup, with their references and button bindings.
using UnityEngine;
using UnityEngine.UI;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static GameObject Prefab_SceneLocked()
		{
			GameObject root = Build.Rect("SceneLocked", null, 0, 0, 1280, 720);
			ScenLockedController ctrl = root.AddComponent<ScenLockedController>();
			ctrl.mask = Build.Ui("Mask", root, 0, 0, 1280, 720).GetComponent<Image>();
			ctrl.mask.color = new Color(0, 0, 0, 0.7f);
			ctrl.lockBtn = Build.Button("LockBtn", root, 0, 40, 260, 260, ctrl.OnClickLock).transform;
			Build.Button("MapBtn", root, -540, 280, 160, 160, ctrl.OnClickMap);
			return root;
		}

		/// <summary>The small shop of a locked level, tool or icon: full version, the item's own pack, the
		/// video unlock and the way to the whole shop; whoever opens it sets shopType and the video id.</summary>
		public static GameObject Prefab_MiniIapPopup()
		{
			GameObject content;
			IapPopUp shop = PopUp<IapPopUp>("MiniIapPopup", out content);
			content.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 480);
			shop.shopType = IapPopUp.IapShopType.Full_Level;
			shop.miniShopBg = content.GetComponent<Image>();
			shop.btnFullVersion = ShopButton("btn_full_version", content, -180, 100, shop.OnClickGetFullVersion);
			// One of the two packs shows, as shopType says (IapPopUp.InitBtns hides the other).
			shop.btnAllLevel = ShopButton("btn_all_level", content, 180, 100, shop.OnClickGetAllLevel);
			shop.btnAllContent = ShopButton("btn_all_content", content, 180, 100, shop.OnClickGetAllContent);
			shop.btnVideo = ShopButton("btn_video", content, -180, -90, shop.OnClickVideo);
			UITouchScale store = ShopButton("btn_store", content, 180, -90, shop.OnClickStore);
			UITouchScale close = ShopButton("btn_close", content, 320, 210, shop.Close);
			shop.animDisables = new Graphic[]
			{
				shop.btnFullVersion.GetComponent<Image>(), shop.btnAllLevel.GetComponent<Image>(),
				shop.btnAllContent.GetComponent<Image>(), shop.btnVideo.GetComponent<Image>(),
				store.GetComponent<Image>(), close.GetComponent<Image>()
			};
			return shop.gameObject;
		}

		/// <summary>The level's progress: nine tool slots (icon and done tick, ProgressPopup hides the unused ones) and a
		/// close button.</summary>
		public static GameObject Prefab_ProgressPopup()
		{
			GameObject content;
			ProgressPopup popUp = PopUp<ProgressPopup>("ProgressPopup", out content);
			content.name = "Content";
			for (int i = 0; i < ProgressPopup.maxToolCount; i++)
			{
				GameObject slot = Build.Rect("Tool" + (i + 1), content, -320 + (i % 5) * 160, 120 - (i / 5) * 200, 140, 140);
				Build.Ui("IconTool", slot, 0, 0, 120, 120);
				Build.Ui("IconDone", slot, 40, -40, 60, 60).transform.localScale = Vector3.zero;
			}
			UITouchScale close = ShopButton("btn_close", content, 420, 260, popUp.Close);
			popUp.animDisables = new Graphic[] { close.GetComponent<Image>() };
			return popUp.gameObject;
		}
	}
}
