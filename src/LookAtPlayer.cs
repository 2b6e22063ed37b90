using UnityEngine;
using TMPro;

public class LookAtPlayer : MonoBehaviour
{
    public Transform player;
    public TextMeshPro abilityText;
    void Update()
    {
        // Faces the player, level, at its own height.
        Vector3 pos = new Vector3(player.position.x, transform.position.y, player.position.z);
        transform.LookAt(pos);
    }
}
