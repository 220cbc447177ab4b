using System.Linq;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 15f;
    public float safeOffset = 0.1f;
    Rigidbody2D rb;
    Vector2 moveInput;

    void Awake()
    {
        // The player persists across scene loads together with SceneTransition.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        moveInput.x = Input.GetAxisRaw("Horizontal");
        moveInput.y = 0f;
    }

    void FixedUpdate()
    {
        Vector2 newPos = rb.position + moveInput * speed * Time.fixedDeltaTime;

        // Casts from the pivot; the player's own collider and any trigger it stands in are hit
        // first, so the nearest Floor hit is taken.
        RaycastHit2D hit = Physics2D.RaycastAll(transform.position, Vector2.down, 50f).FirstOrDefault(h => h.collider.CompareTag("Floor"));
        if (hit.collider != null && hit.collider.CompareTag("Floor"))
        {
            // Snaps the player onto the floor top plus safeOffset each physics step, so there is
            // no falling or slopes.
            newPos.y = hit.collider.bounds.max.y + safeOffset;
        }

        rb.MovePosition(newPos);
    }
}
