using UnityEngine;

/// <summary>
/// Keeps act_pos, the local position relative to the one at Start.
/// </summary>
public class RelativePositionTracker : MonoBehaviour
{
    public Vector3 act_pos;
    Vector3 startPosition;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        act_pos = transform.localPosition - startPosition;
    }
}
