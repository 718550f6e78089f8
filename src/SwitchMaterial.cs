using UnityEngine;

/// <summary>
/// Swaps one material slot between on and off materials when the ADS bool changes.
/// </summary>
public class SwitchMaterial : MonoBehaviour
{
    public AdsBool var;
    public Material offMaterial;
    public Material onMaterial;
    public int materialIndex;
    MeshRenderer meshRenderer;

    // Start is called before the first frame update
    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only on change, since reading materials creates per-renderer copies.
        if(var.Changed)
        {
            // The materials array is copied; assigning it back is what applies the change.
            var materials = meshRenderer.materials;
            materials[materialIndex] = var.Value ? onMaterial : offMaterial;
            meshRenderer.materials = materials;
        }
    }
}
