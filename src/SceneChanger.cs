using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name, either immediately or behind a 2-second black-screen fade. While a fade is
/// running, isCurrentlyChangingScene makes both methods ignore new requests. Awake keeps the first
/// instance in Instance.
/// </summary>
public class SceneChanger : MonoBehaviour
{
    public static SceneChanger Instance;

    private bool isCurrentlyChangingScene;

    [Header("References")]
    [SerializeField] private Animator blackScreenAnimator;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    public void ChangeSceneWithoutTransition(string sceneName)
    {
        if (isCurrentlyChangingScene)
            return;

        SceneManager.LoadScene(sceneName);
    }

    public void ChangeSceneWithTransition(string sceneName)
    {
        if (isCurrentlyChangingScene)
            return;

        // StartCoroutine runs up to the first yield immediately, so the busy flag is already set
        // when this call returns.
        StartCoroutine(ChangeSceneWithTransitionCoroutine(sceneName));
    }

    private IEnumerator ChangeSceneWithTransitionCoroutine(string sceneName)
    {
        isCurrentlyChangingScene = true;

        blackScreenAnimator.SetBool("State", true);

        yield return new WaitForSeconds(2f);

        // The rest of the coroutine runs only if this object survives the scene load, because
        // coroutines stop when their object is destroyed.
        SceneManager.LoadScene(sceneName);

        blackScreenAnimator.SetBool("State", false);

        isCurrentlyChangingScene = false;
    }
}
