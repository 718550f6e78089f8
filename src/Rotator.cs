/*
 * Spins the object with iTween, either from inspector test values or from ADS variables. With
 * testOverride set, Update starts one looping RotateBy at testVelocity and restarts it only when
 * that velocity changes. Otherwise, while enable is true, each frame RotateUpdate moves toward the
 * current angles plus rotateVector times velocity times the frame time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [Header("ADS Variables")]
    public AdsBool enable;
    public AdsReal velocity;

    [Header("Rotation Properties")]
    public Vector3 rotateVector = new Vector3(-1, 0, 0);
    public bool localCoordinates = true;

    [Header("Test Settings")]
    public bool testOverride;
    public float testVelocity = 1;
    /// <summary>
    /// Tracks the running test loop so Update does not restart it every frame.
    /// </summary>
    bool isRotating;
    float isVelocity;
    // Start is called before the first frame update
    void Start()
    {
        Debug.LogWarning("Not fully implemented!");
    }

    // Update is called once per frame
    void Update()
    {
        if (testOverride && (!isRotating || isVelocity != testVelocity))
        {
            // Clears the previous loop before starting one at the new speed.
            iTween.Stop(gameObject);
            iTween.RotateBy(gameObject, iTween.Hash
            (
                "amount", rotateVector,
                "space", Space.World,
                "speed", testVelocity,
                "loopType", iTween.LoopType.loop
            ));
            isRotating = true;
            isVelocity = testVelocity;
        }
        else if(!testOverride && enable.Value)
        {
            // Example: rotateVector (-1,0,0), velocity 90 and deltaTime 0.02 add -1.8 degrees on x
            // this frame.
            iTween.RotateUpdate(gameObject, iTween.Hash
            (
                "rotation", (localCoordinates ? transform.localEulerAngles : transform.eulerAngles) + rotateVector * velocity.fValue * Time.deltaTime,
                "islocal", localCoordinates,
                "time", Time.deltaTime
            ));
        }
    }
}
