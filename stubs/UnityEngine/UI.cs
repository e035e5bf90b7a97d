// Stand-in for UnityEngine.UI: graphics with a colour, images, texts and buttons whose click runs onClick while interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Transform rectTransform => transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>What a click does: onClick runs only while the button is interactable and active.</summary>
        public void Click()
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }
}
