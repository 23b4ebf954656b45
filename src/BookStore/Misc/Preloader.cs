/*
 * Animates a row of loading dots as a wave. While the object is enabled, one looping tween drives
 * a value f. Each dot's alpha and scale follow a cosine of f that is shifted by the dot's
 * position, so the brightness travels along the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BookStore.Misc
{
    public class Preloader : MonoBehaviour
    {
        public Image[] dots;
        public float animationTime = 1;
        [Range(0.0f, 1.0f)] public float maxAplha = 1f;
        [Range(0.0f, 1.0f)] public float minAlpha;

        private Tween.Base animationTween = null;

        private void OnEnable()
        {
            // Stops any leftover tween so that enabling the object again never runs two loops on
            // the same dots.
            if (animationTween != null)
                animationTween.Stop();

            animationTween = Tween.Value(animationTime, 0).OnUpdate(f =>
            {
                for (int i = 0; i < dots.Length; i++)
                {
                    // The offset i / dots.Length spreads the dots over one cosine cycle, and the
                    // result is mapped into 0..1. For example, with 3 dots at f = 0, dot 0 gets 1
                    // and dots 1 and 2 each get 0.25.
                    float xn = Mathf.Cos(((f) + (float)i / dots.Length) * 2f * Mathf.PI) / 2 + 0.5f;

                    Color col = dots[i].color;
                    col.a = xn * (maxAplha - minAlpha) + minAlpha;
                    dots[i].color = col;

                    // Scale runs from 0.5 when xn is 0 up to 1.25 when xn is 1.
                    float scale = xn * 0.75f + 0.5f;
                    dots[i].transform.localScale = new Vector3(scale, scale, 1f);
                }
            }).Loop.Start();
        }

        private void OnDisable()
        {
            if (animationTween != null)
            {
                animationTween.Stop();
                animationTween = null;
            }
        }
    }
}
