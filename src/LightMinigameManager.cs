/*
 * Runs a minigame in which the player keeps a hand over a wandering light until a timer of
 * timerTime seconds ends, then reports completion to MinigameManager. Start launches the timer and
 * a 3-second delay. After that delay the light begins jumping to random positions and suspicion
 * starts building. The light moves in two stages: a target point travels at constant speed toward
 * the chosen position, and the light parent eases after it. While suspicion is counting, each
 * frame adds susCurve(hand-to-light distance) * deltaTime * suspiciousMultipllier.
 */
using System.Collections;
using UnityEngine;

public class LightMinigameManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float timerTime = 10;


    [Header("References")]
    [SerializeField] private CountdownTimer timer;
    [SerializeField] private RectTransform lightCanvas;
    [SerializeField] private Transform lightMovingParent;
    [SerializeField] private Transform lightMovingTargetPoint;
    [SerializeField] private Transform movingHand;
    private Vector2 currentTargetPos;

    [SerializeField] private Vector2 timerSettings;
    [SerializeField] private float movingSpeed;
    [SerializeField] private float smoothing;
    [SerializeField] private Vector2 xBounds;
    [SerializeField] private Vector2 yBounds;

    [Header("Suspicious")]
    [SerializeField] private float suspiciousMultipllier;
    [SerializeField] private AnimationCurve susCurve;
    private bool isCountingSus;

    private void Start()
    {
        // Both coroutines start together, so the first 3 seconds of the timer add no suspicion.
        StartCoroutine(StartTimer());
        StartCoroutine(DelayFromStart());

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        SmoothlyMoveLightToPoint();

        if (isCountingSus)
            SuspiciousMeterManager.Instance.AddMeterValue(susCurve.Evaluate(GetDistanceFromLightPoint()) * Time.deltaTime * suspiciousMultipllier);
    }

    private IEnumerator DelayFromStart()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(SetNewTargetPosLoop());
        isCountingSus = true;
    }

    private IEnumerator SetNewTargetPosLoop()
    {
        // Waits a random time between timerSettings.x and timerSettings.y.
        yield return new WaitForSeconds(Random.Range(timerSettings.x, timerSettings.y));
        currentTargetPos = GetRandomPositionInsideCanvas();
        // Starting a fresh copy of the coroutine repeats the loop for as long as this object is
        // alive.
        StartCoroutine(SetNewTargetPosLoop());
    }

    private void SmoothlyMoveLightToPoint()
    {
        // MoveTowards caps each step at movingSpeed * deltaTime, so the target point never
        // overshoots.
        lightMovingTargetPoint.localPosition = Vector2.MoveTowards(lightMovingTargetPoint.localPosition, currentTargetPos, movingSpeed * Time.deltaTime);
        lightMovingParent.localPosition = Vector3.Lerp(lightMovingParent.localPosition, lightMovingTargetPoint.localPosition, smoothing * Time.deltaTime);

    }

    private Vector2 GetRandomPositionInsideCanvas()
    {
        float globalScaleMultiplier = 0.5f;
        // The bounds are halved; for example, xBounds of (-4, 4) gives x values between -2 and 2.
        return new Vector2(Random.Range(xBounds.x, xBounds.y) * globalScaleMultiplier, Random.Range(yBounds.x, yBounds.y) * globalScaleMultiplier);
    }

    private float GetDistanceFromLightPoint()
    {
        // Converting to Vector2 drops z, so only the on-screen x/y separation counts toward the
        // distance.
        Vector2 handPos = movingHand.position;
        Vector2 lightPos = lightMovingParent.position;
        Debug.Log(Vector2.Distance(handPos, lightPos));
        return Vector2.Distance(handPos, lightPos);
    }

    private IEnumerator StartTimer()
    {
        timer.StartTimer(timerTime);

        yield return new WaitForSeconds(timerTime);

        OnTimerFinish();
    }

    private void OnTimerFinish()
    {
        FindFirstObjectByType<MinigameManager>().OnMinigameCompleted();
    }
}
