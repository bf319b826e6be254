// Part of the engine stand-in (plain Unity 4.x UnityEngine): a legacy Animation remembers what was played and
// reports a clip as playing for its length of simulated time. On an object from a placeholder prefab every clip
// name asked for exists (art is missing), as a 1 s clip.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();
        int m_StatesOwner;     // instance id: a copy made by Instantiate has another

        public AnimationClip clip;
        public bool playAutomatically = true;
        WrapMode m_WrapMode = WrapMode.Default;

        // Setting the Animation's wrap mode sets it on every state it has.
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; foreach (AnimationState s in States) s.wrapMode = value; }
        }

        // A copy made by Instantiate starts with its own states (the list is not shared with the original).
        List<AnimationState> States
        {
            get
            {
                if (m_StatesOwner != GetInstanceID())
                {
                    List<AnimationState> copy = new List<AnimationState>();
                    foreach (AnimationState s in m_States) copy.Add(new AnimationState(this, s.clip, s.name));
                    m_States = copy;
                    m_StatesOwner = GetInstanceID();
                }
                return m_States;
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in States) if (s.name == name) return s;
            if (name == null || gameObject == null || !gameObject.m_Placeholder) return null;
            AnimationClip c = new AnimationClip();
            c.name = name;
            AddClip(c, name);
            return Find(name);
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }

        public int GetClipCount() { return States.Count; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States) if (Running(s)) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in States) if (s.name == name && Running(s)) return true;
            return false;
        }

        bool Running(AnimationState s)
        {
            if (!s.enabled) return false;
            if (s.Finished) { s.Halt(); return false; }
            return Time.time >= s.m_StartTime;     // a queued clip plays once its start has come
        }

        AnimationState DefaultState()
        {
            if (clip == null) return null;
            AnimationState s = Find(clip.name);
            if (s == null) { AddClip(clip, clip.name); s = Find(clip.name); }
            return s;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode)
        {
            AnimationState s = DefaultState();
            return s != null && Play(s.name, mode);
        }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            // A placeholder has no default clip of its own: the first clip played stands for it.
            if (clip == null && gameObject.m_Placeholder) clip = s.clip;
            foreach (AnimationState o in States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Halt();
            s.Restart(0f);
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        // CompleteOthers: the clip starts when the clips now playing have run out (never, behind a looping one).
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState s = Find(animation);
            if (s == null) return null;
            float delay = 0f;
            if (queue == QueueMode.CompleteOthers)
            {
                foreach (AnimationState o in States)
                {
                    if (o == s || !Running(o)) continue;
                    float left = o.Loops ? float.PositiveInfinity : (o.m_Speed != 0f ? (o.length - o.RawTime) / System.Math.Abs(o.m_Speed) : float.PositiveInfinity);
                    if (left > delay) delay = left;
                }
            }
            if (float.IsPositiveInfinity(delay)) delay = float.MaxValue / 4f;
            if (!(queue == QueueMode.CompleteOthers && Running(s)))
            {
                foreach (AnimationState o in States) if (o != s && queue == QueueMode.PlayNow) o.Halt();
                s.Restart(delay);
            }
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in States) s.Halt();
        }
        public void Stop(string name)
        {
            foreach (AnimationState s in States) if (s.name == name) s.Halt();
        }

        public void Rewind()
        {
            foreach (AnimationState s in States) s.time = 0f;
        }
        public void Rewind(string name)
        {
            foreach (AnimationState s in States) if (s.name == name) s.time = 0f;
        }

        public void Sample() { }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
    }
}
