/*
 * Plays one clip at a given volume, then destroys its own GameObject 8 seconds later, whatever the
 * clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundObj : MonoBehaviour
{
    public AudioSource AS;

    public void StartSound(AudioClip clip, float volume)
    {
        AS.clip = clip;
        AS.volume = volume;
        AS.Play();
        StartCoroutine(Death());
    }

    public IEnumerator Death()
    {
        yield return new WaitForSeconds(8f);
        Destroy(gameObject);
    }
}
