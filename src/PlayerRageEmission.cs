/*
 * Drives the emission of the player's skinned mesh material from PlayerColliderScript.rageTime,
 * polling every 0.1 s in a coroutine started by Start. Each tick where rageTime is zero resets the
 * ramp, so every new rage glow eases in over about preIgnitionTime seconds instead of jumping
 * straight to rageTime.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PlayerColliderScript))]
public class PlayerRageEmission : MonoBehaviour {
    
    private PlayerColliderScript playerColliderScript;

    private Material material;
    private Color emissionColor;
    private const string EmissiveColour = "_EmissionColor";


    private static float delay = 0.1f;

    public float preIgnitionTime = 2f;
    /// <summary>
    /// Created once, because delay is static and the ramp subtracts that same 0.1 on every tick.
    /// </summary>
    private WaitForSeconds waitForSeconds = new WaitForSeconds(delay);

    void Start() {
        playerColliderScript = GetComponent<PlayerColliderScript>();
        material = GetComponentInChildren<SkinnedMeshRenderer>().material;
        emissionColor = material.GetColor(EmissiveColour);
        StartCoroutine(applyEmission());
    }

    IEnumerator applyEmission() {
        float ignitionTime = preIgnitionTime;

        while (true) {
            if (playerColliderScript.rageTime == 0) {
                ignitionTime = preIgnitionTime;
            }
            
            float emission = playerColliderScript.rageTime;

            if(ignitionTime > 0) {
                // With preIgnitionTime 2, after 0.5 s the lerp runs from 0.25 toward rageTime at t
                // = 0.25; t reaches 1 after preIgnitionTime.
                emission = Mathf.Lerp((preIgnitionTime - ignitionTime) / preIgnitionTime, emission, (preIgnitionTime - ignitionTime) / preIgnitionTime);
                ignitionTime -= delay;
            }
            // The converted scalar scales the base emission colour read in Start, so rageTime 0
            // gives black.
            material.SetColor(EmissiveColour, emissionColor * Mathf.LinearToGammaSpace(emission));
            
            yield return waitForSeconds;
        }
    }
    
}
