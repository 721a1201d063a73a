// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour, Transform, Collider, Camera and AudioSource (UnityEngine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
            internal set { mGameObject = value; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public Collider collider
        {
            get { return mGameObject.collider; }
        }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set
            {
                if (mGameObject != null)
                    mGameObject.name = value;
                else
                    base.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        // Toggling a script on an active object runs its OnEnable/OnDisable.
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mGameObject != null && mGameObject.activeInHierarchy && !destroyed)
                    Engine.CallMessage(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs the routine now up to its first yield; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            if (mGameObject == null || !mGameObject.activeInHierarchy)
            {
                Engine.Log("[Coroutine] couldn't be started because the game object '" + name + "' is inactive");
                co.done = true;
                return co;
            }
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if (co.owner == this)
                    co.done = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position: the parents' positions plus the local one (scale is left out).
        public Vector3 position
        {
            // Unity also applies each parent's rotation and scale to the offset; this stub has no
            // rotation and only sums positions.
            get { return mParent != null ? mParent.position + localPosition : localPosition; }
            set { localPosition = mParent != null ? value - mParent.position : value; }
        }

        // Setting keeps localPosition.
        public Transform parent
        {
            get { return mParent; }
            // Unity's setter keeps the world position and changes localPosition instead.
            set { SetParentInternal(value); }
        }

        internal void SetParentInternal(Transform value)
        {
            if (mParent != null)
                mParent.children.Remove(this);
            mParent = value;
            if (value != null)
                value.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A direct child by name.
        public Transform Find(string name)
        {
            // Unity's Find also takes a slash-separated path to reach deeper children; here such a
            // path finds nothing.
            foreach (Transform child in children)
                if (child.gameObject.name == name)
                    return child;
            return null;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Play and Stop do nothing here, whereas Unity plays and stops the clip.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
