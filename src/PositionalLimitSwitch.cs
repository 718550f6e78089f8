/*
 * Drives a boolean ADS variable from the object's local position along one axis. Start normalizes
 * axisDirection and puts axisLimit at limit + threshold along it; each physics step then compares
 * the axis-scaled position against that point.
 */
using UnityEngine;

public class PositionalLimitSwitch : MonoBehaviour
{
    public Vector3 axisDirection = new Vector3(1, 0, 0);

    [Header("Einstellungen")]
    public AdsBool varSwitch;
    public bool activeLow;
    public float limit;
    public float threshold = 0.5f;
    public bool debugEnabled = false;

    Vector3 axisPosition;
    Vector3 axisLimit;

    // Start is called before the first frame update
    void Start()
    {
        // Normalize axis vector
        axisDirection = Vector3.Normalize(axisDirection);
        // Example: axis (2,0,0) normalizes to (1,0,0); limit 10 and threshold 0.5 give axisLimit
        // (10.5,0,0).
        axisLimit = axisDirection * (limit + threshold);
    }

    private void FixedUpdate()
    {
        // Project position onto axis
        axisPosition = Vector3.Scale(transform.localPosition, axisDirection);

        // Debug
        if (debugEnabled)
        {
            Debug.Log($"axisPosition: {axisPosition}, axisLimit: {axisLimit}, dotP: {Vector3.Dot(axisPosition - axisLimit, axisDirection)}", this);
        }

        // Calculate difference to axis
        if (Vector3.Dot(axisPosition - axisLimit, axisDirection) <= 0)
        {
            // At or before the limit point the dot is ≤ 0: with x 10.4 and axisLimit 10.5 the dot
            // is -0.1, so Value = activeLow.
            varSwitch.Value = activeLow;
        }
        else
        {
            // Past the limit point the inverse is written, e.g. x 11 gives a dot of 0.5.
            varSwitch.Value = !activeLow;
        }
    }
}
