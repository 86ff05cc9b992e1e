// Stand-in for Unity's UI: texts, images and buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Host: a tap, which runs onClick only while the button is active and interactable.
        /// </summary>
        public void Click()
        {
            if (gameObject.activeInHierarchy && interactable)
            {
                onClick.Invoke();
            }
        }

        /// <summary>
        /// Listeners can only be added; Unity's onClick also offers RemoveListener and
        /// RemoveAllListeners.
        /// </summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners)
                {
                    call();
                }
            }
        }
    }
}
