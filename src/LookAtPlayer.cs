using UnityEngine;
using TMPro;

public class LookAtPlayer : MonoBehaviour
{
    public Transform player;
    public TextMeshPro abilityText;
    void Update()
    {
        // Negating the player's x and z makes this face the point mirrored through the world
        // origin, at its own height.
        Vector3 pos = new Vector3(-player.position.x, transform.position.y, -player.position.z);
        transform.LookAt(pos);
    }
}
