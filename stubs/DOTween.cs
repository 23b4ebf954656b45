// Stand-in for DOTween (DG.Tweening): the Transform shortcuts DOMove, DOMoveY, DOLocalMoveY and DOScale,
// returning a Tweener with OnComplete and SetEase (default ease OutQuad, as DOTween's). They run on
// the tween core in Tween.cs; the start value is taken when the tween first advances.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        InCubic
    }

    public sealed class Tweener
    {
        internal readonly TweenJob job = new TweenJob();

        internal Tweener(Transform target, float duration, Action begin, Action<float> apply)
        {
            job.target = target;
            job.duration = duration;
            job.begin = begin;
            job.apply = apply;
            job.ease = t => 1f - (1f - t) * (1f - t);
            TweenRunner.Add(job);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            job.complete = () => action();
            return this;
        }

        /// <summary>
        /// Only InCubic changes the curve here; any other value is ignored. So
        /// SetEase(Ease.OutQuad) after InCubic keeps InCubic, whereas DOTween switches to OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            if (ease == Ease.InCubic)
            {
                job.ease = t => t * t * t;
            }
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position,
                p => target.position = from + (endValue - from) * p);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, p =>
            {
                Vector3 position = target.position;
                position.y = from + (endValue - from) * p;
                target.position = position;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, p =>
            {
                Vector3 position = target.localPosition;
                position.y = from + (endValue - from) * p;
                target.localPosition = position;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.one;
            return new Tweener(target, duration, () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
