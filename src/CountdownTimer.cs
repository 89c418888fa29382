/*
 * Shows a countdown in whole seconds and pulses the text each time the shown number changes.
 * StartTimer sets the time. Update then counts down to zero and displays the ceiling. On a change
 * it pops the text to 1.5x, and ScaleDownText eases it back toward 1 each frame.
 */
using TMPro;
using UnityEngine;

public class CountdownTimer : MonoBehaviour
{
    [SerializeField] TMP_Text timerText;
    private float currentTime;
    private int previousSecond;

    public void StartTimer(float time)
    {
        currentTime = time;
        // Seeding with the ceiling of the start time prevents a pulse on the first frame; for
        // example, 10 shows 10 with no change.
        previousSecond = Mathf.CeilToInt(time);
    }

    void Update()
    {
        ScaleDownText();

        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            currentTime = Mathf.Max(currentTime, 0);
        }

        // The ceiling keeps a value such as 0.3 showing as 1 until the time actually reaches 0.
        int currentSecond = Mathf.CeilToInt(currentTime);
        timerText.text = currentSecond.ToString();

        if (currentSecond != previousSecond)
        {
            previousSecond = currentSecond;
            OnSecondChanged(currentSecond);
        }
    }

    private void ScaleDownText()
    {
        timerText.GetComponent<RectTransform>().localScale = Vector3.Lerp(timerText.GetComponent<RectTransform>().localScale, Vector3.one, 2.5f * Time.deltaTime);
    }

    private void OnSecondChanged(int second)
    {
        timerText.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
}
