/*
 * Reflection helpers that find the types, or a property's type, marked with a given attribute.
 */
namespace Sugar.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class TypeUtility
    {
        public static List<Type> GetTypesWith<TAttribute>(bool inherit) where TAttribute : Attribute
        {
            // Scans every type in every assembly loaded in the current AppDomain on each call,
            // with no caching. inherit is passed through to IsDefined, and an assembly whose types
            // cannot all load makes GetTypes throw out of this method.
            var result = from t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(assemblies => assemblies.GetTypes())
                         where t.IsDefined(typeof(TAttribute), inherit)
                         select t;

            return result.ToList();
        }

        public static List<string> GetTypeFullNamesWith<TAttribute>(bool inherit) where TAttribute : Attribute
        {
            // Same scan, returning namespace-qualified names.
            var result = from t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(assemblies => assemblies.GetTypes())
                         where t.IsDefined(typeof(TAttribute), inherit)
                         select t.FullName;

            return result.ToList();
        }

        public static List<string> GetTypeNamesWith<TAttribute>(bool inherit) where TAttribute : Attribute
        {
            // Same scan, returning simple names, which can repeat across namespaces.
            var result = from t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(assemblies => assemblies.GetTypes())
                         where t.IsDefined(typeof(TAttribute), inherit)
                         select t.Name;

            return result.ToList();
        }

        /// <summary>
        /// Returns the declared type of the first property that has
        /// attribute T, or null when none has it.
        /// </summary>
        public static Type GetTypeOfPropertyWithAttribute<T>(Type provider) where T : Attribute
        {
            // Only public properties are examined, in the order GetProperties returns them.
            var propertyWithAttributeQuery = from prop in provider.GetProperties()
                                             let attrs = prop.GetCustomAttributes(typeof(T), true)
                                             where attrs.Length != 0
                                             select prop;

            // Count() and FirstOrDefault each run the query, so the properties are enumerated
            // twice.
            if(propertyWithAttributeQuery.Count() > 0)
            {
                return propertyWithAttributeQuery.FirstOrDefault().PropertyType;
            }

            return null;
        }
    }
}
