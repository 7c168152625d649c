// Stand-in for the editor's prefab files under Resources/NORTATRA/: the loading screen, the block layers, the ad blocker, the
// confirm dialog, the shop and the two rating prompts, with their references and button bindings.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		/// <summary>The sorting order of the loading screen's, the block layers' and the ad blocker's canvases: over the scene's.</summary>
		const int Overlay = 100;

		public static GameObject Prefab_Loading()
		{
			GameObject root = Build.Canvas("Loading", null, null);
			root.GetComponent<Canvas>().sortingOrder = Overlay;
			Loading loading = root.AddComponent<Loading>();
			loading.cover = Build.Ui("Cover", root, 0, 0, 1280, 720).GetComponent<Image>();
			loading.cover.color = Color.black;
			return root;
		}

		public static GameObject Prefab_BlockLayer()
		{
			return Blocker("BlockLayer");
		}

		public static GameObject Prefab_BlockLayer2()
		{
			return Blocker("BlockLayer2");
		}

		/// <summary>A root canvas with a full-screen transparent image that takes the touches.</summary>
		static GameObject Blocker(string name)
		{
			GameObject root = Build.Canvas(name, null, null);
			root.GetComponent<Canvas>().sortingOrder = Overlay;
			root.AddComponent<BlockLayer>();
			Build.Ui("Block", root, 0, 0, 1280, 720).GetComponent<Image>().color = new Color(0, 0, 0, 0);
			return root;
		}

		public static GameObject Prefab_AdBlocker()
		{
			GameObject root = Build.Canvas("AdBlocker", null, null);
			root.GetComponent<Canvas>().sortingOrder = Overlay;
			root.AddComponent<AdBlocker>();
			// Clear until an ad shows (AdBlocker turns it black).
			Build.Ui("Block", root, 0, 0, 1280, 720).GetComponent<Image>().color = new Color(0, 0, 0, 0);
			return root;
		}

		public static GameObject Prefab_ConfirmPopUp()
		{
			GameObject root = Build.Rect("ConfirmPopUp", null, 0, 0, 1280, 720);
			ConfirmPopUpController ctrl = root.AddComponent<ConfirmPopUpController>();
			ctrl.mask = Build.Ui("Mask", root, 0, 0, 1280, 720).GetComponent<Image>();
			ctrl.mask.color = new Color(0, 0, 0, 0.5f);
			GameObject container = Build.Ui("Container", root, 0, 0, 720, 460);
			ctrl.container = container.GetComponent<RectTransform>();
			ctrl.txtInfo = Build.Text("Info", container, 0, 60, 640, 240, "");
			Build.Button("BtnYes", container, -160, -150, 220, 100, ctrl.OnClickYES);
			Build.Button("BtnNo", container, 160, -150, 220, 100, ctrl.OnClickNO);
			return root;
		}

		public static GameObject Prefab_RateUsWhy()
		{
			GameObject content;
			RateUsWhy popUp = PopUp<RateUsWhy>("RateUsWhy", out content);
			popUp.animDisables = new Graphic[]
			{
				Build.Ui("btn_why", content, -150, -150, 240, 100).GetComponent<Image>(),
				Build.Ui("btn_ok", content, 150, -150, 240, 100).GetComponent<Image>()
			};
			return popUp.gameObject;
		}

		public static GameObject Prefab_Rateus()
		{
			GameObject content;
			RateUS popUp = PopUp<RateUS>("Rateus", out content);
			popUp.animDisables = new Graphic[]
			{
				Build.Ui("btn_cancel", content, -150, -150, 240, 100).GetComponent<Image>(),
				Build.Ui("btn_ok", content, 150, -150, 240, 100).GetComponent<Image>()
			};
			return popUp.gameObject;
		}

		public static GameObject Prefab_IapPopUp()
		{
			GameObject content;
			IapPopUp shop = PopUp<IapPopUp>("IapPopUp", out content);
			shop.shopType = IapPopUp.IapShopType.All;
			shop.shopBg = content.GetComponent<Image>();
			shop.btnFullVersion = ShopButton("btn_full_version", content, 0, 180, shop.OnClickGetFullVersion);
			shop.btnAllLevel = ShopButton("btn_all_level", content, -250, 20, shop.OnClickGetAllLevel);
			shop.btnAllContent = ShopButton("btn_all_content", content, 250, 20, shop.OnClickGetAllContent);
			shop.btnNoAds = ShopButton("btn_no_ads", content, -250, -140, shop.OnClickGetNoAds);
			shop.btnRestore = ShopButton("btn_restore", content, 250, -140, shop.OnClickRestore);
			// The video unlock belongs to the mini shop; this one keeps it hidden.
			shop.btnVideo = ShopButton("btn_video", content, 0, -140, shop.OnClickVideo);
			shop.btnVideo.gameObject.SetActive(false);
			UITouchScale close = ShopButton("btn_close", content, 420, 260, shop.Close);
			shop.animDisables = new Graphic[]
			{
				shop.btnFullVersion.GetComponent<Image>(), shop.btnAllLevel.GetComponent<Image>(),
				shop.btnAllContent.GetComponent<Image>(), shop.btnNoAds.GetComponent<Image>(),
				shop.btnRestore.GetComponent<Image>(), close.GetComponent<Image>()
			};
			return shop.gameObject;
		}

		/// <summary>A shop button: an image whose UITouchScale click calls onClick.</summary>
		public static UITouchScale ShopButton(string name, GameObject parent, float x, float y, UnityAction onClick)
		{
			UITouchScale button = Build.Ui(name, parent, x, y, 220, 120).AddComponent<UITouchScale>();
			button.onTouchClick.AddListener(onClick);
			return button;
		}

		/// <summary>A BasePopUp root: full-screen "mask" and the "content" container it animates.</summary>
		public static T PopUp<T>(string name, out GameObject content) where T : BasePopUp
		{
			GameObject root = Build.Rect(name, null, 0, 0, 1280, 720);
			T popUp = root.AddComponent<T>();
			popUp.mask = Build.Ui("mask", root, 0, 0, 1280, 720).GetComponent<Image>();
			popUp.mask.color = new Color(0, 0, 0, 0.5f);
			content = Build.Ui("content", root, 0, 0, 900, 600);
			popUp.container = content.GetComponent<RectTransform>();
			return popUp;
		}
	}
}
