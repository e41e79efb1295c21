// Plain stand-in for UnityEngine.UI (Image, Text, Button): they keep the state that the host shows as text and
// draw nothing. It is not Unity: only the members that the game's scripts and the example call.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>The alpha that the last cross-fade goes to; the fade itself is not drawn.</summary>
        public float alpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
