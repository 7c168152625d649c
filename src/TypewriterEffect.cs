using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// Types the Text on the same object: StartEffect takes the text's current content, clears
    /// it and shows it again one character at a time, one every charInterval seconds of game
    /// time.
    /// </summary>
    public class TypewriterEffect : MonoBehaviour
    {
        /// <summary>
        /// Seconds between two characters.
        /// </summary>
        public float charInterval = 0.05f;

        private Text m_text;
        private string m_words = string.Empty;
        private int m_shown;
        private float m_timer;
        private bool m_typing;

        public void StartEffect()
        {
            if (m_text == null)
            {
                m_text = GetComponent<Text>();
            }
            m_words = m_text.text ?? string.Empty;
            m_shown = 0;
            m_timer = 0f;
            m_text.text = string.Empty;
            m_typing = m_words.Length > 0;
        }

        private void Update()
        {
            if (!m_typing)
            {
                return;
            }
            m_timer += Time.deltaTime;
            while (m_timer >= charInterval && m_shown < m_words.Length)
            {
                m_timer -= charInterval;
                m_shown++;
            }
            m_text.text = m_words.Substring(0, m_shown);
            if (m_shown >= m_words.Length)
            {
                m_typing = false;
            }
        }
    }
}
