using System.Collections;
using UnityEngine;

public class EnemyChaser : MonoBehaviour
{
    public float speed = 4f;
    public float catchDistance = 0.5f;
    public float fadeTime = 1f;

    private Transform target;
    private CanvasGroup fadeCanvas;
    private bool chasing = false;

    public void StartChase(Transform target, CanvasGroup fadeCanvas)
    {
        this.target = target;
        this.fadeCanvas = fadeCanvas;
        chasing = true;
    }

    void Update()
    {
        if (!chasing || target == null) return;

        // Only x is chased; the enemy keeps its height.
        Vector3 pos = transform.position;
        pos.x = Mathf.MoveTowards(pos.x, target.position.x, speed * Time.deltaTime);
        transform.position = pos;

        if (Mathf.Abs(target.position.x - pos.x) <= catchDistance)
        {
            // Caught: the chase stops and the screen goes black.
            chasing = false;
            StartCoroutine(FadeToBlack());
        }
    }

    private IEnumerator FadeToBlack()
    {
        if (fadeCanvas == null) yield break;
        float start = fadeCanvas.alpha;
        float t = 0f;
        while (t < fadeTime)
        {
            t += Time.deltaTime;
            fadeCanvas.alpha = Mathf.Lerp(start, 1f, t / fadeTime);
            yield return null;
        }
        fadeCanvas.alpha = 1f;
    }
}
