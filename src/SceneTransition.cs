/*
 * One instance persists across scene loads. When its object enters a right or left boundary
 * trigger, it loads the next or previous scene by build index, then places itself just inside the
 * opposite boundary and on top of the floor. The static lastExit carries the side across the load,
 * and ignoreTriggers blocks new transitions during the fade and briefly after arrival.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{
    public float safeOffset = 2f;
    public float spawnIgnoreTime = 0.25f;
    public string leftTag = "LeftBoundary";
    public string rightTag = "RightBoundary";
    public string floorTag = "Floor";

    private static SceneTransition instance;
    private static string lastExit = "";
    private bool ignoreTriggers = false;

    private void Awake()
    {
        // Later copies destroy their whole GameObject, so only the first one subscribes to
        // sceneLoaded and unsubscribes in OnDestroy.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (ignoreTriggers) return;

        int currentIndex = SceneManager.GetActiveScene().buildIndex;

        // These bounds checks make the ends of the build list dead ends: a left boundary does
        // nothing at index 0, and a right one does nothing in the last scene.
        if (other.CompareTag(rightTag) && currentIndex < SceneManager.sceneCountInBuildSettings - 1)
        {
            lastExit = "Right";
            StartCoroutine(TransitionScene(currentIndex + 1));
        }
        else if (other.CompareTag(leftTag) && currentIndex > 0)
        {
            lastExit = "Left";
            StartCoroutine(TransitionScene(currentIndex - 1));
        }
    }

    private IEnumerator TransitionScene(int targetIndex)
    {
        // Re-entering a boundary during the fade starts no second transition; OnSceneLoaded's
        // brief immunity clears this.
        ignoreTriggers = true;
        yield return CameraFollow.FadeOut();
        SceneManager.LoadScene(targetIndex);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Vector3 pos = transform.position;

        // For example, leaving scene 2 to the right loads scene 3 and sets x to its left
        // boundary's x plus 2 at the default offset. While lastExit is still empty, x stays as it
        // was.
        if (lastExit == "Right")
        {
            GameObject leftBoundary = GameObject.FindGameObjectWithTag(leftTag);
            if (leftBoundary != null)
                pos.x = leftBoundary.transform.position.x + safeOffset;
        }
        else if (lastExit == "Left")
        {
            GameObject rightBoundary = GameObject.FindGameObjectWithTag(rightTag);
            if (rightBoundary != null)
                pos.x = rightBoundary.transform.position.x - safeOffset;
        }

        GameObject floor = GameObject.FindGameObjectWithTag(floorTag);
        if (floor != null)
        {
            Collider2D floorCollider = floor.GetComponent<Collider2D>();
            // Y snaps to 0.1 above the top of the object found with the floor tag, whatever the x
            // position.
            if (floorCollider != null)
                pos.y = floorCollider.bounds.max.y + 0.1f;
        }

        transform.position = pos;
        StartCoroutine(TemporarilyIgnoreTriggers());
    }

    private IEnumerator TemporarilyIgnoreTriggers()
    {
        ignoreTriggers = true;
        yield return new WaitForSeconds(spawnIgnoreTime);
        ignoreTriggers = false;
    }
}
