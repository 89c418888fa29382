/*
 * Raises visual drunkenness by switching the global Volume to the next profile in volumeProfiles,
 * hidden behind a black-screen fade. It also drifts the lens distortion center toward (targetX,
 * targetY) every frame. IncreaseDrunkness waits the given delay, fades to black, waits 1.5 s,
 * advances the stage and applies the new profile, then fades back 0.5 s later. UpdateDrunkness
 * caches the LensDistortion of the active profile for Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class DrunknessManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private int drunkStage = 0;
    [SerializeField] private Volume globalVolumeReference;
    [SerializeField] private VolumeProfile[] volumeProfiles;
    [SerializeField] private Animator drunkBlackScreenAnimator;

    [Header("Lens Distortion Settings")]
    [SerializeField] private float smoothness;
    public float targetX;
    public float targetY;
    private LensDistortion lensDistortion;
    private Vector2 targetPos;

    void Start()
    {
        UpdateDrunkness();
    }

    void Update()
    {
        // Lerping by smoothness * deltaTime closes a fixed fraction of the gap each frame, which
        // gives an ease-out drift.
        lensDistortion.center.value = Vector2.Lerp(lensDistortion.center.value, new Vector2(targetX, targetY), smoothness * Time.deltaTime);
    }

    public void IncreaseDrunkness(float delay = 0)
    {
        StartCoroutine(DrunknessTransition(delay));
    }

    public void UpdateDrunkness()
    {
        globalVolumeReference.profile = volumeProfiles[drunkStage];
        volumeProfiles[drunkStage].TryGet<LensDistortion>(out lensDistortion);
    }

    private IEnumerator DrunknessTransition(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        drunkBlackScreenAnimator.SetBool("State", true);
        yield return new WaitForSeconds(1.5f);

        // drunkStage indexes volumeProfiles directly, so each transition moves exactly one profile
        // further.
        drunkStage++;
        UpdateDrunkness();

        yield return new WaitForSeconds(0.5f);
        drunkBlackScreenAnimator.SetBool("State", false);
    }
}
