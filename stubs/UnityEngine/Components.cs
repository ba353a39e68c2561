// Stand-in for the Unity engine: animation, sound, particles, camera, 2D physics, the Android
// bridge and the other plain components. What a player would see or hear goes to Engine.reports.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host may bind a trigger to an action, as an animation clip shows or hides an object.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, Action> bindings = new Dictionary<string, Action>();

        public void SetTrigger(string name)
        {
            if (bindings.TryGetValue(name, out Action action))
                action();
        }

        public void Bind(string trigger, Action action)
        {
            bindings[trigger] = action;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Engine.Report("sound: " + (clip != null ? clip.name : "none") + " at " + volumeScale);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Engine.Report("particles: " + name);
        }

        public void Stop()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Screen and world share one scale here.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.all)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && go.tag == "MainCamera" && go.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
        }
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Each call prints one line with its method and arguments and answers the default of its
    /// type, or what a test's own call put in answers: so "buy" answers false, unpaid.
    /// </summary>
    public class AndroidJavaObject
    {
        public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.Report("android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return answers.TryGetValue(methodName, out object answer) ? (T)answer : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
