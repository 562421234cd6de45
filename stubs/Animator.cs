// Stand-in for Unity's Animator. The host gives each animator its clips (length, looping and
// animation events), as Unity's animation assets do; the first clip is the entry state. As scaled
// time passes an event, its method is called by name on the object's scripts. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public List<(float time, string functionName)> events = new List<(float, string)>();
    }

    public class Animator : Component
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimationClip playing;
        float time;
        int plays;

        /// <summary>The name of the clip playing now.</summary>
        public string clip => playing?.name;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            var found = clips.Find(c => c.name == stateName);
            if (found == null)
            {
                Debug.Log("Animator has no state " + stateName);
                return;
            }
            playing = found;
            time = normalizedTime * found.length;
            plays++;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;

        internal void Advance(float deltaTime)
        {
            if (playing == null && clips.Count > 0) Play(clips[0].name, 0, 0);
            if (playing == null || deltaTime <= 0) return;
            int play = plays;
            float from = time;
            time += deltaTime;
            while (true)
            {
                foreach (var e in playing.events)
                    if (e.time > from && e.time <= Math.Min(time, playing.length))
                    {
                        gameObject.Send(e.functionName);
                        if (plays != play) return;
                    }
                if (time < playing.length) return;
                if (!playing.loop)
                {
                    time = playing.length;
                    return;
                }
                time -= playing.length;
                from = -1;
            }
        }
    }
}
