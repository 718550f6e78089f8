// Stand-in for the cakeslice outline effect: its enabled flag is the outline shown; drawing it is a
// renderer's work and is not rebuilt.
namespace cakeslice
{
    public class Outline : UnityEngine.MonoBehaviour { }
}
