using UnityEngine;
using System.Collections;

/// <summary>
/// Scales a model along a curve: over the curve's time span its value blends the model's scale at the call (0) into
/// the target scale (1). A new call replaces the one running.
/// </summary>
public class ModelScaler : MonoBehaviour
{
    public static ModelScaler instance;

    void Awake()
    {
        instance = this;
    }

    public void ScaleMode(GameObject target, Vector3 toScale, AnimationCurve curve)
    {
        StopAllCoroutines();
        StartCoroutine(DoScale(target.transform, toScale, curve));
    }

    IEnumerator DoScale(Transform target, Vector3 toScale, AnimationCurve curve)
    {
        Vector3 fromScale = target.localScale;
        float endTime = curve.length > 0 ? curve[curve.length - 1].time : 0f;
        for (float t = 0f; t < endTime; t += Time.deltaTime)
        {
            target.localScale = Vector3.LerpUnclamped(fromScale, toScale, curve.Evaluate(t));
            yield return null;
        }
        target.localScale = toScale;
    }
}
