using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Generic implementation of the Singleton pattern for MonoBehaviour classes
    /// that use the Awake()/OnDestroy() methods. Thread safety is not guaranteed.
    /// 
    /// Simple usage:
    ///     public class Foo : Singleton<Foo> { ... }
    /// </summary>
    /// <typeparam name="T">The concrete MonoBehaviour type of the singleton.</typeparam>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        /// <summary>
        /// This is a static per closed type, so each T keeps its own instance.
        /// </summary>
        private static T m_Instance;

        /// <summary>
        /// Public accessor to the singleton instance. Returns null while no instance exists.
        /// </summary>
        public static T instance
        {
            get
            {
                return m_Instance;
            }
            protected set
            {
                m_Instance = value;
            }
        }

        /// <summary>
        /// Determines if the singleton instance exists and is safe to use.
        /// </summary>
        public static bool IsInstanceExists
        {
            get { return m_Instance != null; }
        }

        /// <summary>
        /// The first instance wins. A later duplicate destroys its whole GameObject, not only this
        /// component.
        /// </summary>
        protected virtual void Awake()
        {
            if (m_Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                m_Instance = (T)this;
            }
        }

        /// <summary>
        /// Only the registered instance clears the static. Destroying a duplicate leaves the live
        /// instance in place.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }
    }
}
