/*
 * Counts distance in steps of distanceIncrement and shows it as text. Reaching distanceToWin loads
 * the "PolicemanWin" scene through SceneChanger. Every other increment schedules a drunkness
 * increase. Awake stores itself in Instance, so the last instance to wake wins.
 */
using TMPro;
using UnityEngine;

public class DistanceManager : MonoBehaviour
{
    public static DistanceManager Instance;

    [SerializeField] private int distanceIncrement = 1;
    [SerializeField] private int distanceToWin = 10;
    [Header("Settings")]
    [SerializeField] private int distanceTraveled = 0;

    [Header("References")]
    [SerializeField] private TMP_Text distanceTraveledText;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        UpdateDistanceText();
    }

    public void IncrementDistance()
    {
        distanceTraveled += distanceIncrement;
        UpdateDistanceText();
        // With an increment of 1 and a goal of 10, the tenth call wins and returns before any
        // drunkness increase.
        if (distanceTraveled >= distanceToWin)
        {
            Onwin();
            return;
        }
        // The argument is the delay, in seconds, before the drunk fade starts.
        FindFirstObjectByType<DrunknessManager>().IncreaseDrunkness(8);
    }

    private void Onwin()
    {
        SceneChanger.Instance.ChangeSceneWithTransition("PolicemanWin");
    }

    private void UpdateDistanceText()
    {
        distanceTraveledText.SetText($"Distance traveled: {distanceTraveled}/{distanceToWin}km");
    }
}
