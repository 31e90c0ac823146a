// Stand-in for the FairyGUI library: packages, components, windows and their events kept as plain
// objects. It exists so the game's windows can run here without Unity; nothing is drawn, and
// Window.showing tells the example what is on screen.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace FairyGUI
{
    public delegate void EventCallback0();

    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object data;
    }

    public class EventDispatcher
    {
    }

    public class EventListener
    {
        private readonly List<EventCallback1> _callbacks = new List<EventCallback1>();

        public EventListener(EventDispatcher owner, string type)
        {
        }

        public void Add(EventCallback0 callback)
        {
            _callbacks.Add(context => callback());
        }

        public void Add(EventCallback1 callback)
        {
            _callbacks.Add(callback);
        }

        public void Call()
        {
            Call(null);
        }

        public void Call(object data)
        {
            foreach (var callback in _callbacks.ToList())
            {
                callback(new EventContext { data = data });
            }
        }
    }

    public class GObject : EventDispatcher
    {
        public string name;
        public readonly EventListener onClick;
        public readonly EventListener onTouchBegin;

        public GObject()
        {
            onClick = new EventListener(this, "onClick");
            onTouchBegin = new EventListener(this, "onTouchBegin");
        }

        public GComponent asCom => this as GComponent;
        public GGraph asGraph => this as GGraph;
        public GButton asButton => this as GButton;
        public GTextField asTextField => this as GTextField;
        public GSlider asSlider => this as GSlider;

        /// <summary>
        /// A finger's tap: touch-begin, then click.
        /// </summary>
        public virtual void Tap()
        {
            onTouchBegin.Call();
            onClick.Call();
        }
    }

    public class GGraph : GObject
    {
    }

    public class GTextField : GObject
    {
        public string text = "";
    }

    /// <summary>
    /// A check button turns its selected state over on each tap, before the click listeners run.
    /// </summary>
    public class GButton : GObject
    {
        public bool selected;
        internal bool _check;

        public override void Tap()
        {
            onTouchBegin.Call();
            selected ^= _check;
            onClick.Call();
        }
    }

    public class GSlider : GObject
    {
        public double value;
        public readonly EventListener onChanged;

        public GSlider()
        {
            onChanged = new EventListener(this, "onChanged");
        }

        /// <summary>
        /// A finger's drag of the grip to a value.
        /// </summary>
        public void Drag(double to)
        {
            value = to;
            onChanged.Call();
        }
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();

        public GObject GetChild(string name)
        {
            return _children.FirstOrDefault(c => c.name == name);
        }

        public GObject[] GetChildren()
        {
            return _children.ToArray();
        }
    }

    public class Window : GComponent
    {
        public static readonly List<Window> showing = new List<Window>();
        private bool _inited;
        public GComponent contentPane;

        public bool isShowing => showing.Contains(this);

        public void Show()
        {
            if (!_inited)
            {
                _inited = true;
                OnInit();
            }
            if (!isShowing)
            {
                showing.Add(this);
                OnShown();
            }
        }

        public void Hide()
        {
            showing.Remove(this);
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }
    }

    /// <summary>
    /// A package is a JSON file under Resources: each component's name with its children's names
    /// and kinds (graph, button, check, text, slider).
    /// </summary>
    public static class UIPackage
    {
        private static readonly Dictionary<string, JObject> _packages = new Dictionary<string, JObject>();

        public static void AddPackage(string path)
        {
            _packages[Path.GetFileName(path)] = JObject.Parse(File.ReadAllText(UnityEngine.Resources.Find(path)));
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            var component = new GComponent { name = resName };
            foreach (var child in (JObject) _packages[pkgName][resName])
            {
                GObject obj = (string) child.Value switch
                {
                    "button" => new GButton(),
                    "check" => new GButton { _check = true },
                    "text" => new GTextField(),
                    "slider" => new GSlider(),
                    _ => new GGraph()
                };
                obj.name = child.Key;
                component._children.Add(obj);
            }
            return component;
        }
    }
}
