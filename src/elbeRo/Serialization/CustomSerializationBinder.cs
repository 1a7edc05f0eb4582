using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Binds saved type names to the game's current assembly, whatever version or name of it wrote
    /// the save (also inside generic arguments). Other assemblies are loaded as saved.
    /// </summary>
    public sealed class CustomSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly current = typeof(CustomSerializationBinder).Assembly;
            Type type = current.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            return Type.GetType(typeName + ", " + assemblyName, name => ResolveAssembly(name, current), null, false);
        }

        private static Assembly ResolveAssembly(AssemblyName name, Assembly current)
        {
            if (name.Name == current.GetName().Name)
            {
                return current;
            }
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception)
            {
                return Assembly.Load(name.Name);
            }
        }
    }
}
