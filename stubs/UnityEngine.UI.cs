// Stand-in for Unity's UI package and events: texts, images, buttons, input fields, sliders, scroll
// views, canvas scalers, and UnityEvent listeners. The host clicks a button by invoking its onClick
// when the button is active and interactable.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            calls.ToList().ForEach(c => c());
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ToList().ForEach(c => c(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite, disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;

        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        // Clamped to the range; a change, and only a change, fires onValueChanged.
        public float value
        {
            get { return current; }
            set
            {
                float v = System.Math.Clamp(wholeNumbers ? (float)System.Math.Round(value) : value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize, ScaleWithScreenSize
        }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
    }
}
