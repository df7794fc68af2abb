/*
 * Keeps the camera-like follower at the offset it had at start, easing toward the target each
 * frame.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    public GameObject ObjectToFollow;
    Vector3 offset;
    float followSharpness = 5.0f;

    void Start()
    {
        offset = ObjectToFollow.transform.position - transform.position;
    }

    void LateUpdate()
    {
        Vector3 follow = ObjectToFollow.transform.position - offset;
        // At 60 fps it closes about 5/60 ≈ 8% of the remaining gap per frame.
        transform.position = Vector3.Lerp(transform.position, follow, followSharpness * Time.deltaTime);
    }
}
