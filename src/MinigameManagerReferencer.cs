/*
 * Forwards batch-start and completion calls to whichever MinigameManager FindFirstObjectByType
 * finds at call time.
 */
using UnityEngine;

public class MinigameManagerReferencer : MonoBehaviour
{
    public void StartNewMinigameBatch()
    {
        FindFirstObjectByType<MinigameManager>().StartNewMinigameBatch();
    }

    public void OnMinigameCompleted()
    {
        FindFirstObjectByType<MinigameManager>().OnMinigameCompleted();
    }
}
