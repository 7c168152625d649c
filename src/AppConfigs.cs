/*
 * Holds the per-store in-app purchase product ids and fixed player-facing message text, and picks
 * which store's ids to hand out at runtime. Each Iapid_ property calls getPlatformCode on every
 * read and switches on the result to return the matching constant, so the store choice is never
 * cached. getPlatformCode returns Google Play inside the Unity editor on macOS or Windows.
 * Elsewhere it reads a static int through AndroidHelper and maps it to an enum member.
 */
using UnityEngine;
namespace NORTATRA
{
	public class AppConfigs
	{
		/// <summary>
		/// The explicit values 0, 1 and 2 name the stores; getPlatformCode turns the native codes
		/// into these members.
		/// </summary>
		public enum PlatFormType{
			Unity_IOS=0,
			Unity_GOOGLEPLAY=1,
			Unity_AMAZON=2
		}
		/// <summary>
		/// These are the iOS product ids; the Google Play and Amazon groups below fill the same
		/// five roles, and each property picks one group by store.
		/// </summary>
		public const string Iapid_decoration_IOS = "com.examplestudio.magicschoollovestory.decorations";
		public const string Iapid_level_IOS = "com.examplestudio.magicschoollovestory.levels";
		public const string Iapid_character_IOS = "com.examplekids.celebrityshave.characters";
		public const string Iapid_ads_IOS = "com.examplestudio.magicschoollovestory.noads";
		public const string Iapid_unlockall_IOS="com.examplestudio.magicschoollovestory.unlockall";



		public const string Iapid_decoration_GOOGLEPLAY = "com.examplestudio.magic_school_love_story.decorations";
		public const string Iapid_level_GOOGLEPLAY = "com.examplestudio.magic_school_love_story.levels";
		public const string Iapid_character_GOOGLEPLAY = "com.examplekids.celebrityshavemakeover.characters";
		public const string Iapid_ads_GOOGLEPLAY = "com.examplestudio.magic_school_love_story.noads";
		public const string Iapid_unlockall_GOOGLEPLAY="com.examplestudio.magic_school_love_story.unlockall";

		public const string Iapid_decoration_AMAZON = "com.examplestudio.magicschool_love_story.decorations";
		public const string Iapid_level_AMAZON = "com.examplestudio.magicschool_love_story.levels";
		public const string Iapid_character_AMAZON = "com.examplekids.celebrityshavemakeoversalon.characters";
		public const string Iapid_ads_AMAZON = "com.examplestudio.magicschool_love_story.noads";
		public const string Iapid_unlockall_AMAZON="com.examplestudio.magicschool_love_story.unlockall";

	

		/// <summary>
		/// Asks for the platform again on every access, which on a device means another native
		/// read; any value outside the three enum members gives an empty string.
		/// </summary>
		public static string Iapid_decoration
		{
			get {
				PlatFormType platFormType = getPlatformCode ();
				switch (platFormType) {
				case PlatFormType.Unity_IOS:
					return Iapid_decoration_IOS;
				case PlatFormType.Unity_GOOGLEPLAY:
					return Iapid_decoration_GOOGLEPLAY;
				case PlatFormType.Unity_AMAZON:
					return Iapid_decoration_AMAZON;
				default:
					break;
				}
				return string.Empty;

			}
		}

		public static string Iapid_level
		{
			get {
				PlatFormType platFormType = getPlatformCode ();
				switch (platFormType) {
				case PlatFormType.Unity_IOS:
					return Iapid_level_IOS;
				case PlatFormType.Unity_GOOGLEPLAY:
					return Iapid_level_GOOGLEPLAY;
				case PlatFormType.Unity_AMAZON:
					return Iapid_level_AMAZON;
				default:
					break;
				}
				return string.Empty;
			}
		}

		public static string Iapid_character
		{
			get {
				PlatFormType platFormType = getPlatformCode ();
				switch (platFormType) {
				case PlatFormType.Unity_IOS:
					return Iapid_character_IOS;
				case PlatFormType.Unity_GOOGLEPLAY:
					return Iapid_character_GOOGLEPLAY;
				case PlatFormType.Unity_AMAZON:
					return Iapid_character_AMAZON;
				default:
					break;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Uses the same store switch as Iapid_decoration, so a caller gets an empty string rather
		/// than null when no store matches.
		/// </summary>
		public static string Iapid_ads
		{
			get {
				PlatFormType platFormType = getPlatformCode ();
				switch (platFormType) {
				case PlatFormType.Unity_IOS:
					return Iapid_ads_IOS;
				case PlatFormType.Unity_GOOGLEPLAY:
					return Iapid_ads_GOOGLEPLAY;
				case PlatFormType.Unity_AMAZON:
					return Iapid_ads_AMAZON;
				default:
					break;
				}
				return string.Empty;
			}
		}


		public static string Iapid_unlockall
		{
			get {
				PlatFormType platFormType = getPlatformCode ();
				switch (platFormType) {
				case PlatFormType.Unity_IOS:
					return Iapid_unlockall_IOS;
				case PlatFormType.Unity_GOOGLEPLAY:
					return Iapid_unlockall_GOOGLEPLAY;
				case PlatFormType.Unity_AMAZON:
					return Iapid_unlockall_AMAZON;
				default:
					break;
				}
				return string.Empty;
			}
		}



		/// <summary>
		/// These are prompt and error texts shown to the player; Video_NotAvailable keeps its
		/// leading space as written.
		/// </summary>
		public const string Privacy_Url = "https://www.examplestudio.example/privacy/";
		public const string Video_NotAvailable = " Sorry! There is no video clip available.";
		public const string Net_NotAvailable = "Sorry! There is problem with internet connection, please try it later.";
		public const string Coins_NotEnough="Sorry, you don't have enough coins!Keep playing to earn more coins.";
		public const string GoMap_tips = "Are you sure you want to return to the map?";
		public const string GoHome_tips = "Are you sure you want to return to the home?";
		public const string SkipLevel_tips = "You have not used all of the tools! Are you sure you want to skip current level? ";
		public const string UnlockDayByVideo="You didn't finish the previous level.Do you want to watch the video to unlock this level?";

	
		/// <summary>
		/// In the macOS or Windows editor no native object is queried and Google Play is assumed,
		/// so the Google Play ids are what editor runs see.
		/// </summary>
		public static PlatFormType getPlatformCode(){
			if (Application.platform == RuntimePlatform.OSXEditor  || Application.platform == RuntimePlatform.WindowsEditor) {
				return PlatFormType.Unity_GOOGLEPLAY;
			}else{
				// Reads the static int field platformCode from the object AndroidHelper returns,
				// then logs it.
				int platFormCode= AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
				Debug.Log("platformCode---------->"+platFormCode);
				// Google Play is the fallback: code 32 keeps it, 33 switches to Amazon, and any
				// other code, for example 0, still gives Google Play.
				PlatFormType platFormType=PlatFormType.Unity_GOOGLEPLAY;
				switch (platFormCode) {
				case 32:
					platFormType =PlatFormType.Unity_GOOGLEPLAY;
					break;
				case 33:
					platFormType =PlatFormType.Unity_AMAZON;
					break;
				default:
					break;
				}
				return platFormType;
			}
		}


	}
}
