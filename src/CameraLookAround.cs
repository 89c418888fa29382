/*
 * Turns mouse movement into a clamped look rotation. Mouse deltas are accumulated into pitch and
 * yaw, each angle is clamped to its limits, and the local rotation is rebuilt every frame. Start
 * seeds both angles from the current rotation and locks and hides the cursor.
 */
using UnityEngine;

public class CameraLookAround : MonoBehaviour
{
    [SerializeField] private float sensitivity = 200f;
    
    [SerializeField] private float minY = -60f;
    [SerializeField] private float maxY = 60f;

    [SerializeField] private float minX = -60f;
    [SerializeField] private float maxX = 60f;

    private float currentY;
    private float currentX;

    void Start()
    {
        // Euler angles come in [0, 360): DeltaAngle turns e.g. 350 into -10 before the clamp.
        currentY = Mathf.DeltaAngle(0, transform.localEulerAngles.y);
        currentX = Mathf.DeltaAngle(0, transform.localEulerAngles.x);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        float xInput = Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;
        float yInput = Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;

        // Mouse Y is subtracted because a positive X rotation in Unity tilts the view down, so
        // moving the mouse up has to lower the pitch.
        currentX -= yInput;
        currentY += xInput;

        currentY = Mathf.Clamp(currentY, minY, maxY);
        currentX = Mathf.Clamp(currentX, minX, maxX);
        // Rebuilding the rotation from the stored angles, with roll fixed at 0, rather than
        // rotating incrementally keeps the clamps exact.
        transform.localRotation = Quaternion.Euler(currentX, currentY, 0);
    }
}
