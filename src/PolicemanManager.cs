/*
 * Shows the policeman in one of three states by switching four GameObjects on and off. Hidden
 * turns all four off. Idle shows the toggler, background and idle figure. Angry shows the angry
 * figure in place of the idle one. Awake applies the serialized starting state and picks a random
 * background.
 */
using UnityEngine;

public class PolicemanManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private PolicemanState currentPolicemanState = PolicemanState.Hidden;


    [Header("References")]
    [SerializeField] private GameObject policemanToggler;
    [SerializeField] private GameObject policemanBG;
    [SerializeField] private GameObject policemanIdle;
    [SerializeField] private GameObject policemanAngry;


    [Header("BG")]
    [SerializeField] private Sprite[] backgrounds;

    private void Awake()
    {
        ChangePolicemanState(currentPolicemanState, true);
    }

    public void ChangePolicemanState(PolicemanState newPolicemanState, bool changeBG)
    {
        currentPolicemanState = newPolicemanState;
        // A new random background is drawn on every call that asks for one, so the same sprite can
        // come up twice in a row.
        if (changeBG)
            ChangeBGToRandomBG();

        switch (currentPolicemanState)
        {
            case PolicemanState.Hidden:
                policemanToggler.SetActive(false);
                policemanBG.SetActive(false);
                policemanIdle.SetActive(false);
                policemanAngry.SetActive(false); break;


            case PolicemanState.Idle:
                policemanToggler.SetActive(true);
                policemanBG.SetActive(true);
                policemanIdle.SetActive(true);
                policemanAngry.SetActive(false); break;

            case PolicemanState.Angry:
                policemanToggler.SetActive(true);
                policemanBG.SetActive(true);
                policemanIdle.SetActive(false);
                policemanAngry.SetActive(true); break;
        }
    }

    private void ChangeBGToRandomBG()
    {
        // Requires a SpriteRenderer on policemanBG; the integer Random.Range excludes the upper
        // bound, so the index stays inside the array.
        policemanBG.GetComponent<SpriteRenderer>().sprite = backgrounds[Random.Range(0, backgrounds.Length)];
    }
}
