// Stand-in for the Unity engine (plain): UnityEvent and the UI components (Graphic, Image, Text, Button, Toggle).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var a in calls.ToArray()) a(); }
        // An instantiated copy keeps the listeners bound to objects (as wired in the editor), moved onto the copies; lambdas are not kept.
        internal UnityEvent Copy(Func<object, object> map)
        {
            var e = (UnityEvent)MemberwiseClone();
            e.calls = new List<UnityAction>();
            foreach (var d in calls)
                if (d.Target == null) e.calls.Add(d);
                else if (d.Target is Object) e.calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(d.Target), d.Method));
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
