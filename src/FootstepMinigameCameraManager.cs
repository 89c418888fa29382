/*
 * Eases this object toward cameraPoint each frame. Each frame closes a smoothing * deltaTime
 * fraction of the remaining distance, so the object trails behind the moving point.
 */
using UnityEngine;
using UnityEngine.Animations;

public class FootstepMinigameCameraManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform cameraPoint;

    [Header("Settings")]
    [SerializeField] private float smoothing = 5f;

    private void Update()
    {
        SmoothlyMoveTowardsPoint();
    }

    private void SmoothlyMoveTowardsPoint()
    {
        transform.position = Vector3.Lerp(transform.position, cameraPoint.position, smoothing * Time.deltaTime);
    }
}
