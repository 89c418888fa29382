using UnityEngine;

public class RandomSound : MonoBehaviour
{
    public AudioSource AS;
    public AudioClip[] clips;

    // Start is called before the first frame update
    void Start()
    {
        // An empty clips array makes the indexing throw.
        AS.clip = clips[Random.Range(0, clips.Length)];
        AS.Play();
    }


}
