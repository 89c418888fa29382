/*
 * Holds a suspicion value clamped between 0 and maxMeterValue, shown as text and as one of three
 * stage sprites. ChangeMeterState(true) shows the meter and resets the value to 20 and the sound
 * flags; false only hides it. The first entry into the band below 33 and the band below 66 each
 * play the nene clip once per reset. Reaching the maximum loads "PolicemanLose" without a fade.
 */
using TMPro;
using UnityEngine;

public class SuspiciousMeterManager : MonoBehaviour
{
    public static SuspiciousMeterManager Instance;

    [Header("Settings")]
    [SerializeField] private float maxMeterValue = 100;
    [SerializeField] private float currentMeterValue = 20;

    [Header("References")]
    [SerializeField] private GameObject suspiciousMeterParent;
    [SerializeField] private TMP_Text suspiciousTMP;

    [Header("References sprite")]
    [SerializeField] private GameObject stage0;
    [SerializeField] private GameObject stage1;
    [SerializeField] private GameObject stage2;

    private bool nene33Played;
    private bool nene66Played;

    public AudioClip nene;
    public float volume;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    public void ChangeMeterState(bool state)
    {
        suspiciousMeterParent.SetActive(state);
        if (state)
        {
            // Because the reset value of 20 falls below 33, the DecideSprite call below plays nene
            // right away.
            nene33Played = false;
            nene66Played = false;
            currentMeterValue = 20;
            // The ceiling makes a value such as 19.2 display as 20.
            suspiciousTMP.SetText($"{Mathf.CeilToInt(currentMeterValue)}/{maxMeterValue}");
            DecideSprite();
        }
    }

    public void AddMeterValue(float value)
    {
        // For example, 95 + 10 clamps to 100, which equals the default maximum and triggers the
        // loss below.
        currentMeterValue = Mathf.Clamp(currentMeterValue + value, 0, maxMeterValue);
        suspiciousTMP.SetText($"{Mathf.CeilToInt(currentMeterValue)}/{maxMeterValue}");
        DecideSprite();

        if (currentMeterValue >= maxMeterValue)
            OnLose();
    }

    public void DecideSprite()
    {
        if (currentMeterValue < 33)
        {
            if (!nene33Played)
            {
                nene33Played = true;
                SoundObjSpawner.Instance.PlaySound(nene, volume);
            }
            stage0.SetActive(true);
            stage1.SetActive(false);
            stage2.SetActive(false);
        }
        else if (currentMeterValue < 66)
        {
            if (!nene66Played)
            {
                nene66Played = true;
                SoundObjSpawner.Instance.PlaySound(nene, volume);
            }

            stage0.SetActive(false);
            stage1.SetActive(true);
            stage2.SetActive(false);
        }
        else
        {
            stage0.SetActive(false);
            stage1.SetActive(false);
            stage2.SetActive(true);
        }
    }

    private void OnLose()
    {
        SceneChanger.Instance.ChangeSceneWithoutTransition("PolicemanLose");
    }
}
