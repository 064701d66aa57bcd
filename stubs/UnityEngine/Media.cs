// A stand-in of the engine's art, sound and animation: named placeholders that keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A placeholder picture: only its name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A placeholder sound: only its name.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    /// <summary>
    /// Plays nothing aloud; keeps the clip, the volume and whether it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
    }

    /// <summary>
    /// A script on an animator state, told when the state is entered.
    /// </summary>
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Plays named states; a state may end after its length and lead to a next state.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string next, StateMachineBehaviour[] behaviours)> states = new Dictionary<string, (float, string, StateMachineBehaviour[])>();
        string firstState;
        float time;

        public float speed = 1;

        /// <summary>
        /// The state playing, null before the first frame.
        /// </summary>
        public string playing { get; private set; }

        /// <summary>
        /// Adds a state; the first one added plays first. A length of 0 never ends.
        /// </summary>
        public void AddState(string name, float length, string next, params StateMachineBehaviour[] behaviours)
        {
            states[name] = (length, next, behaviours);
            firstState ??= name;
        }

        /// <summary>
        /// Starts that state, unless it is already playing.
        /// </summary>
        public void Play(string stateName)
        {
            if (playing != stateName)
            {
                Enter(stateName);
            }
        }

        internal void Step(float dt)
        {
            if (playing == null && firstState != null)
            {
                Enter(firstState);
            }
            time += dt * speed;
            if (playing != null && states.TryGetValue(playing, out var state) && state.length > 0 && time >= state.length && state.next != null)
            {
                Enter(state.next);
            }
        }

        void Enter(string name)
        {
            playing = name;
            time = 0;
            if (states.TryGetValue(name, out var state))
            {
                foreach (var behaviour in state.behaviours)
                {
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
                }
            }
        }
    }
}
