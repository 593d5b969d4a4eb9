using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace HybridAutomaton.Automaton
{
    /// <summary>
    /// Lets the binary formatter make only the types that a model (.ha), a component (.hal) or a
    /// requirement file (.har) holds: this program's own, simple values and strings, and lists
    /// and drawing values built of them. A file that names any other type is refused, so opening
    /// a file creates no object of a foreign type.
    /// </summary>
    sealed class ModelBinder : SerializationBinder
    {
        private static readonly Type[] s_valueTypes = { typeof(string), typeof(Point), typeof(Rectangle) };
        private static readonly Type[] s_genericTypes = { typeof(List<>) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type == null || !allowed(type))
            {
                throw new SerializationException(string.Format("The file holds a {0}, which no model holds.", typeName));
            }
            return type;
        }

        private static bool allowed(Type type)
        {
            if (type.IsArray)
                return allowed(type.GetElementType());
            if (type.IsGenericType)
                return s_genericTypes.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(allowed);
            return type.Assembly == typeof(ModelBinder).Assembly || type.IsPrimitive || s_valueTypes.Contains(type);
        }
    }
}
