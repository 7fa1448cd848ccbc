// Stand-in for the engine's UI packages (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): controls keep their values and call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) { _listeners.Add(call); }
        public void RemoveListener(Action call) { _listeners.Remove(call); }

        public void Invoke()
        {
            foreach (Action a in _listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T>
    {
        private List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) { _listeners.Add(call); }
        public void RemoveListener(Action<T> call) { _listeners.Remove(call); }

        public void Invoke(T value)
        {
            foreach (Action<T> a in _listeners.ToArray())
            {
                try { a(value); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        private bool _isOn;

        /// <summary>Setting a new value calls the listeners, as the control does.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class ToggleGroup : EventSystems.UIBehaviour { }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public RectTransform handleRect;
        public float minValue;
        public float maxValue = 1;
        private float _value;

        /// <summary>Clamped to the range; a new value calls the listeners.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                float v = float.IsNaN(value) ? minValue : Mathf.Clamp(value, minValue, maxValue);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float size;
        public float value;
    }
}
