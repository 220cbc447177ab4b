using UnityEngine;

public class ChaseTrigger : MonoBehaviour
{
    public GameObject enemyPrefab;
    public CanvasGroup fadeCanvas;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Enemy spawns 5 units to the player's left, regardless of which way the player faces.
            Vector3 spawnPos = other.transform.position + Vector3.left * 5f;
            GameObject enemy = Instantiate(enemyPrefab, spawnPos, Quaternion.identity);
            EnemyChaser ec = enemy.GetComponent<EnemyChaser>();
            // A prefab without EnemyChaser is still spawned but never starts chasing.
            if (ec != null)
            {
                ec.StartChase(other.transform, fadeCanvas);
            }
        }
    }
}
