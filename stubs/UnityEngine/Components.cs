// Stand-in for the Unity engine: the built-in components, UI, events, scenes and ads that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        // The enabled colliders that contain the point, nearest centre first.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            List<CircleCollider2D> hits = new List<CircleCollider2D>();
            foreach (CircleCollider2D c in PlayerLoop.ActiveColliders())
            {
                if (Vector3.Distance(c.transform.position, origin) <= c.radius) hits.Add(c);
            }
            hits.Sort((a, b) => Vector3.Distance(a.transform.position, origin).CompareTo(Vector3.Distance(b.transform.position, origin)));
            return hits.ConvertAll(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
    }

    // A scene may give a state an event (method name and interval), called by SendMessage while that
    // state lasts: this stands in for animation-clip events.
    public class Animator : Behaviour
    {
        [Serializable]
        public class StateEvent
        {
            public string state;
            public string method;
            public float interval;
        }

        public StateEvent[] stateEvents = new StateEvent[0];
        public string state = "";
        internal float stateTime;

        /// <summary>
        /// SetTrigger switches the state directly instead of setting a controller parameter, and
        /// naming the current state again does not restart it.
        /// </summary>
        public void SetTrigger(string name) { Play(name); }

        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            stateTime = 0f;
        }

        internal void Advance(float seconds)
        {
            // Only the first event for the current state can fire per call, and stateTime grows
            // only while that state has an event.
            foreach (StateEvent e in stateEvents)
            {
                if (e.state != state) continue;
                stateTime += seconds;
                if (stateTime + 0.0001f < e.interval) return;
                stateTime -= e.interval;
                gameObject.SendMessage(e.method);
                return;
            }
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Does nothing here, while Unity blends toward the named clip.
        /// </summary>
        public void CrossFade(string animation) { }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public class ParticleSystem : Component
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the step.
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // Plays the ad at once; it finishes unless a test says otherwise.
    public static class Advertisement
    {
        public static ShowResult nextResult = ShowResult.Finished;
        public static int shown;

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            Debug.Log("Ad " + placementId + ": " + nextResult);
            options.resultCallback(nextResult);
        }
    }
}
