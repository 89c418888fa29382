/*
 * Plays driver clips through the shared SoundObjSpawner at driverVolume: either the single
 * drinking clip or a random filler clip.
 */
using UnityEngine;

public class DriverSoundManager : MonoBehaviour
{
    [Header("Sounds")]
    public AudioClip driver_drinks;
    public AudioClip[] driver_filler;
    public float driverVolume;

    public void PlayDriverDrink()
    {
        SoundObjSpawner.Instance.PlaySound(driver_drinks, driverVolume);
    }

    public void PlayDriverMlask()
    {
        // Random.Range with integer arguments excludes the upper bound, so the index stays inside
        // the array.
        SoundObjSpawner.Instance.PlaySound(driver_filler[Random.Range(0, driver_filler.Length)], driverVolume);
    }
}
