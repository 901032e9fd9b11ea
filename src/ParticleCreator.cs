/*
 * Clones the scene object named particles at this object's position and gives its particle system
 * a random start colour, with each channel in 0–1. The clone is removed after three seconds.
 */
using UnityEngine;

public class ParticleCreator : MonoBehaviour
{
    public void CreateParticle()
    {
        GameObject particlesPrefab = GameObject.Find("particles");
        Debug.Log("**********************");
        Debug.Log(particlesPrefab);
        Debug.Log("**********************");
        Debug.Log(transform.position.GetType());

        // Find looks up an active object in the loaded scene by name, so the source must be
        // present in that scene rather than only as an asset.
        GameObject particlesObject = Instantiate(particlesPrefab, transform.position, Quaternion.identity);
        particlesObject.transform.position = transform.position;

        // ランダムな色を生成
        float randomR = Random.Range(0f, 1f);
        float randomG = Random.Range(0f, 1f);
        float randomB = Random.Range(0f, 1f);

        // ランダムな色をパーティクルシステムに適用
        ParticleSystem.MainModule mainModule = particlesObject.GetComponent<ParticleSystem>().main;
        mainModule.startColor = new Color(randomR, randomG, randomB);

        // Destroy the particle effect after 3 seconds
        Destroy(particlesObject, 3f);
    }
}
