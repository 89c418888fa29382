/*
 * Runs a stepping minigame. One foot at a time follows a moving point through its
 * ParentConstraint, and pressing Space places that foot. Each placement scores a step and adds
 * suspicion based on how far sideways the foot landed, mapped through scoreCurve. After a
 * placement the forward point advances, the other foot becomes active, and the point's animator
 * gets a new random speed. Reaching scoreToWin reports completion to MinigameManager. Awake runs
 * the first selection and advance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Animations;

public class FootstepMinigameManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private int currentFootIndex = 1;
    [SerializeField] private ParentConstraint footL;
    [SerializeField] private ParentConstraint footR;
    [SerializeField] private Transform sidewaysMovingPoint;
    [SerializeField] private Transform forwardMovingPoint;
    [SerializeField] private TMP_Text scoreText;

    [Header("Score")]
    [SerializeField] private int currentScore = -1;
    [SerializeField] private int scoreToWin = 10;

    [Header("Settings")]
    [SerializeField] private Vector2 speedMultiplier;
    [SerializeField] private float movingPointZIncrement;

    [Header("SuspiciousMeter")]
    [SerializeField] private AnimationCurve scoreCurve;

    [Header("Audio")]
    [SerializeField] private float volume;
    [SerializeField] private AudioClip[] stepClips;

    private void Awake()
    {
        SelectNewFootToMove();
        MoveMovingPointForward();

        UpdateText();

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        // The score check stops Space from doing anything once the win has been reached.
        if (Input.GetKeyDown(KeyCode.Space) && currentScore < scoreToWin)
            PlaceFoot(currentScore >= scoreToWin - 1);

        ScaleDownText();
    }

    private void ScaleDownText()
    {
        scoreText.GetComponent<RectTransform>().localScale = Vector3.Lerp(scoreText.GetComponent<RectTransform>().localScale, Vector3.one, 2.5f * Time.deltaTime);
    }



    private void SelectNewFootToMove()
    {
        forwardMovingPoint.GetComponent<Animator>().SetFloat("SpeedMultiplier", Random.Range(speedMultiplier.x, speedMultiplier.y));

        // Negating the value swaps the active foot; any other value would match neither branch
        // below.
        currentFootIndex = -currentFootIndex;
        if (currentFootIndex == 1)
        {
            footL.constraintActive = false;
            // The foot is moved to the point before its constraint is activated, so the foot
            // starts where the point is.
            footR.transform.position = sidewaysMovingPoint.position;
            footR.constraintActive = true;
        }
        else if (currentFootIndex == -1)
        {
            footR.constraintActive = false;
            footL.transform.position = sidewaysMovingPoint.position;
            footL.constraintActive = true;
        }
    }


    private void PlaceFoot(bool stopMinigame = false)
    {
        SoundObjSpawner.Instance.PlaySound(stepClips[Random.Range(0, stepClips.Length)], volume);
        scoreText.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        if (stopMinigame)
        {
            // Turning off both constraints freezes the feet where they stand for the end of the
            // minigame.
            footL.constraintActive = false;
            footR.constraintActive = false;
        }

        IncreaseScore();
        EvaluateSuspiciousMeter();
        // The final step skips advancing and reselecting, so no new foot is attached after the
        // win.
        if (stopMinigame)
            return;

        MoveMovingPointForward();
        SelectNewFootToMove();
    }


    private void MoveMovingPointForward()
    {
        forwardMovingPoint.position += new Vector3(0, 0, movingPointZIncrement);
    }

    private void IncreaseScore()
    {
        currentScore++;
        UpdateText();
        if (currentScore >= scoreToWin)
            FindFirstObjectByType<MinigameManager>().OnMinigameCompleted();
    }

    private void EvaluateSuspiciousMeter()
    {
        float placedFootOffsetX = 0f;
        // currentFootIndex still refers to the foot just placed, because this method runs before
        // SelectNewFootToMove.
        if (currentFootIndex == 1)
            placedFootOffsetX = footR.transform.localPosition.x;
        else if (currentFootIndex == -1)
            placedFootOffsetX = footL.transform.localPosition.x;

        Debug.Log(placedFootOffsetX);
        // The placed foot's local x offset is the input to scoreCurve, so the curve decides how
        // much suspicion each sideways distance adds.
        SuspiciousMeterManager.Instance.AddMeterValue(scoreCurve.Evaluate(placedFootOffsetX));
    }

    private void UpdateText()
    {
        scoreText.SetText($"{currentScore}/{scoreToWin}");
    }
}
