// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; GUILayout.Button keeps each
// label drawn and is true for the label that the host clicked for this OnGUI pass.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color backgroundColor;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Host.buttonsDrawn.Add(text);
            return text == Host.clickedLabel;
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }
    }
}
