using UnityEngine;

/// <summary>
/// Drives an ADS bool when the rotation about one axis is within threshold of a limit angle.
/// </summary>
public class RotationalLimitSwitch : MonoBehaviour
{
    public Vector3 axisXYZ = new Vector3(1, 0, 0);

    [Header("Einstellungen")]
    public AdsBool varSwitch;
    public bool activeLow;
    public float limit;
    public float threshold = 0.5f;
    public bool debugEnabled = false;

    Vector3 axisRotation;
    Vector3 axisLimit;
    Vector3 diff;
    Vector3 localEulerAngles;
    float oldDotP;
    bool limitReached;

    // Start is called before the first frame update
    void Start()
    {
        // Normalize axis vector
        axisXYZ = Vector3.Normalize(axisXYZ);
        axisLimit = axisXYZ * limit;
    }

    private void FixedUpdate()
    {
        // Fix rotation to [-180, 180]
        localEulerAngles = transform.localEulerAngles;
        // Unity reports Euler angles in [0, 360). Mapping to (-180, 180] lets negative limits
        // match, e.g. 350 becomes -10.
        if (localEulerAngles.x > 180) localEulerAngles.x -= 360;
        if (localEulerAngles.y > 180) localEulerAngles.y -= 360;
        if (localEulerAngles.z > 180) localEulerAngles.z -= 360;
        
        // Project rotation onto axis plane
        axisRotation = Vector3.Scale(localEulerAngles, axisXYZ);
        diff = axisLimit - axisRotation;

        // Dot with the axis gives the difference in degrees along it. Example: limit 90, rotation 89.99
        // gives diff 0.01 and dotP 0.01.
        float dotP = Vector3.Dot(axisXYZ, diff);

        // Debug
        if (debugEnabled)
        {
            Debug.Log($"localEulerAngles: {localEulerAngles}, diff: {diff}, axisRotation: {axisRotation}, axisLimit: {axisLimit}, dotP: {dotP}, threshold: {threshold}", this);
        }

        // Calculate difference to axis
        if (Mathf.Abs(dotP) <= threshold)
        {
            varSwitch.Value = activeLow;
        }
        else
        {
            varSwitch.Value = !activeLow;
        }

        oldDotP = dotP;
    }
}
