/*
 * After 20 seconds, destroys the object tagged "ScoreKeepers" and loads "TransitionScene".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndSequence : MonoBehaviour
{
    public void Start()
    {
        StartCoroutine(StartSequence());
    }



    public IEnumerator StartSequence()
    {
        yield return new WaitForSeconds(20f);
        Destroy(GameObject.FindWithTag("ScoreKeepers"));

        SceneManager.LoadScene("TransitionScene");
    }

}
