using UnityEngine;

public class GameStarter : MonoBehaviour
{
    public bool gameStarted;
    public Animator spaceAnimator;

    public TransitionSceneSequence sequence;

    void Update()
    {
        // Only the first Space press starts the game; later presses are ignored.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (gameStarted)
                return;

            OnGameStarted();
        }
    }

    public void TriggerSequence()
    {

    }

    public void OnGameStarted()
    {
        gameStarted = true;
        // The sequence is started directly here; TransitionSceneSequence.Start also checks
        // gameStarted for reloaded scenes.
        spaceAnimator.SetTrigger("HideSpace");
        sequence.OnStart();
    }


}
