/*
 * Controls a float darkness property on a material that belongs to this object only. Awake caches
 * the Renderer and Start makes it use either the assigned material or a clone of its current one.
 * SetDarkness and GetDarkness write and read the property, doing nothing or returning 0 when the
 * material or property is missing. LerpDarkness animates the property over frames in a coroutine
 * run by another MonoBehaviour.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ScreenDarkener : MonoBehaviour
{
    [Tooltip("Optional: assign a material instance here. If empty, the renderer's material will be cloned at Start.")]
    public Material materialInstance;

    [Tooltip("Exact shader float property name (case sensitive)")]
    public string darknessProperty = "_DarknessStrength";

    Renderer rend;

    void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    void Start()
    {
        if (rend == null) return;

        // If user didn't assign a material instance, clone the renderer's material to avoid shared-material edits
        if (materialInstance == null)
        {
            materialInstance = Instantiate(rend.material);
            rend.material = materialInstance;
        }
        else
        {
            // ensure renderer uses the instance
            rend.material = materialInstance;
        }
    }

    public void SetDarkness(float value)
    {
        // Before Start runs, this returns early unless a material was assigned in the Inspector.
        if (materialInstance == null) return;
        // check property exists
        if (!materialInstance.HasProperty(darknessProperty)) return;
        materialInstance.SetFloat(darknessProperty, value);
    }

    public float GetDarkness()
    {
        if (materialInstance == null) return 0f;
        if (!materialInstance.HasProperty(darknessProperty)) return 0f;
        return materialInstance.GetFloat(darknessProperty);
    }

    public Coroutine LerpDarkness(MonoBehaviour owner, float target, float duration)
    {
        if (owner == null) return null;
        // The coroutine lives on owner, so disabling or destroying owner stops the fade.
        return owner.StartCoroutine(LerpDarknessCoroutine(target, duration));
    }

    IEnumerator LerpDarknessCoroutine(float target, float duration)
    {
        if (materialInstance == null || !materialInstance.HasProperty(darknessProperty)) yield break;
        float start = materialInstance.GetFloat(darknessProperty);
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            // With duration 2 and t 0.5, the value is a quarter of the way from start to target;
            // Max avoids dividing by zero.
            float a = Mathf.Lerp(start, target, Mathf.Clamp01(t / Mathf.Max(0.0001f, duration)));
            materialInstance.SetFloat(darknessProperty, a);
            yield return null;
        }
        // If duration is zero or less, the loop is skipped and this sets the target at once.
        materialInstance.SetFloat(darknessProperty, target);
    }
}
