/*
 * Provides coroutines that step a CanvasGroup's alpha down to zero or up past one, each step
 * followed by a scaled-time wait. They must be run with StartCoroutine, and the step must be
 * positive or the loops never end. Without a CanvasGroup they just yield once.
 */
using System.Collections;
using UnityEngine;

namespace TeltaNix.Utils
{
    public class Fader : MonoBehaviour
    {
        CanvasGroup canvasGroup;

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public IEnumerator FadeOut(float step, float interval)
        {
            if (canvasGroup != null)
            {
                float alpha = canvasGroup.alpha;
                // For example, alpha 1 with step 0.25 takes four steps to reach 0, waiting one
                // interval after each step.
                while (alpha > 0)
                {
                    alpha -= step;
                    canvasGroup.alpha = alpha;
                    yield return new WaitForSeconds(interval);
                }
            }

            yield return null;
        }

        public IEnumerator FadeIn(float step, float interval)
        {
            if (canvasGroup != null)
            {
                float alpha = canvasGroup.alpha;
                // The loop continues while alpha is at most 1, so the last step carries the local
                // value above 1.
                while (alpha <= 1f)
                {
                    alpha += step;
                    canvasGroup.alpha = alpha;
                    yield return new WaitForSeconds(interval);
                }
            }

            yield return null;
        }
    }
}
