/*
 * Handles an arrow hitting this target. It adds one to the tagged CollisionCounter, clones the
 * particles object here with a random light colour that is removed after three seconds, then
 * destroys the target and the arrow.
 */
using UnityEngine;

public class deleteTarget : MonoBehaviour
{
    public void HitByArrow(GameObject arrow)
    {
        // If no object carries this tag, the hit goes uncounted, but the effect and the removals
        // still happen.
        GameObject collisionCounterObject = GameObject.FindWithTag("CollisionCounter");
        if (collisionCounterObject != null)
        {
            CollisionCounter collisionCounter = collisionCounterObject.GetComponent<CollisionCounter>();
            collisionCounter.IncrementCollisionCount();
        }

        GameObject particlesPrefab = GameObject.Find("particles");
        Debug.Log("**********************");
        Debug.Log(particlesPrefab);
        Debug.Log("**********************");
        Debug.Log(transform.position.GetType());

        GameObject particlesObject = Instantiate(particlesPrefab, transform.position, Quaternion.identity);
        particlesObject.transform.position = transform.position;

        // ランダムな色を生成
        float randomR = Random.Range(0.5f, 1f);
        float randomG = Random.Range(0.5f, 1f);
        float randomB = Random.Range(0.5f, 1f);

        // ランダムな色をパーティクルシステムに適用
        ParticleSystem.MainModule mainModule = particlesObject.GetComponent<ParticleSystem>().main;
        mainModule.startColor = new Color(randomR, randomG, randomB);

        Debug.Log("Particle created with RGB: (" + randomR + ", " + randomG + ", " + randomB + ")");

        // Destroy the particle effect after 3 seconds
        Destroy(particlesObject, 3f);

        // Destroy the target object immediately
        Destroy(gameObject);

        // Destroy the arrow object
        Destroy(arrow);
    }
}
