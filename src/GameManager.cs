/*
 * Provides a lazily created, plain-object GameManager singleton and the event name strings used
 * with Messenger; GamePageManager listens for the two unlock events.
 */
namespace NORTATRA
{
    public class GameManager
    {
        private static GameManager m_Instance;
        public const string EVENT_UNLOCK_CONTENT = "event_unlock_content";
        public const string EVENT_UNLOCK_LEVEL = "event_unlock_level";
        public const string EVENT_POPUP = "event_popup";
        public const string EVENT_UIEVENT_SET_PROGRESS = "EVENT_UIEVENT_SET_PROGRESS";


        public static GameManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameManager();
                }
                return m_Instance;
            }
        }

    }
}
