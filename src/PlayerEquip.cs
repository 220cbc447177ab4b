/*
 * Drives the player's horizontal movement, facing and locomotion animation, and toggles a mask
 * once one has been picked up. Equipping and unequipping each play a clip, fade the screen
 * darkness from its current value to a target, and return the animator to Idle after the clip's
 * length. Both paths share the handles running and resumeCoroutine, so a new toggle cancels the
 * fade and Idle return still pending from the last one.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerEquip : MonoBehaviour
{
    [Header("References")]
    public Animator animator;
    public ScreenDarkener screenDarkener;

    [Header("Darkness")]
    public float equipDarkness = 50f;
    /// <summary>
    /// With no value set this is 0, the darkness applied at Start and restored on unequip.
    /// </summary>
    public float unequipDarkness;
    public float transitionTime = 0.5f;

    [Header("Interaction")]
    public KeyCode toggleKey = KeyCode.E;
    [HideInInspector]
    public bool hasMask = false;
    [HideInInspector]
    public bool isEquipped = false;

    [Header("Movement")]
    public float moveSpeed = 5f;
    private Rigidbody2D rb;

    Coroutine running;

    void Awake()
    {
        // An animator assigned in the inspector is kept, and otherwise the required Animator on
        // this object is used.
        if (animator == null) animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        // Freeze vertical position and rotation so the collider doesn't tip over
        rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }

    void Start()
    {
        if (screenDarkener != null)
        {
            screenDarkener.SetDarkness(unequipDarkness);
        }
    }

    void Update()
    {
        // Movement input
        float moveInput = Input.GetAxisRaw("Horizontal");

        // play locomotion anim based on speed
        if (animator != null)
        {
            // Feed animator using horizontal velocity magnitude
            animator.SetFloat("Speed", Mathf.Abs(rb.linearVelocity.x));
        }

        // Toggle only if player picked up a mask
        if (hasMask && Input.GetKeyDown(toggleKey))
        {
            if (!isEquipped)
            {
                StartEquip();
            }
            else
            {
                StartUnequip();
            }
        }

        // Flip sprite based on movement direction, which way they are facing
        Vector3 scale = transform.localScale;
        // With no horizontal input neither branch changes scale.x, so the current facing is kept.
        if (moveInput < 0f)
        {
            // moving left
            scale.x = -Mathf.Abs(scale.x);
        }
        else if (moveInput > 0f)
        {
            // moving right
            scale.x = Mathf.Abs(scale.x);
        }
        transform.localScale = scale;
    }

    void FixedUpdate()
    {
        float moveInput = Input.GetAxisRaw("Horizontal");
        Vector2 velocity = rb.linearVelocity;
        // Setting x directly each physics step makes the player start and stop at once, with no
        // acceleration, and leaves y as it was.
        velocity.x = moveInput * moveSpeed;
        rb.linearVelocity = velocity;
    }

    public void PickupMask()
    {
        hasMask = true;
    }

    public void StartEquip()
    {
        if (!hasMask || isEquipped) return; // need to pick up mask first
        isEquipped = true;

        // Play transition animation explicitly
        if (animator != null)
        {
            animator.Play("PutOn_Mask", 0, 0f);
        }

        // Darkness transition
        if (screenDarkener != null)
        {
            // Stopping the previous fade first keeps two Transition coroutines from writing
            // darkness at once. Starting from GetDarkness lets an interrupted fade continue from
            // where it stopped instead of jumping.
            if (running != null) StopCoroutine(running);
            running = StartCoroutine(Transition(screenDarkener.GetDarkness(), equipDarkness));
        }

        // Resume normal animations after the clip plays
        if (resumeCoroutine != null) StopCoroutine(resumeCoroutine);
        float clipLength = GetAnimationClipLength("PutOn_Mask");
        // A clip name not found in the controller gives 0, and then no Idle return is scheduled.
        if (clipLength > 0f)
        {
            resumeCoroutine = StartCoroutine(ResumeLocomotionAfter(clipLength));
        }
    }

    public void StartUnequip()
    {
        if (!isEquipped) return;
        isEquipped = false;

        // Play transition animation explicitly
        if (animator != null)
        {
            animator.Play("PutOff_Mask", 0, 0f);
        }

        if (screenDarkener != null)
        {
            if (running != null) StopCoroutine(running);
            running = StartCoroutine(Transition(screenDarkener.GetDarkness(), unequipDarkness));
        }

        // Resume normal animations after the clip plays
        if (resumeCoroutine != null) StopCoroutine(resumeCoroutine);
        float clipLength = GetAnimationClipLength("PutOff_Mask");
        if (clipLength > 0f)
        {
            resumeCoroutine = StartCoroutine(ResumeLocomotionAfter(clipLength));
        }
    }

    private Coroutine resumeCoroutine;

    private IEnumerator ResumeLocomotionAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (animator != null)
        {
            animator.Play("Idle", 0, 0f);
        }
        resumeCoroutine = null;
    }

    private float GetAnimationClipLength(string clipName)
    {
        if (animator == null || animator.runtimeAnimatorController == null) return 0f;
        // The lookup matches by clip name across every clip the controller uses and returns the
        // first match, so layer and state names play no part.
        foreach (var clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == clipName)
                return clip.length;
        }
        return 0f;
    }

    private IEnumerator Transition(float from, float to)
    {
        float t = 0f;
        // The floor keeps t / dur from dividing by zero when transitionTime is 0 or negative, and
        // the fade then completes within one frame.
        float dur = Mathf.Max(0.0001f, transitionTime);
        while (t < dur)
        {
            t += Time.deltaTime;
            // For example, fading from 0 to 50 over 0.5 s gives darkness 25 at t = 0.25, and Lerp
            // clamps t / dur above 1 so the last frame cannot overshoot.
            float v = Mathf.Lerp(from, to, t / dur);
            if (screenDarkener != null) screenDarkener.SetDarkness(v);
            yield return null;
        }
        if (screenDarkener != null) screenDarkener.SetDarkness(to);
        running = null;
    }
}
