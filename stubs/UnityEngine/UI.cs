// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement), written from this game's callers. Nothing is drawn: Text and
// Image hold what they are given, Button and Slider call their listeners. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A call set up in the scene (Unity's persistent listener): a target, a method name and
        // an optional fixed argument. Instantiate points targets inside the original to the copy.
        class Call { public Object target; public string method; public object arg; }
        List<Call> persistent = new List<Call>();

        /// <summary>For the host: wires the event to a method by name, as the Inspector does.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null)
        {
            persistent.Add(new Call { target = target, method = method, arg = arg });
        }

        protected void InvokePersistent(object dynamicArg)
        {
            foreach (Call c in persistent.ToList())
            {
                if (c.target == null) continue;
                object arg = c.arg ?? dynamicArg;
                Engine.Call((Component)c.target, c.method, arg);
            }
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(c => new Call { target = (Object)Engine.Remap(c.target, map), method = c.method, arg = c.arg }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in calls.ToList()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToList()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        // Kept within minValue..maxValue; a change calls onValueChanged.
        public float value
        {
            get { return Math.Clamp(current, minValue, Math.Max(minValue, maxValue)); }
            set
            {
                float v = Math.Clamp(value, minValue, Math.Max(minValue, maxValue));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.RequestScene(sceneName);
            return new AsyncOperation();
        }
    }
}
