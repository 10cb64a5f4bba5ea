// Stand-in for the engine's Input: no key or mouse button is ever pressed and the mouse stays at
// the origin (the host passes its keys to the game's own input handlers).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static Vector3 mousePosition => Vector3.zero;
    }

    // No member is named by a caller (ActionButton holds an array of keys).
    public enum KeyCode { }
}
