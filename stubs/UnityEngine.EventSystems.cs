// Stand-in for Unity's UnityEngine.EventSystems: the event system keeps the selected object and
// each frame lets its input module process; the event trigger calls its Select entries. No pointer
// or legacy input reaches it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        private GameObject m_CurrentSelected;

        public GameObject firstSelectedGameObject
        {
            get { return m_FirstSelected; }
            set { m_FirstSelected = value; }
        }

        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        /// <summary>
        /// This only stores the object; Unity also sends deselect and select events, so
        /// EventTrigger.OnSelect is never reached from here.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        /// <summary>
        /// Here the last system enabled becomes current, and disabling it leaves null; in Unity the
        /// first enabled system stays current and the next enabled one takes over.
        /// </summary>
        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        protected virtual void Start()
        {
            if (m_CurrentSelected == null)
            {
                m_CurrentSelected = m_FirstSelected;
            }
        }

        // Each frame the input module on this object processes, as in Unity.
        protected virtual void Update()
        {
            // This runs for any enabled system, not only for the current one as in Unity.
            BaseInputModule module = GetComponent<BaseInputModule>();
            if (module != null && module.isActiveAndEnabled)
            {
                module.Process();
            }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }

        public virtual void Process()
        {
        }
    }

    // Reads Unity's legacy input in the engine; no such input exists here, so no event is sent.
    public class StandaloneInputModule : BaseInputModule
    {
        protected bool SendUpdateEventToSelectedObject()
        {
            return false;
        }

        protected bool SendMoveEventToSelectedObject()
        {
            return false;
        }

        protected bool SendSubmitEventToSelectedObject()
        {
            return false;
        }
    }

    public enum EventTriggerType
    {
        Select,
    }

    public class EventTrigger : MonoBehaviour
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.Select;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get { return m_Delegates; }
            set { m_Delegates = value; }
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            foreach (Entry entry in m_Delegates)
            {
                if (entry.eventID == EventTriggerType.Select)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
