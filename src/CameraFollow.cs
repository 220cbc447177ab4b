using System.Collections;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public CanvasGroup fadeCanvas;
    public float fadeDuration = 0.5f;

    /// <summary>
    /// The camera of the scene that is loaded; each scene brings its own.
    /// </summary>
    private static CameraFollow current;

    void Awake()
    {
        current = this;
    }

    // Update, not LateUpdate, so that a CameraShake on this camera, whose coroutine runs after
    // Update, still shows.
    void Update()
    {
        // The player persists across scenes, so each scene's camera finds it again.
        if (target == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player == null) return;
            target = player.transform;
        }

        Vector3 pos = transform.position;
        pos.x = target.position.x;
        transform.position = pos;
    }

    public static IEnumerator FadeOut()
    {
        // The next scene's canvas starts clear, so nothing fades back in.
        if (current == null || current.fadeCanvas == null) yield break;
        CanvasGroup canvas = current.fadeCanvas;
        float duration = current.fadeDuration;
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            canvas.alpha = Mathf.Lerp(0f, 1f, t / duration);
            yield return null;
        }
        // A zero duration skips the loop and goes black at once.
        canvas.alpha = 1f;
    }
}
