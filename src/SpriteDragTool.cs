using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace NORTATRA
{
    /// <summary>
    /// A world-space tool worked by dragging it (level 4's stirring stick): every frame of the drag
    /// raises onDragEvt and plays the hover sound, which is cut half a second after it started and
    /// can then play again. Needs a Collider2D (a BoxCollider2D for the level 4 controller).
    /// </summary>
    public class SpriteDragTool : SpriteDrag
    {
        /// <summary>
        /// Sound played while the tool is worked.
        /// </summary>
        public string hoverSoundPath;

        [SerializeField]
        protected UnityEvent m_onDrag = new UnityEvent();

        /// <summary>
        /// Event: one drag step.
        /// </summary>
        public UnityEvent onDragEvt
        {
            get { return m_onDrag; }
        }

        // Id of the hover sound while it plays.
        private string m_hoverSoundId = string.Empty;

        protected override void OnSpriteDrag()
        {
            if (!string.IsNullOrEmpty(hoverSoundPath) && string.IsNullOrEmpty(m_hoverSoundId))
            {
                m_hoverSoundId = AudioManager.Instance.PlayMusic(hoverSoundPath, 1, false, false, true);
                StartCoroutine(ClearHoverSound());
            }
            m_onDrag.Invoke();
        }

        /// <summary>
        /// Stops the hover sound after half a second. Public so that a script that hides this tool
        /// (which stops its coroutines) can run it elsewhere.
        /// </summary>
        public IEnumerator ClearHoverSound()
        {
            yield return new WaitForSeconds(0.5f);
            if (!string.IsNullOrEmpty(m_hoverSoundId))
            {
                AudioManager.Instance.StopMusicByGUID(m_hoverSoundId);
                m_hoverSoundId = string.Empty;
            }
        }
    }
}
