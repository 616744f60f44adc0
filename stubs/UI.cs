// Stand-in for Unity UI (UnityEngine.UI) and its event system (UnityEngine.EventSystems): the controls'
// state as the scripts read and write it. Nothing is drawn; the host prints the texts.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        string m_Text = string.Empty;

        // Unity's setter keeps "" for null.
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Button : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// A plain field: setting it raises no event, whereas Unity's Toggle raises onValueChanged
        /// when isOn changes.
        /// </summary>
        public bool isOn;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        float max = 1f;
        float current;

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        // As Unity: a value changed by a person or by code raises onValueChanged (the scene wires its handler).
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, max);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public SliderEvent onValueChanged = new SliderEvent();

        public class SliderEvent : UnityEngine.Events.UnityEvent<float>
        {
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public Text captionText = new Text();
        int current;

        // Setting the value shows that option's text in the caption.
        public int value
        {
            get { return current; }
            set
            {
                // Clamps as Unity does, but this stub has no onValueChanged, so setting the value
                // raises no event.
                current = options.Count == 0 ? 0 : Math.Max(0, Math.Min(value, options.Count - 1));
                if (options.Count > 0)
                {
                    captionText.text = options[current].text;
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (Action<T> call in listeners.ToArray())
            {
                call(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick
    }

    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// The stub only holds the entries and invokes none of them; in Unity the event system
        /// calls the matching callbacks when pointer events occur.
        /// </summary>
        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.SceneManagement
{
    // Hands the scene name to the host, which swaps the scene once the current command has finished.
    public static class SceneManager
    {
        public static string requested;

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
        }
    }
}
