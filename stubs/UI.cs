// Stand-in for the game engine's UI (UnityEngine.UI): images, texts, toggles and buttons hold their
// values; the buttons' and toggles' listener lists are what a scene wires and the host presses.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
        public List<Action<bool>> onValueChanged = new List<Action<bool>>();
    }

    public class Button : Behaviour
    {
        public List<Action> onClick = new List<Action>();
    }
}
