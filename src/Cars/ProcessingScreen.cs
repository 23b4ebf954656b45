/*
 * A busy overlay that blocks UI input while it is shown and animates loading dots. Show disables
 * the current EventSystem and makes the object visible, fading a CanvasGroup in when one is
 * assigned. Hide reverses this, either at once or when a fade-out finishes, and re-enables the
 * saved EventSystem. visibleCounter stays between 0 and 1 and marks whether the screen counts as
 * shown, so repeated Show calls only run their callback. OnEnable and OnDisable start and stop the
 * dot tween that animationType selects.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cars
{
    public class ProcessingScreen : MonoBehaviour
    {
        /// <summary>
        /// The value none matches no branch in OnEnable, so the dots stay still.
        /// </summary>
        public enum AnimationType
        {
            Scale,
            Rotate,
            Alpha,
            none
        }

        public Image[] dots;
        public CanvasGroup canvasGroup = null;
        public AnimationType animationType = AnimationType.Scale;
        public float animationTime = 1;
        [Range(0.0f, 1.0f)] public float maxAplha = 1f;
        [Range(0.0f, 1.0f)] public float minAlpha;

        private Tween.Base animationTween = null;
        /// <summary>
        /// Holds the EventSystem that Show disabled, so that Hide re-enables that same one and then
        /// clears the field.
        /// </summary>
        private EventSystem eventSystem = null;

        private int visibleCounter = 0;

        public void Show(Action onComplete = null)
        {
            // When the screen is already shown, the callback runs at once without another fade.
            if (visibleCounter > 0)
            {
                if (onComplete != null)
                    onComplete();

                return;
            }

            visibleCounter++;

            if (EventSystem.current != null)
            {
                eventSystem = EventSystem.current;
                if (eventSystem != null)
                    eventSystem.enabled = false;
            }

            if (canvasGroup == null)
            {
                gameObject.SetActive(true);
                if (onComplete != null)
                    onComplete();
            }
            else
            {
                // A fresh activation starts at full transparency so the fade-in is visible. An
                // already active object fades from its current alpha.
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                    canvasGroup.alpha = 0;
                }

                FadeCanvas(1, onComplete);
            }
        }

        public void Hide(float time = 0.25f, float delay = 0)
        {
            // Does nothing when the screen is not counted as shown and is not active in the
            // hierarchy.
            if (visibleCounter <= 0 && !gameObject.activeInHierarchy)
                return;

            if (canvasGroup == null)
            {
                gameObject.SetActive(false);
                if (eventSystem != null)
                {
                    eventSystem.enabled = true;
                    eventSystem = null;
                }

                if (visibleCounter > 0)
                {
                    visibleCounter--;
                }
            }
            else
            {
                // With a CanvasGroup, the counter and the EventSystem are restored only when the
                // fade to 0 completes.
                if (gameObject.activeSelf)
                    FadeCanvas(0, null, time, delay);
            }
        }


        private void OnEnable()
        {
            if (animationTween != null)
                animationTween.Stop();

			if (animationType == AnimationType.Rotate)
            {
                // Rotate turns every dot by the same angle, from 0 to 360 degrees. The angle is
                // negated so the dots spin clockwise, and linear easing keeps the speed constant.
                animationTween = Tween.Value(animationTime, 0).From(0).To(360).OnUpdate(f =>
                {
                    for (int i = 0; i < dots.Length; i++)
                    {
                        dots[i].transform.localEulerAngles = new Vector3(0, 0, -f);
                    }

                }).Loop.Ease(Tween.Ease.linear).Start();
            }

            else
            if (animationType == AnimationType.Scale)
            {
                // Scale uses the same cosine wave as Alpha and adds a scale that runs from 0.5 to
                // 1.25.
                animationTween = Tween.Value(animationTime, 0).OnUpdate(f =>
                {
                    for (int i = 0; i < dots.Length; i++)
                    {
                        float xn = Mathf.Cos(((f) + (float)i / dots.Length) * 2f * Mathf.PI) / 2 + 0.5f;

                        Color col = dots[i].color;
                        col.a = xn * (maxAplha - minAlpha) + minAlpha;
                        dots[i].color = col;

                        float scale = xn * 0.75f + 0.5f;
                        dots[i].transform.localScale = new Vector3(scale, scale, 1f);
                    }
                }).Loop.Start();
            }
            else if (animationType == AnimationType.Alpha)
            {
                animationTween = Tween.Value(animationTime, 0).OnUpdate(f =>
                {
                    for (int i = 0; i < dots.Length; i++)
                    {
                        // Uses the same phase spread as Scale but changes only alpha. For example,
                        // with 4 dots at f = 0 the values are 1, 0.5, 0 and 0.5.
                        float xn = Mathf.Cos(((f) + (float)i / dots.Length) * 2f * Mathf.PI) / 2 + 0.5f;

                        Color col = dots[i].color;
                        col.a = xn * (maxAplha - minAlpha) + minAlpha;
                        dots[i].color = col;
                    }
                }).Loop.Start();
            }
        }

        private void OnDisable()
        {
            if (animationTween != null)
            {
                animationTween.Stop();
                animationTween = null;
            }
        }

        private void FadeCanvas(float targetOpacity, Action onComplete = null, float time = 0.25f, float delay = 0)
        {
            // Stops any earlier tween that targets this object with the opacity tag, so a new
            // fade, such as a Hide during a Show fade, does not race an unfinished one.
            Tween.Stop(this, "opacity");
            Tween.Value(time, delay).From(canvasGroup.alpha).To(targetOpacity).OnUpdate(f =>
            {
                canvasGroup.alpha = f;
            }).OnComplete(() =>
            {
                // Only a fade to 0 counts as hiding. A fade to 1 just calls onComplete.
                if (targetOpacity == 0)
                {
                    gameObject.SetActive(false);
                    if (eventSystem != null)
                    {
                        eventSystem.enabled = true;
                        eventSystem = null;
                    }

                    if (visibleCounter > 0)
                    {
                        visibleCounter--;
                    }
                }

                if (onComplete != null)
                    onComplete();
            }).Target(this).Tags("opacity").Start();
        }
    }
}
