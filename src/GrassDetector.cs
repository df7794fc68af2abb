/*
 * Hides the parent object when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class GrassDetector : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
