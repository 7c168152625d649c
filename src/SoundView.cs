/*
 * Base component holding three serialized sound paths that default to paths under
 * FileUtil.pathPrex, with helpers that play each one through AudioManager with 1.0f.
 */
using UnityEngine;

namespace NORTATRA
{
	public class SoundView : MonoBehaviour {
		[Header("sound")]
		public string openSoundPath = FileUtil.pathPrex+"UI/pop_up_open";
		public string closeSoundPath = FileUtil.pathPrex+"UI/pop_up_close";
		public string clickSoundPath = FileUtil.pathPrex+"UI/button_common";
		
		protected void OpenSound(){
			AudioManager.Instance.PlaySoundEffect (openSoundPath, 1.0f);
		}

		protected void CloseSound(){
			AudioManager.Instance.PlaySoundEffect (closeSoundPath, 1.0f);
		}

		protected void ClickSound(){
			AudioManager.Instance.PlaySoundEffect (clickSoundPath, 1.0f);
		}
		
	}
}
