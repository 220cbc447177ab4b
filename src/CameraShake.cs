/*
 * A single scene-wide instance jitters its object's local position for a set time when Shake is
 * called, then puts it back where it started.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance { get; private set; }

    void Awake()
    {
        // The first instance to wake becomes Instance, and a later one removes only this
        // component, not its GameObject.
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(ShakeCoroutine(duration, magnitude));
    }

    private IEnumerator ShakeCoroutine(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0f;
        while (elapsed < duration)
        {
            // X and y offsets are drawn independently each frame, so magnitude 0.06 moves the
            // object up to 0.06 units on each axis while z stays fixed.
            float offsetX = Random.Range(-1f, 1f) * magnitude;
            float offsetY = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = originalPos + new Vector3(offsetX, offsetY, 0);

            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPos;
    }
}
