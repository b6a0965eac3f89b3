// Stand-in for UnityEngine.Component and Behaviour: plain, only what the game calls. The lookups go to the
// GameObject; a lookup from the game's code on a placeholder object may create the component (see Resources.cs),
// a lookup from the engine stand-in's own code never does.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }

        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set { if (go != null) go.name = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>()
        {
            return go.Get<T>(0, false, go.placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component GetComponent(Type type)
        {
            return go.Get(type, 0, false, go.placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.Get<T>(1, includeInactive, go.placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInParent<T>()
        {
            return go.Get<T>(2, false, go.placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
    }
}
