// Stand-in for the game engine's UI, text, events and scenes: plain holders of the values the game sets and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class TrailRenderer : Component
    {
        public void Clear()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Button : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Not serialized: listeners added at run time stay with this button, as in the engine.</summary>
        [NonSerialized] public UnityEvent onClick = new UnityEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>Nothing scrolls on its own here.</summary>
        public void StopMovement()
        {
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 1;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// The calls the editor saved in a prefab, run first, then the run-time listeners (the scene builder's AddListener);
    /// RemoveAllListeners leaves the saved calls, as in the engine.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in calls) call.Invoke();
            foreach (var call in listeners.ToArray()) call();
        }
    }

    /// <summary>A saved call: the public method of that name on a component of the target object.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public GameObject target;
        public string method;

        internal void Invoke()
        {
            var component = target.GetComponents<Component>().First(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
            component.GetType().GetMethod(method, Type.EmptyTypes).Invoke(component, null);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Host only: the code that builds the named scene's objects.</summary>
        public static void Register(string name, Action builder) => builders[name] = builder;

        /// <summary>During a frame the load happens at its end, as the engine defers it; between frames at once.</summary>
        public static void LoadScene(string name)
        {
            if (Engine.inStep) Engine.pendingScene = name;
            else LoadSceneNow(name);
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (var root in Engine.RootObjects)
                if (!root.dontDestroy) Object.DestroyImmediate(root);
            builders[name]();
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";

        public string text { get { return m_text; } set { m_text = value; } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
