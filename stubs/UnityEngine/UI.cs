// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the fields and calls
// the game uses, with button clicks, input fields, their focus and their end-of-edit event. Nothing
// is laid out or drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        /// <summary>The field that has focus; Engine.Type types into it.</summary>
        internal static InputField focused;

        public Graphic placeholder;
        public Text textComponent;
        public bool shouldHideMobileInput;
        public SubmitEvent onEndEdit = new SubmitEvent();
        private string value = string.Empty;

        /// <summary>Shown through the text component, as the engine's field does.</summary>
        public string text
        {
            get => value;
            set
            {
                this.value = value ?? string.Empty;
                if (textComponent != null)
                    textComponent.text = this.value;
            }
        }

        public bool isFocused => focused == this;

        public void ActivateInputField()
        {
            // Focus is taken at once here; Unity's field only takes it on its next update, so
            // isFocused turns true a frame later there.
            if (enabled && interactable && gameObject.activeInHierarchy)
                focused = this;
        }

        public void DeactivateInputField()
        {
            if (focused == this)
                focused = null;
        }

        private void OnDisable()
        {
            DeactivateInputField();
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public enum AspectMode { None, FitInParent }

        public AspectMode aspectMode;
    }
}
