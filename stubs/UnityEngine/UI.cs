// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): Text, Image, Button,
// InputField, Dropdown and Toggle with their events, as the scripts and the host use them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) Engine.Run(() => call()); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) Engine.Run(() => call(arg0)); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return current; }
            set
            {
                // Any integer is stored and reported; Unity clamps the value to the option
                // indices.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
