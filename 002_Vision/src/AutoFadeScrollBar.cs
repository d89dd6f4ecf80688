/*
 * Hides the scrollbar when its handle fills the track by setting the CanvasGroup alpha to 0 once
 * size is at least 0.99, and to 1 otherwise. The same test runs on each value change, in a
 * callback passed to CoroutineHelper.DoInLater with 0.15, and in a coroutine that waits for end of
 * frame.
 */
using HinxCor.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar), typeof(CanvasGroup))]
public class AutoFadeScrollBar : MonoBehaviour
{
    CanvasGroup _canvasGroup;

    /// <summary>
    /// Fetches the CanvasGroup on first use and caches it; Unity's bool test also refetches it if
    /// the cached component was destroyed.
    /// </summary>
    CanvasGroup canvasGroup => _canvasGroup = _canvasGroup ? _canvasGroup : GetComponent<CanvasGroup>(); 


    private Scrollbar slider;
    void Awake()
    {
        slider = GetComponent<Scrollbar>();
        slider.onValueChanged.AddListener((v) =>
        {
            canvasGroup.alpha = (slider.size >= 0.99f) ? 0 : 1;
        });
        CoroutineHelper.DoInLater(() =>
        {
            canvasGroup.alpha = (slider.size >= 0.99f) ? 0 : 1;
        }, 0.15f);
        CoroutineHelper.PushCoroutine(CheckScrollBarIsVisible());

    }
    IEnumerator CheckScrollBarIsVisible() {
        yield return new WaitForEndOfFrame();
        canvasGroup.alpha = (slider.size >= 0.99f) ? 0 : 1;

    }

}
