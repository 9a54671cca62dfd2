// Stand-in for the Unity engine: cameras, renderers, gizmos, animators and audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera current;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        // A perspective camera over Screen.width x Screen.height pixels.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * pos.x / Screen.width - 1) * h * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * h;
            // The ray starts at the camera's own position, while Unity's ScreenPointToRay starts
            // it on the near clipping plane.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int particleCount;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        internal void Advance() { particleCount += isPlaying ? 1 : 0; }
    }

    // The editor's scene view: each drawing is a line of text.
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { Console.WriteLine($"gizmo sphere {center} r {radius} {color}"); }
        public static void DrawRay(Vector3 from, Vector3 direction) { Console.WriteLine($"gizmo ray {from} {direction} {color}"); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Console.WriteLine($"gizmo wire cube {center} {size} {color}"); }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation) { Console.WriteLine($"gizmo mesh {mesh?.name} {position} {color}"); }
    }

    public class AnimatorState
    {
        public string name;
        public float length;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    // Parameters and a plain chain of states, each entered when the one before has run its length.
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public AnimatorState[] states = new AnimatorState[0];
        public int state = -1;
        public float stateTime;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// A trigger stays true here until it is set false, since no transition consumes it; Unity
        /// resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }

        internal void Advance(float dt)
        {
            stateTime += dt;
            if (state + 1 < states.Length && (state < 0 || stateTime >= states[state].length))
            {
                state++;
                stateTime = 0;
                foreach (StateMachineBehaviour b in states[state].behaviours)
                {
                    b.OnStateEnter(this, new AnimatorStateInfo(), 0);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays for its clip's length at its pitch.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float time;
        bool playing;

        public bool isPlaying { get { return playing && clip != null && time < clip.length; } }

        public void Play()
        {
            playing = true;
            time = 0;
        }

        public void Stop() { playing = false; }
        internal void Advance(float dt) { time += playing ? dt * Mathf.Abs(pitch) : 0; }
    }

    public class AudioListener : Behaviour
    {
    }
}
