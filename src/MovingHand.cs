/*
 * Moves target within a rectangle using raw mouse deltas. Each frame it adds the mouse axes times
 * the per-axis sensitivity to target's local x and y, then clamps both to their limits. The
 * movement is not scaled by deltaTime, because the mouse axes already report per-frame motion.
 */
using UnityEngine;

public class MovingHand : MonoBehaviour
{
    [Header("Sensitivity")]
    [SerializeField] private float sensitivityX = 0.01f;
    [SerializeField] private float sensitivityY = 0.01f;

    [Header("X Limits")]
    [SerializeField] private float minX = -5f;
    [SerializeField] private float maxX = 5f;

    [Header("Y Limits")]
    [SerializeField] private float minY = -5f;
    [SerializeField] private float maxY = 5f;    
    
    [Header("Target")]
    [SerializeField] private Transform target;

    void Update()
    {
        float horizontalInput = Input.GetAxis("Mouse X");
        float verticalInput = Input.GetAxis("Mouse Y");

        Vector3 localPos = target.localPosition;
        localPos.x += horizontalInput * sensitivityX;
        localPos.y += verticalInput * sensitivityY;

        // For example, x at 4.99 plus a step of 0.05 clamps to 5 with the default limits.
        localPos.x = Mathf.Clamp(localPos.x, minX, maxX);
        localPos.y = Mathf.Clamp(localPos.y, minY, maxY);

        target.localPosition = localPos;
    }
}
