// Stand-in for Unity's engine: Animator (records parameters; no controller, so the state changes only through Play or CrossFade) and legacy Animation.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private string state;
        public float normalizedTime;
        public float length;

        public AnimatorStateInfo(string state, float normalizedTime, float length)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public bool IsName(string name)
        {
            return state != null && (name == state || name == "Base Layer." + state);
        }

        public int nameHash { get { return state == null ? 0 : Animator.StringToHash("Base Layer." + state); } }
        public int fullPathHash { get { return nameHash; } }
        public int shortNameHash { get { return state == null ? 0 : Animator.StringToHash(state); } }
    }

    public class Animator : Behaviour
    {
        // Every state lasts this long, so normalizedTime passes 1 one second (scaled, at speed 1) after Play.
        public const float StateLength = 1f;

        // Runtime state: [NonSerialized] so a clone starts fresh, as Unity's Instantiate does.
        [System.NonSerialized] private readonly Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private string state;
        private float stateStartTime;
        private float stateStartNormalized;
        private float currentSpeed = 1f;
        private string nextState;
        private float transitionEnd;

        // Every trigger set, in order, for tests.
        [System.NonSerialized] public readonly List<string> Triggers = new List<string>();

        public bool WasTriggered(string name)
        {
            return Triggers.Contains(name);
        }

        // The current state's short name ("Idle"), or null before any Play.
        public string CurrentState { get { return state; } }

        public float speed
        {
            get { return currentSpeed; }
            set
            {
                stateStartNormalized = CurrentNormalizedTime();
                stateStartTime = Time.time;
                currentSpeed = value;
            }
        }

        public void SetTrigger(string name)
        {
            triggers[name] = true;
            Triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers[name] = false;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float value; return floats.TryGetValue(name, out value) ? value : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int value; return ints.TryGetValue(name, out value) ? value : 0; }

        // stateName may be "X" or "Base Layer.X".
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (stateName.StartsWith("Base Layer."))
                stateName = stateName.Substring("Base Layer.".Length);
            state = stateName;
            stateStartTime = Time.time;
            stateStartNormalized = normalizedTime;
            nextState = null;
        }

        // A transition from the current state to stateName for transitionDuration seconds (scaled time):
        // meanwhile IsInTransition is true and the next state is stateName; then stateName is the current state.
        // What a controller's transition does; tests use it, since there are no controller assets.
        public void CrossFade(string stateName, float transitionDuration, int layer = -1)
        {
            if (stateName.StartsWith("Base Layer."))
                stateName = stateName.Substring("Base Layer.".Length);
            nextState = stateName;
            transitionEnd = Time.time + transitionDuration;
        }

        private void EndTransition()
        {
            if (nextState != null && Time.time >= transitionEnd)
                Play(nextState);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EndTransition();
            return new AnimatorStateInfo(state, CurrentNormalizedTime(), StateLength);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            EndTransition();
            return new AnimatorStateInfo(nextState, 0f, nextState == null ? 0f : StateLength);
        }

        public bool IsInTransition(int layerIndex)
        {
            EndTransition();
            return nextState != null;
        }

        private float CurrentNormalizedTime()
        {
            if (state == null)
                return 0f;
            return stateStartNormalized + (Time.time - stateStartTime) * currentSpeed / StateLength;
        }

        // CRC-32 of the name, as Unity hashes state names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length = 1f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        // Any clip name answers with a state (length 1 s), made on first use.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState animationState;
                if (!states.TryGetValue(name, out animationState))
                {
                    animationState = new AnimationState { name = name };
                    states[name] = animationState;
                }
                return animationState;
            }
        }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            this[animation].time = 0f;
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
