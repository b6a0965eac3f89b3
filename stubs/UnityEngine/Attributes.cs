// Stand-in for the engine's script attributes (SerializeField, HideInInspector, RequireComponent): plain, only what
// the game calls. SerializeField marks a private field as serialized, which Instantiate and the placeholder prefabs
// (see Resources.cs) honour; RequireComponent adds the named component first in AddComponent.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
