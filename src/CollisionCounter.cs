/*
 * Keeps a hit count and shows it after a fixed label in the first child Text found at start; each
 * IncrementCollisionCount call adds one and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollisionCounter : MonoBehaviour
{
    public int collisionCount;
    private Text counterText;

    private void Start()
    {
        counterText = GetComponentInChildren<Text>();
        UpdateCounterText();
    }

    public void IncrementCollisionCount()
    {
        collisionCount++;
        UpdateCounterText();
    }

    private void UpdateCounterText()
    {
        counterText.text = "打ち上げた花火: " + collisionCount.ToString();
    }
}
