// Stand-in for Unity's scene manager, events and UI base: only what the scripts call.
using System;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new(Player.scene);
        public static void LoadScene(int sceneBuildIndex) => Player.Load(sceneBuildIndex);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void RemoveAllListeners() => calls = null;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }
}
