using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its transform briefly. A shake asked for during another restarts its duration, so the
/// original local position is kept.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float duration = 0.3f, magnitude = 0.2f;

    private bool shaking;
    private float elapsed;

    public void ShakeCamera()
    {
        elapsed = 0;
        if (!shaking)
        {
            StartCoroutine(Shake());
        }
    }

    private IEnumerator Shake()
    {
        shaking = true;
        Vector3 originalPos = transform.localPosition;
        while (elapsed < duration)
        {
            transform.localPosition = originalPos + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.localPosition = originalPos;
        shaking = false;
    }
}
