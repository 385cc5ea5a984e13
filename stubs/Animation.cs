// Stand-in for Unity's animation: the Animator runs a controller of states, state machine
// behaviours and transitions (bools, triggers, time); the legacy Animation keeps clip states.
// Nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        public string name;
        public bool IsName(string stateName) => name == stateName;
    }

    /// <summary>The controller asset: states with their behaviours, and transitions tried in order.</summary>
    public class AnimatorController : Object
    {
        public class State { public string name; public StateMachineBehaviour[] behaviours; }
        /// <summary>From null means from any state; a parameter with null value is a trigger; else a bool. Seconds &gt;= 0 means after that time.</summary>
        public class Transition { public string from, to, parameter; public bool? value; public float seconds = -1; }

        public readonly List<State> states = new List<State>();
        public readonly List<Transition> transitions = new List<Transition>();

        public AnimatorController AddState(string state, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = state, behaviours = behaviours });
            return this;
        }
        public AnimatorController WhenBool(string from, string to, string parameter, bool value) => Add(new Transition { from = from, to = to, parameter = parameter, value = value });
        public AnimatorController OnTrigger(string from, string to, string parameter) => Add(new Transition { from = from, to = to, parameter = parameter });
        public AnimatorController After(string from, string to, float seconds) => Add(new Transition { from = from, to = to, seconds = seconds });
        AnimatorController Add(Transition t) { transitions.Add(t); return this; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        public AnimatorController runtimeAnimatorController;
        public string currentState;
        public float[] ikPositionWeights = new float[4], ikRotationWeights = new float[4];
        public Vector3[] ikPositions = new Vector3[4];
        public Quaternion[] ikRotations = new Quaternion[4];
        readonly Dictionary<int, bool> _parameters = new Dictionary<int, bool>();
        Dictionary<string, StateMachineBehaviour[]> _behaviours;
        float _stateTime;

        public static int StringToHash(string name)
        {
            unchecked { int h = 23; foreach (char c in name) h = h * 31 + c; return h; }
        }

        public void SetBool(int id, bool value) => _parameters[id] = value;
        public bool GetBool(int id) => _parameters.TryGetValue(id, out var v) && v;
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => _parameters[id] = false;

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeights[(int)goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeights[(int)goal] = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[(int)goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[(int)goal] = goalRotation;

        /// <summary>This animator's own copies of the controller's behaviours, made at first use.</summary>
        Dictionary<string, StateMachineBehaviour[]> Behaviours => _behaviours ??=
            runtimeAnimatorController == null ? new Dictionary<string, StateMachineBehaviour[]>()
            : runtimeAnimatorController.states.ToDictionary(s => s.name, s => s.behaviours.Select(b => Instantiate(b)).ToArray());

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => Behaviours.Values.SelectMany(b => b).OfType<T>().ToArray();

        void Call(string state, Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            var info = new AnimatorStateInfo { name = state };
            foreach (var b in Behaviours[state])
            {
                try { call(b, info); }
                catch (Exception e) { Engine.LogException(e, b, "state " + state); }
            }
        }

        void Tick()
        {
            var controller = runtimeAnimatorController;
            if (controller != null && controller.states.Count > 0)
            {
                if (currentState == null)
                {
                    currentState = controller.states[0].name;
                    _stateTime = 0;
                    Call(currentState, (b, i) => b.OnStateEnter(this, i, 0));
                }
                else
                {
                    _stateTime += Time.deltaTime;
                    var t = controller.transitions.FirstOrDefault(x => (x.from == null || x.from == currentState) && Holds(x));
                    if (t != null)
                    {
                        if (t.parameter != null && t.value == null) ResetTrigger(StringToHash(t.parameter));
                        Call(currentState, (b, i) => b.OnStateExit(this, i, 0));
                        currentState = t.to;
                        _stateTime = 0;
                        Call(currentState, (b, i) => b.OnStateEnter(this, i, 0));
                    }
                }
                Call(currentState, (b, i) => b.OnStateUpdate(this, i, 0));
            }
            foreach (var m in gameObject.Components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, "OnAnimatorIK", 0);
        }

        bool Holds(AnimatorController.Transition t) =>
            t.seconds >= 0 ? _stateTime >= t.seconds : GetBool(StringToHash(t.parameter)) == (t.value ?? true);

        /// <summary>Each animator of an active object whose scripts have started.</summary>
        internal static void UpdateAll()
        {
            foreach (var a in FindObjectsOfType<Animator>())
                if (!a._destroyed && a.gameObject.activeInHierarchy && a.gameObject.Components.OfType<MonoBehaviour>().All(m => m._started))
                    a.Tick();
        }
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float time, speed = 1, length;
    }

    /// <summary>Legacy Animation: clip states by name and the one playing.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationState> clips = new List<AnimationState>();
        public string playing;

        public AnimationState this[string name] => clips.FirstOrDefault(c => c.name == name);
        public void AddClip(string clipName, float length) => clips.Add(new AnimationState { name = clipName, length = length });
        public void CrossFade(string animation) => playing = animation;
    }
}
