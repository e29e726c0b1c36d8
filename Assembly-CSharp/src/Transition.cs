using System.Collections;
using UnityEngine;

/// <summary>
/// Pop-up transition: OnShow scales the pop-up in, OnBack scales it out and then destroys it.
/// Runs on unscaled time, so pop-ups shown while the game is paused still open and close.
/// </summary>
public class Transition : MonoBehaviour
{
    public AnimationCurve scaleCurve;
    public float speed = 5f;

    public void OnShow()
    {
        StartCoroutine(Animation(true));
    }

    public void OnBack()
    {
        StartCoroutine(Animation(false));
    }

    IEnumerator Animation(bool show)
    {
        float time = 0f;
        while (time <= 1f)
        {
            float lerpValue = show ? time : 1f - time;
            transform.localScale = Utility.LerpWithoutClamp(Vector3.zero, Vector3.one, scaleCurve.Evaluate(lerpValue));
            yield return 0;
            time += Time.unscaledDeltaTime * speed;
        }

        //Final
        transform.localScale = show ? Vector3.one : Vector3.zero;
        if (!show)
        {
            Destroy(gameObject);
        }
    }
}
