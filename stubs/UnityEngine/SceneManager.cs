// Stand-in for the Unity engine's scene manager: it loads the host's build settings (see Engine).
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex { get; init; }
}

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Engine.buildSettings.Count;
    public static Scene GetActiveScene() => new() { buildIndex = Engine.activeScene };
    // Loads at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
}
