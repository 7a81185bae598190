// Stand-in for UnityEngine Animator, Animation, AnimationState, AnimationClip, RuntimeAnimatorController: calls are recorded, nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }
    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string state { get; private set; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// transitionDuration is ignored and the state switches at once, whereas Unity blends over
        /// that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public void Stop() { state = null; }
        internal override void Cloned() { parameters = new Dictionary<string, object>(parameters); }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// An unknown name gets a new state here, whereas Unity's Animation returns null.
        /// </summary>
        public AnimationState this[string name] { get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState(); return s; } }
        public string playing { get; private set; }
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop(string name) { if (playing == name) playing = null; }
        internal override void Cloned() { states = new Dictionary<string, AnimationState>(); }
    }
}
