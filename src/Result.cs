/*
 * Counts down once per second from countdownTime, then stops the repeat, enables the result canvas
 * and writes collisionCount. Start resets that count to zero, and only IncrementCollisionCount
 * raises it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result : MonoBehaviour
{
    public float countdownTime = 5f;
    public Text countdownText;
    public Canvas resultCanvas;
    public Text collisionCountText;

    private float currentTime;
    private int collisionCount;

    private void Start()
    {
        currentTime = countdownTime;
        collisionCount = 0;
        UpdateCountdownText();

        StartCountdown();
    }

    private void StartCountdown()
    {
        InvokeRepeating("UpdateTimer", 1f, 1f);
    }

    private void UpdateTimer()
    {
        currentTime--;
        UpdateCountdownText();

        // With the default 5, Start shows 5, the ticks show 4, 3, 2, 1 and 0, and the canvas
        // appears on the fifth tick, five seconds in.
        if (currentTime <= 0f)
        {
            EndCountdown();
        }
    }

    private void UpdateCountdownText()
    {
        countdownText.text = currentTime.ToString();
    }

    private void EndCountdown()
    {
        CancelInvoke("UpdateTimer");
        resultCanvas.gameObject.SetActive(true);
        collisionCountText.text = collisionCount.ToString();
    }

    public void IncrementCollisionCount()
    {
        collisionCount++;
    }
}
