/*
 * Clicking it through PlayerInteraction logs its interactionText to the console.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public string interactionText = "Hello, traveler!";

    public void Interact()
    {
        Debug.Log(interactionText);
    }
}
