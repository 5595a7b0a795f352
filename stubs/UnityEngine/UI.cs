// A plain stand-in for the Unity engine, written for this project's scripts: the UI widgets (Text, Image,
// Button, Toggle with ToggleGroup, InputField) and their events. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font = new Font { name = "Arial" };
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize() { }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool _isOn;
        [SerializeField]
        private ToggleGroup _group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting it raises onValueChanged when it changes; turning it on turns off the others of its
        /// group, and the last one on in a group stays on.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) { return; }
                _isOn = value;
                if (_group != null)
                {
                    if (_isOn || !_group.AnyTogglesOn())
                    {
                        _isOn = true;
                        _group.NotifyToggleOn(this);
                    }
                }
                if (_isOn == value) { onValueChanged.Invoke(_isOn); }
            }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) { _group.toggles.Remove(this); }
                _group = value;
                if (_group == null) { return; }
                _group.toggles.Add(this);
                if (_isOn) { _group.NotifyToggleOn(this); }
            }
        }

        private void Awake()
        {
            if (_group != null && !_group.toggles.Contains(this)) { _group.toggles.Add(this); }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.ToArray())
            {
                if (other != toggle && other != null) { other.isOn = false; }
            }
        }

        internal bool AnyTogglesOn() { return toggles.Exists(t => t != null && t.isOn); }
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [SerializeField]
        private string _text = string.Empty;

        public Text textComponent;
        public OnValidateInput onValidateInput;

        /// <summary>Setting the text passes each character through onValidateInput, as typing does.</summary>
        public string text
        {
            get { return _text; }
            set
            {
                _text = string.Empty;
                foreach (var c in value ?? string.Empty) { TypeChar(c); }
            }
        }

        /// <summary>Host API: types one character: the validator may change it or drop it ('\0').</summary>
        public void TypeChar(char c)
        {
            if (onValidateInput != null) { c = onValidateInput(_text, _text.Length, c); }
            if (c == '\0') { return; }
            _text += c;
            if (textComponent != null) { textComponent.text = _text; }
        }
    }
}
