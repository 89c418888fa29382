/*
 * Shows the policeman after timeForPolice seconds, then starts a new minigame batch 5 seconds
 * later. Start runs the sequence when GameStarter already reports the game as started; otherwise
 * it waits for GameStarter to call OnStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionSceneSequence : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject policeMan;

    [Header("Settings")]
    [SerializeField] private float timeForPolice;
    private bool startAutomatically = false;



    void Start()
    {
        // This lets later visits to the scene start automatically, while the first visit waits for
        // Space.
        if (FindFirstObjectByType<GameStarter>().gameStarted)
            OnStart();
    }

    public void OnStart()
    {
        StartCoroutine(StartSequence());
    }

    private IEnumerator StartSequence()
    {

        yield return new WaitForSeconds(timeForPolice);
        policeMan.SetActive(true);
        yield return new WaitForSeconds(5);
        FindFirstObjectByType<MinigameManager>().StartNewMinigameBatch();
    }
}
