/*
 * When the player first enters this 2D trigger, it spawns the enemy prefab five world units to the
 * player's left. If that enemy has an EnemyChaser, it receives the player's transform and the fade
 * canvas.
 */
using UnityEngine;

public class ChaseTrigger : MonoBehaviour
{
    public GameObject enemyPrefab;
    public CanvasGroup fadeCanvas;

    private bool triggered = false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Fires once; leaving and re-entering the zone spawns no second enemy.
        if (triggered) return;
        if (other.CompareTag("Player"))
        {
            triggered = true;
            // Vector3.left is in world space, so the spawn side does not depend on which way the
            // player faces.
            Vector3 spawnPos = other.transform.position + Vector3.left * 5f;
            GameObject enemy = Instantiate(enemyPrefab, spawnPos, Quaternion.identity);
            EnemyChaser ec = enemy.GetComponent<EnemyChaser>();
            if (ec != null)
            {
                ec.StartChase(other.transform, fadeCanvas);
            }
        }
    }
}
