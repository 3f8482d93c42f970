// Stand-in for the Unity engine: legacy animation. Clips are kept by name and Play/CrossFade mark
// which are playing; no pose is computed and nothing ends by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        /// <summary>
        /// Only Loop is defined here, while Unity's WrapMode also has Default, Once, Clamp,
        /// PingPong and ClampForever.
        /// </summary>
        Loop = 2
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool m_isPlaying;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        // The transforms the state is limited to (none: the whole model); replaced on each add.
        public Transform[] MixingTransforms { get; private set; } = new Transform[0];

        public void AddMixingTransform(Transform pMix)
        {
            List<Transform> mix = new List<Transform>(MixingTransforms);
            mix.Add(pMix);
            MixingTransforms = mix.ToArray();
        }

        internal AnimationState Copy()
        {
            return (AnimationState)MemberwiseClone();
        }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        // A copy made by Instantiate gets its own states.
        internal override Object CloneObject()
        {
            Animation clone = (Animation)base.CloneObject();
            clone.m_states = new List<AnimationState>();
            foreach (AnimationState state in m_states)
            {
                clone.m_states.Add(state.Copy());
            }
            return clone;
        }

        public AnimationState this[string pName]
        {
            get
            {
                foreach (AnimationState state in m_states)
                {
                    if (state.name == pName)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_states)
                {
                    if (state.m_isPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string pName)
        {
            AnimationState state = pName == null ? null : this[pName];
            return state != null && state.m_isPlaying;
        }

        public void AddClip(AnimationClip pClip, string pNewName)
        {
            AnimationState state = this[pNewName];
            if (state == null)
            {
                state = new AnimationState { name = pNewName, wrapMode = pClip.wrapMode };
                m_states.Add(state);
            }
            state.clip = pClip;
        }

        public bool Play()
        {
            return (object)clip != null && Play(clip.name);
        }

        // Playing a clip stops the others on its layer.
        public bool Play(string pName)
        {
            AnimationState played = this[pName];
            if (played == null)
            {
                return false;
            }
            foreach (AnimationState state in m_states)
            {
                if (state.layer == played.layer)
                {
                    state.m_isPlaying = false;
                }
            }
            played.m_isPlaying = true;
            return true;
        }

        /// <summary>
        /// Both overloads switch at once, as Play does, and ignore the fade length, while Unity
        /// fades the clip in over that time (0.3 s by default) and fades out the others on its
        /// layer.
        /// </summary>
        public void CrossFade(string pName)
        {
            Play(pName);
        }

        public void CrossFade(string pName, float pFadeLength)
        {
            Play(pName);
        }

        public void Stop()
        {
            foreach (AnimationState state in m_states)
            {
                state.m_isPlaying = false;
            }
        }
    }
}
