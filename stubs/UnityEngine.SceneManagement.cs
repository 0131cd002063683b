// A plain stand-in for the Unity engine's scene loading: the start registers the builder of its one scene.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static Action build;

    public static void LoadScene(int index)
    {
        GameObject.all.Clear();
        Engine.waits.Clear();
        build();
    }
}
