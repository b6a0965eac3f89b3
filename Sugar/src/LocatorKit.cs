/*
 * Keeps a static registry from a requested type to the concrete type that serves it. On the first
 * resolve it builds one instance per requested type and caches it until reset.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System;


//===== Usage ============
/**
 * 1. Call LocatorKit.registerSingleton for interfaces and concrete implementations
 * 2. T instance = LocatorKit.resolve<T>() for any component you have registered
 */

public class LocatorKit
{
    static Dictionary<Type, Type> _singletons = new Dictionary<Type, Type>();
    static Dictionary<Type, object> _singletonInstances = new Dictionary<Type, object>();

    /// <summary>
    /// Clear internal references only. We don't want to touch actual objects because they may
    /// be persistent in applications.
    /// </summary>
    public static void reset()
    {
        _singletons.Clear();
        _singletonInstances.Clear();
    }

    public static void registerSingleton<TConcrete>()
    {
        // Registering again replaces the mapping but not a cached instance, so resolve keeps
        // returning the old object.
        _singletons[typeof(TConcrete)] = typeof(TConcrete);
    }
    public static void registerSingleton<TInterface, TConcrete>()
    {
        _singletons[typeof(TInterface)] = typeof(TConcrete);
    }
    public static void registerSingleton<TConcrete>(TConcrete instance)
    {
        _singletons[typeof(TConcrete)] = typeof(TConcrete);
        _singletonInstances[typeof(TConcrete)] = instance;
    }

    /// <summary>
    /// An unregistered type returns null. A MonoBehaviour is added to a new GameObject named after
    /// the requested type, and any other type needs a public parameterless constructor. The cache
    /// is keyed by the requested type, so an interface and its concrete type registered separately
    /// resolve to two objects.
    /// </summary>
    public static T resolve<T>() where T : class
    {
        Type concreteType;
        Type t = typeof(T);

        if (_singletons.TryGetValue(t, out concreteType))
        {
            object instance;
            if (!_singletonInstances.TryGetValue(t, out instance))
            {
                if (concreteType.IsSubclassOf(typeof(MonoBehaviour)))
                {
                    GameObject locator = new GameObject(t.ToString());
                    instance = locator.AddComponent(concreteType);
                }
                else
                {
                    instance = concreteType.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
                }

                _singletonInstances[t] = instance;
            }

            return (T)instance;
        }

        return null;
    }
}
