using UnityEngine;

/// <summary>
/// This holds only empty Unity message methods and has no behaviour.
/// </summary>
public class NewMonoBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
