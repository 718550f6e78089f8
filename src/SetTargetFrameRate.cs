using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour
{
    public int targetFrameRate = 30;

    // Start is called before the first frame update
    void Start()
    {
        // Vsync must be off or Unity ignores targetFrameRate.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = targetFrameRate;
    }
}
