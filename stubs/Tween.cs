// Stand-in for the Tween library (global class Tween): Value and Move tweens with From, To, OnUpdate,
// OnComplete, Target, Tags, Loop, Ease and Start, and Stop by target and tag. Also holds the small
// tween core that the DOTween stand-in shares: tweens advance in the Update of a hidden runner
// object (DontDestroyOnLoad) by Time.deltaTime; a new world (runner gone) drops the old tweens, and
// a tween whose target object was destroyed stops silently.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class TweenJob
{
    internal float duration;
    internal float delay;
    internal float elapsed;
    internal bool loop;
    internal bool stopped;
    internal bool started;
    internal object target;
    internal string[] tags = new string[0];
    internal Func<float, float> ease = t => t;
    internal Action begin;
    internal Action<float> apply;
    internal Action complete;

    internal void Advance(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            started = true;
            begin?.Invoke();
        }
        float t = duration > 0 ? (elapsed - delay) / duration : 1f;
        if (loop)
        {
            apply(ease(t - (float)Math.Floor(t)));
        }
        else if (t < 1f)
        {
            apply(ease(t));
        }
        else
        {
            stopped = true;
            apply(1f);
            complete?.Invoke();
        }
    }
}

internal sealed class TweenRunner : MonoBehaviour
{
    internal static readonly List<TweenJob> jobs = new List<TweenJob>();
    private static TweenRunner runner;

    internal static void Add(TweenJob job)
    {
        if (runner == null)
        {
            jobs.Clear();
            GameObject go = new GameObject("[Tween]");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<TweenRunner>();
        }
        jobs.Add(job);
    }

    private void Update()
    {
        foreach (TweenJob job in jobs.ToArray())
        {
            if (job.target is UnityEngine.Object o && o == null)
            {
                job.stopped = true;
            }
            if (!job.stopped)
            {
                job.Advance(Time.deltaTime);
            }
        }
        jobs.RemoveAll(j => j.stopped);
    }
}

public static class Tween
{
    public static ValueTween Value(float duration, float delay)
    {
        return new ValueTween(duration, delay);
    }

    public static MoveTween Move(RectTransform target, float duration, float delay)
    {
        return new MoveTween(target, duration, delay);
    }

    public static void Stop(object target, string tag)
    {
        foreach (TweenJob job in TweenRunner.jobs)
        {
            if (ReferenceEquals(job.target, target) && Array.IndexOf(job.tags, tag) >= 0)
            {
                job.stopped = true;
            }
        }
    }

    public static class Ease
    {
        public static readonly Func<float, float> linear = t => t;
    }

    public class Base
    {
        internal readonly TweenJob job = new TweenJob();

        internal Base(float duration, float delay)
        {
            job.duration = duration;
            job.delay = delay;
        }

        public Base Loop
        {
            get
            {
                job.loop = true;
                return this;
            }
        }

        public Base OnComplete(Action action)
        {
            job.complete = action;
            return this;
        }

        public Base Target(object target)
        {
            job.target = target;
            return this;
        }

        public Base Tags(params string[] tags)
        {
            job.tags = tags;
            return this;
        }

        public Base Ease(Func<float, float> ease)
        {
            job.ease = ease;
            return this;
        }

        public Base Start()
        {
            TweenRunner.Add(job);
            return this;
        }

        public void Stop()
        {
            job.stopped = true;
        }
    }

    public sealed class ValueTween : Base
    {
        private float from;
        private float to = 1f;
        private Action<float> update;

        internal ValueTween(float duration, float delay) : base(duration, delay)
        {
            job.apply = p => update?.Invoke(from + (to - from) * p);
        }

        public ValueTween From(float value)
        {
            from = value;
            return this;
        }

        public ValueTween To(float value)
        {
            to = value;
            return this;
        }

        public ValueTween OnUpdate(Action<float> action)
        {
            update = action;
            return this;
        }
    }

    public sealed class MoveTween : Base
    {
        private Vector2 from;
        private Vector2 to;

        internal MoveTween(RectTransform target, float duration, float delay) : base(duration, delay)
        {
            job.target = target;
            job.begin = () => from = target.anchoredPosition;
            job.apply = p => target.anchoredPosition = from + (to - from) * p;
        }

        public MoveTween To(Vector3 position)
        {
            to = position;
            return this;
        }
    }
}
