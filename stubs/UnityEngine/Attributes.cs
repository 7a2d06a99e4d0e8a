// Stand-in for the Unity engine's editor attributes and the namespaces the game's files import
// (not Unity's code); the attributes do nothing outside the editor.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditModeAttribute : Attribute
    {
    }

    public sealed class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type type)
        {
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
