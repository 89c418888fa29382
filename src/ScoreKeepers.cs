/*
 * Keeps one object tagged "ScoreKeepers" alive across scene loads; a copy that arrives with a
 * newly loaded scene destroys itself.
 */
using UnityEngine;

public class ScoreKeepers : MonoBehaviour
{
    private void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("ScoreKeepers").Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
