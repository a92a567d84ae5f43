using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Presses the button in (90% size) and out again on a click, then calls completeCallback once and
/// clears it.
/// </summary>
public class ButtonScaleAnimate : MonoBehaviour
{
    private const float PRESS_SCALE = 0.9f;
    private const float PRESS_SECONDS = 0.1f;

    public Action completeCallback;

    private bool _animating;

    void OnClick()
    {
        if (!_animating)
        {
            StartCoroutine(PressAnimation());
        }
    }

    private IEnumerator PressAnimation()
    {
        _animating = true;
        Vector3 scale = transform.localScale;
        transform.localScale = scale * PRESS_SCALE;
        yield return new WaitForSeconds(PRESS_SECONDS);
        transform.localScale = scale;
        yield return new WaitForSeconds(PRESS_SECONDS);
        _animating = false;

        Action callback = completeCallback;
        completeCallback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
