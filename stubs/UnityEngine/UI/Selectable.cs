// Stand-in for Unity UI: Selectable and Button (click raises onClick; no colour transitions).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unlike Unity's Button, there is no interactable flag, so only IsActive gates the
            // click.
            if (eventData.button == PointerEventData.InputButton.Left && IsActive())
            {
                m_OnClick.Invoke();
            }
        }
    }
}
