// Stand-ins for the Unity packages that the scripts use (UI, TextMeshPro, the Input System): only the
// members they call; nothing is drawn or read from a device.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    // The host sends a Vector2 for a stick and a bool for a button.
    public class InputValue
    {
        private readonly object value;

        public InputValue(object value) => this.value = value;

        public bool isPressed => value is true;

        public T Get<T>() => (T)value;
    }
}
