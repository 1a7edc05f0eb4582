using System;
using System.Linq;
using System.Reflection;

namespace elbeRo.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// A delegate of type TDelegate for the method of the type with that name and the
        /// delegate's parameter types, bound to target (null for static methods); null when there
        /// is no such method.
        /// </summary>
        public static TDelegate CreateMethodDelegate<TDelegate>(this Type type, object target, string name, BindingFlags flags) where TDelegate : class
        {
            if (type == null)
            {
                return null;
            }
            Type[] parameterTypes = typeof(TDelegate).GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
            MethodInfo method = type.GetMethod(name, flags, null, parameterTypes, null);
            if (method == null)
            {
                return null;
            }
            return Delegate.CreateDelegate(typeof(TDelegate), target, method, false) as TDelegate;
        }
    }
}
