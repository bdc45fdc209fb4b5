// Stand-in for Unity's UI, events, event system and scene manager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builds = new Dictionary<int, Action>();

        /// <summary>Stand-in only: the host registers the code that builds a scene of the build list.</summary>
        public static void Register(int sceneBuildIndex, Action build) => builds[sceneBuildIndex] = build;

        /// <summary>Destroys every object, then builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // Unlike Unity, which completes the load in the next frame, this destroys every root
            // object and builds the scene at once, and an unregistered index throws
            // KeyNotFoundException.
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) g.Kill();
            builds[sceneBuildIndex]();
        }
    }
}
