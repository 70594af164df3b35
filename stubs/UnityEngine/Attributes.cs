// Stand-in for the engine's script attributes and small input enums: SerializeField, Range, RequireComponent, KeyCode, CursorLockMode, ForceMode, Cursor.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// This stub drops min and max, while Unity keeps them in the attribute's min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type[] Types { get; private set; }
        public RequireComponent(Type requiredComponent) { Types = new[] { requiredComponent }; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>
    /// Unity also has Locked (1), which this stub lacks.
    /// </summary>
    public enum CursorLockMode { None = 0, Confined = 2 }

    /// <summary>
    /// Unity's VelocityChange (2) is missing here.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    public static class Cursor
    {
        static bool s_Visible = true;
        static CursorLockMode s_LockState = CursorLockMode.None;

        public static bool visible { get { return s_Visible; } set { s_Visible = value; } }
        public static CursorLockMode lockState { get { return s_LockState; } set { s_LockState = value; } }
    }
}
