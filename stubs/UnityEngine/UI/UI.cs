// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Button, Toggle): holders of what is set
// plus the events that clicks and toggles fire. It draws nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        // The blank sprites have no size of their own, so the size stays as it is.
        public void SetNativeSize() { }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Fires onValueChanged when the value changes.
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}
