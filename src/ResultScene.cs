/*
 * Reads the static count that CountDown stored before loading this scene and shows it after a
 * fixed label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScene : MonoBehaviour
{
    public Text ballCounterText;
    private int ballCounter;

    private void Start()
    {
        ballCounter = CountDown.LastCount;
        ballCounterText.text = "打ち上げた花火: " + ballCounter.ToString();
    }
}
