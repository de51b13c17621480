// Stand-in for the two Standard Assets camera scripts that the game's level camera looks up. Each
// does its work in LateUpdate, easing in. Not the game, and not the assets' own code.
using UnityEngine;

/// <summary>Follows the target from behind and above, easing toward its heading and height.</summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10, height = 5, heightDamping = 2, rotationDamping = 3;

    void LateUpdate()
    {
        if (!target) return;
        float yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
        float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
        Vector3 position = target.position - Quaternion.Euler(0, yaw, 0) * Vector3.forward * distance;
        position.y = y;
        transform.position = position;
        transform.LookAt(target);
    }
}

/// <summary>Turns toward the target, easing in.</summary>
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6;

    void LateUpdate()
    {
        if (!target) return;
        Quaternion wanted = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, wanted, damping * Time.deltaTime);
    }
}
