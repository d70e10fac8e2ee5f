// Stand-in for Unity UI and TextMeshPro (not their code): texts, images, buttons, toggles and the
// dropdown, with layout calls that do nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyle fontStyle;
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// This stub does nothing here, whereas Unity rebuilds the layout under the given root at
        /// once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Adds nothing to Transform in this stub; Unity's RectTransform also carries a rect, anchors
    /// and a pivot.
    /// </summary>
    public class RectTransform : Transform
    {
    }

    public class Sprite : Object
    {
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    // Shows the chosen option in its caption text.
    public class TMP_Dropdown : MonoBehaviour
    {
        private int _value;

        public TMP_Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    SetValueWithoutNotify(value);
                    onValueChanged.Invoke(_value);
                }
            }
        }

        public void SetValueWithoutNotify(int input)
        {
            _value = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            SetValueWithoutNotify(0);
        }

        public void AddOptions(List<string> optionTexts)
        {
            options.AddRange(optionTexts.Select(t => new OptionData { text = t }));
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = options.Count > _value ? options[_value].text : "";
            }
        }

        public class OptionData
        {
            public string text;
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}
