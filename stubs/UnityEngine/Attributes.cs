// Stand-in for the Unity engine's editor attributes and the namespaces the game's files import
// (not Unity's code); but RequireComponent, the attributes do nothing outside the editor.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditModeAttribute : Attribute
    {
    }

    /// <summary>
    /// AddComponent adds the named component first when the object has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public readonly Type required;

        public RequireComponentAttribute(Type type)
        {
            required = type;
        }
    }

    public sealed class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName)
        {
        }
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Events
{
}

namespace UnityEngine.Analytics
{
}

namespace UnityEngine.SceneManagement
{
}
