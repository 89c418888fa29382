/*
 * Runs batches of randomly chosen minigame scenes. StartNewMinigameBatch resets the count, shows
 * the suspicious meter and loads the first minigame. Each minigame reports back through
 * OnMinigameCompleted. That method counts the win and either loads another minigame or, after
 * minigamesToCompleteEachInstance wins, finishes the batch. Finishing plays sounds, advances the
 * distance, loads the transition scene and hides the meter.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MinigameManager : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] private string transitionSceneName;
    [SerializeField] private TMP_Text minigamesCompletedText;

    [Header("Settings")]
    [SerializeField] private int minigamesCompletedThisInstance;
    [SerializeField] private int minigamesToCompleteEachInstance;
    [SerializeField] private string[] minigameScenes;

    [Header("Sounds")]
    [SerializeField] private float volume;
    [SerializeField] private AudioClip carDoor;
    [SerializeField] private AudioClip finishedBatchSound;
    [SerializeField] private AudioClip[] finishedMinigameSounds;

    [Header("Minigames")]
    private int previousMinigameIndex = 999;

    private void Start()
    {
        UpdateMinigameText();
    }

    public void StartNewMinigameBatch()
    {
        previousMinigameIndex = 999;
        minigamesCompletedThisInstance = 0;
        StartCoroutine(PlaySoundInTransition(carDoor, volume));
        SuspiciousMeterManager.Instance.ChangeMeterState(true);
        UpdateMinigameText();
        TryStartNewMinigame();
    }

    public void TryStartNewMinigame()
    {
        if (minigamesCompletedThisInstance < minigamesToCompleteEachInstance)
        {
            // This clip also plays before the first minigame of a batch, because
            // StartNewMinigameBatch comes through here.
            SoundObjSpawner.Instance.PlaySound(finishedMinigameSounds[Random.Range(0, finishedMinigameSounds.Length)], 2);
            StartNewMinigame();
        }
        else
            MinigameBatchCompleted();
    }

    public void StartNewMinigame()
    {
        int randomMinigameIndex = Random.Range(0, minigameScenes.Length);
        // A repeated index causes a reroll, so the same scene never runs twice in a row.
        if (randomMinigameIndex == previousMinigameIndex)
        {
            StartNewMinigame();
            return;
        }

        previousMinigameIndex = randomMinigameIndex;
        SceneChanger.Instance.ChangeSceneWithTransition(minigameScenes[randomMinigameIndex]);
    }

    public void OnMinigameCompleted()
    {
        minigamesCompletedThisInstance++;
        UpdateMinigameText();
        TryStartNewMinigame();
    }

    private void MinigameBatchCompleted()
    {
        SoundObjSpawner.Instance.PlaySound(finishedBatchSound, 2);
        StartCoroutine(PlaySoundInTransition(carDoor, volume));

        // If this increment reaches the win, DistanceManager starts its own scene change first.
        // StartCoroutine runs up to the first yield immediately, which sets SceneChanger's busy
        // flag, so the transition-scene request on the next line is ignored.
        FindFirstObjectByType<DistanceManager>().IncrementDistance();
        SceneChanger.Instance.ChangeSceneWithTransition(transitionSceneName);
        SuspiciousMeterManager.Instance.ChangeMeterState(false);
    }

    private void UpdateMinigameText()
    {
        minigamesCompletedText.SetText($"Minigames Completed: {minigamesCompletedThisInstance}/{minigamesToCompleteEachInstance}");
    }

    private IEnumerator PlaySoundInTransition(AudioClip clip, float volume)
    {
        // The 1.5 s delay makes the car door sound play partway into the fade.
        yield return new WaitForSeconds(1.5f);
        SoundObjSpawner.Instance.PlaySound(clip, volume);
    }
}
