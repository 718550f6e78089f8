/*
 * Sets a boolean ADS variable true when a trigger collider tagged with one of sensableTags, by
 * default "Behalter", enters or stays, and false when such a collider exits.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProximitySensor : MonoBehaviour
{
    public AdsVariable<bool> var;
    /// <summary>
    /// Matched against Collider.tag by exact string comparison via List.Contains.
    /// </summary>
    public List<string> sensableTags = new() { "Behalter" };

    public bool debugEnabled = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (debugEnabled) Debug.Log("OnTriggerEnter: " + other.tag);

        if (sensableTags.Contains(other.tag)) 
        {
            var.Value = true;
            if (debugEnabled) Debug.Log($"OnTriggerEnter: {other.tag} > {var.Name}={var.Value}");
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (sensableTags.Contains(other.tag))
        {
            // Re-asserts true on every physics step of the overlap.
            var.Value = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (debugEnabled) Debug.Log("OnTriggerExit: " + other.tag);

        if (sensableTags.Contains(other.tag)) 
        {
            // Cleared on any tagged exit; a tagged collider still overlapping sets it true again
            // through OnTriggerStay on the next physics step.
            var.Value = false;
            if (debugEnabled) Debug.Log($"OnTriggerExit: {other.tag} > {var.Name}={var.Value}");
        }
    }
}
