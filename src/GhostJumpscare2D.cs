/*
 * When the player touches its trigger, the ghost waits briefly, asks the shared CameraShake to
 * shake, moves left until it has covered travelDistance, and destroys itself after a pause. It
 * moves through the Rigidbody2D's velocity when useRigidbody is set and a body is found, and
 * through the transform otherwise.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class GhostJumpscare2D : MonoBehaviour
{
    [Header("Movement")]
    public float speed = 40f;
    public float travelDistance = 12f;
    public bool useRigidbody = true;

    [Header("Timing")]
    public float delayBeforeMove = 0.05f;
    public float destroyAfter = 1.2f;

    [Header("Camera Shake")]
    public float shakeDuration = 0.12f;
    public float shakeMagnitude = 0.06f;

    private Rigidbody2D rb;
    private Vector3 startPos;
    private bool triggered = false;

    void Awake()
    {
        // Position is captured before any movement and serves as the reference for the rigidbody
        // path's distance check.
        startPos = transform.position;
        if (useRigidbody) rb = GetComponent<Rigidbody2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (triggered) return;
        if (!other.CompareTag("Player")) return;

        triggered = true;
        StartCoroutine(DoJumpscare());
    }

    private IEnumerator DoJumpscare()
    {
        // Small delay
        yield return new WaitForSeconds(delayBeforeMove);

        // Screen shake
        if (CameraShake.Instance != null)
        {
            CameraShake.Instance.Shake(shakeDuration, shakeMagnitude);
        }

        float moved = 0f;
        float direction = -1f; // move left

        // If useRigidbody is set but no Rigidbody2D exists, rb is null and the transform path runs
        // instead.
        if (useRigidbody && rb != null)
        {
            rb.linearVelocity = new Vector2(direction * speed, rb.linearVelocity.y);
            // Measured from actual position; a blocked or slowed ghost stops after twice the time
            // the whole distance takes.
            float elapsed = 0f;
            // With the defaults, the time cap is 2 × 12 / 40 = 0.6 s, against the 0.3 s the full
            // 12 units take.
            while (moved < travelDistance && elapsed < 2f * travelDistance / speed)
            {
                moved = Mathf.Abs(transform.position.x - startPos.x);
                elapsed += Time.deltaTime;
                yield return null;
            }
            rb.linearVelocity = Vector2.zero;
        }
        else
        {
            while (moved < travelDistance)
            {
                float step = speed * Time.deltaTime;
                // Translate works in local space by default, so with no rotation each frame moves
                // -step along x. Moved sums the steps, so the last frame can carry the ghost
                // slightly past travelDistance.
                transform.Translate(Vector3.right * direction * step);
                moved += step;
                yield return null;
            }
        }

        yield return new WaitForSeconds(destroyAfter);
        Destroy(gameObject);
    }
}
