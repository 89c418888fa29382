/*
 * Creates a child copy of obj under this transform for each sound and passes it the clip and
 * volume. obj must carry a SoundObj component. The first instance to wake stays in Instance.
 */
using UnityEngine;

public class SoundObjSpawner : MonoBehaviour
{
    public static SoundObjSpawner Instance;

    public GameObject obj;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    public void PlaySound(AudioClip clip, float volume)
    {
        Instantiate(obj, transform.position, transform.rotation, transform).GetComponent<SoundObj>().StartSound(clip, volume);
    }

}
