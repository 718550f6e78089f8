/*
 * Scrolls a material's main texture offset while an ADS enable flag is true, at velocity times
 * scrollFactor per second.
 */
using UnityEngine;

public class ScrollMaterial : MonoBehaviour
{
    public AdsBool enable;
    public AdsReal velocity;
    public Vector2 scrollFactor = new Vector2(0, -0.1f);
    public Material scrolledMat;

    public bool debugEnabled = false;
    // Start is called before the first frame update
    void Start()
    {
        // The offset starts from zero on each run.
        scrolledMat.mainTextureOffset = new Vector2(0.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if(enable.Value)
        {
            // Example: velocity 2, factor (0,-0.1) and deltaTime 0.02 shift the offset by
            // (0,-0.004).
            scrolledMat.mainTextureOffset += velocity.fValue * scrollFactor * Time.deltaTime;
            if(debugEnabled) Debug.Log($"mainTextureOffset={scrolledMat.mainTextureOffset}, velocity.Value={velocity.Value}, scrollFactor={scrollFactor}, Time.deltaTime={Time.deltaTime}");
        }
    }
}
