// Stand-in for the Unity engine: the UI texts and images, the drag events and the scene loader.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Keeps the level loaded; the host builds that level's scene at the end of this frame
        // where one is registered.
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.loadedLevel = sceneBuildIndex;
            Host.levels.TryGetValue(sceneBuildIndex, out Host.pendingScene);
        }
    }
}
