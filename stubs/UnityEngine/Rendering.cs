// Stand-in for the Unity engine's camera, renderers, particles, animation and audio. Nothing is
// drawn or heard: renderers are data, particles only time their play, the Animator plays clips the
// host gives it and fires their events, and audio sources keep a record of what they played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic: ScreenToWorldPoint maps the screen onto 2 x orthographicSize units of height
    /// around the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        static List<Camera> cameras = new List<Camera>();

        public float orthographicSize = 5f;

        public Camera()
        {
            cameras.Add(this);
        }

        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                return cameras.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        /// <summary>
        /// This ignores the camera's rotation and always treats the view as orthographic. Unity's
        /// conversion uses the camera's full transform and its projection mode.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                center.y + (position.y / Screen.height * 2f - 1f) * halfHeight, center.z + position.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
        public Color startColor = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public Gradient colorGradient;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }
    }

    [Serializable]
    public class Gradient
    {
    }

    public enum ParticleSystemGradientMode
    {
        Gradient,
        RandomColor,
    }

    public enum ParticleSystemStopAction
    {
        Disable,
    }

    /// <summary>
    /// Plays for its duration when played or when its object turns active; with the stop action
    /// Disable it then turns its object off.
    /// </summary>
    public class ParticleSystem : Component
    {
        float duration = 1f;
        bool loop;
        ParticleSystemStopAction stopAction;
        MinMaxGradient startColor;
        /// <summary>
        /// This is stored only, so turning emission off changes nothing here. In Unity it stops new
        /// particles from being emitted.
        /// </summary>
        bool emissionEnabled = true;
        [NonSerialized] bool playing;
        [NonSerialized] float elapsed;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            playing = true;
            elapsed = 0f;
        }

        /// <summary>
        /// This plays on every activation. Unity starts a system on activation only when its
        /// playOnAwake is set.
        /// </summary>
        internal override void OnEngineEnable()
        {
            Play();
        }

        internal override void OnEngineDisable()
        {
            playing = false;
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!playing || loop)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                playing = false;
                if (stopAction == ParticleSystemStopAction.Disable)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        public struct MainModule
        {
            ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }

            public ParticleSystemStopAction stopAction
            {
                get { return system.stopAction; }
                set { system.stopAction = value; }
            }
        }

        public struct EmissionModule
        {
            ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public ParticleSystemGradientMode mode { get; set; }

            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
                mode = ParticleSystemGradientMode.Gradient;
            }
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>
    /// Plays the clip named like the state from the start; its events call their method by name on
    /// this object when the clip's time passes them. A state with no clip just holds.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] AnimationClip clip;
        [NonSerialized] List<AnimationEvent> events;
        [NonSerialized] float time;
        [NonSerialized] int nextEvent;

        public string state { get; private set; }

        /// <summary>
        /// The layer and normalizedTime are ignored, and states are found by clip name. Unity looks
        /// states up in the controller and starts at normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            clip = clips.FirstOrDefault(c => c.name == stateName);
            events = clip == null ? null : clip.events.OrderBy(e => e.time).ToList();
            time = 0f;
            nextEvent = 0;
        }

        /// <summary>
        /// fixedTime is ignored, so play always starts from zero, unlike Unity.
        /// </summary>
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f)
        {
            Play(stateName, layer);
        }

        /// <summary>
        /// Values are stored but never read, so no transition follows from them, unlike Unity's
        /// state machine.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!enabled || clip == null)
            {
                return;
            }
            AnimationClip playing = clip;
            time += deltaTime * speed;
            while (clip == playing && nextEvent < events.Count && events[nextEvent].time <= time)
            {
                gameObject.SendMessage(events[nextEvent++].functionName);
            }
            if (clip == playing && time >= playing.length)
            {
                if (playing.loop)
                {
                    time -= playing.length;
                    nextEvent = 0;
                }
                else
                {
                    clip = null;
                }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;

        /// <summary>
        /// The names of the clips played, muted or not, in order.
        /// </summary>
        [NonSerialized] public List<string> played = new List<string>();

        public void Play()
        {
            played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot.name);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}
