/*
 * A mouse click on this object's collider gives the tagged player the mask when the player is
 * within interactDistance, and it can equip the mask at once and remove the pickup.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class MaskPickupClickable : MonoBehaviour
{
    public float interactDistance = 2.5f;
    public bool removeOnPickup = true;
    public bool autoEquipOnPickup = false;

    Transform player;
    PlayerEquip playerEquip;
    bool pickedUp;

    void Start()
    {
        var go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            player = go.transform;
            playerEquip = go.GetComponent<PlayerEquip>();
        }
    }

    void OnMouseDown()
    {
        TryPickup();
    }

    void TryPickup()
    {
        if (pickedUp) return;
        // If Start found no player, the lookup is retried on each click.
        if (player == null)
        {
            var playerGo = GameObject.FindGameObjectWithTag("Player");
            if (playerGo != null)
            {
                player = playerGo.transform;
                playerEquip = playerGo.GetComponent<PlayerEquip>();
            }
        }
        if (player == null)
        {
            Debug.LogWarning($"MaskPickupClickable: No player found with tag 'Player'.");
            return;
        }

        float dist = Vector3.Distance(player.position, transform.position);
        // Out of range, the click does nothing and the pickup stays live, so with the default 2.5
        // a player 3 units away cannot take it. The distance is 3D, so a difference in z counts.
        if (dist > interactDistance) return;

        if (playerEquip != null)
        {
            playerEquip.PickupMask();
            if (autoEquipOnPickup)
            {
                playerEquip.StartEquip();
            }
        }

        // PickedUp is set even when the player has no PlayerEquip, so such a click still uses up
        // the pickup.
        pickedUp = true;
        if (removeOnPickup) Destroy(gameObject);
    }
}
