// Stand-in for Unity's UI (UnityEngine.UI): only the fields that the game's scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A bare field here; Unity's Slider clamps value to its min and max and fires
        /// onValueChanged.
        /// </summary>
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }
}
