// Stand-in for the engine's immediate-mode GUI: GUILayout buttons and labels, GUI sliders; clicks come from the host.
namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return EngineHost.IsGuiClicked(text); }
        public static void Label(string text, params GUILayoutOption[] options) { }
    }

    public static class GUI
    {
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            float min = leftValue < rightValue ? leftValue : rightValue;
            float max = leftValue < rightValue ? rightValue : leftValue;
            return value < min ? min : value > max ? max : value;
        }
    }
}
