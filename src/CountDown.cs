/*
 * Runs the game-scene timer and, once it reaches zero, copies the CollisionCounter total into the
 * static LastCount before loading the Result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    public float countdownTime = 10f;
    public Text countdownText;
    public static int LastCount;
    private float currentTime;

    private void Start()
    {
        currentTime = countdownTime;
    }

    private void Update()
    {
        currentTime -= Time.deltaTime;

        if (currentTime <= 0f)
        {
            CollisionCounter collisionCounter = FindObjectOfType<CollisionCounter>();
            if (collisionCounter != null)
            {
                LastCount = collisionCounter.collisionCount;
            }
            SceneManager.LoadScene("Result");
        }

        UpdateCountdownText();
    }

    private void UpdateCountdownText()
    {
        // This rounds up, so 0.4 s left shows 1, and the label reads 0 only once the time is at or
        // below zero.
        countdownText.text = Mathf.CeilToInt(currentTime).ToString();
    }
}
