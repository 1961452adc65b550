/*
 * Assembly-level attribute that may appear several times per assembly, each use naming one
 * assembly. The name is fixed by the constructor and read through AssemblyName. The flag behind
 * AllInternalsVisible starts false and changes only through its setter.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class InternalsVisibleToAttribute : Attribute
    {
        private bool all;   // indicates whether or not all assemblies are allowed to have the scope
        private readonly String friend;

        public InternalsVisibleToAttribute(String assemblyName)
        {
            friend = assemblyName;
        }
        
        public bool AllInternalsVisible
        {
            get { return all; }
            set { all = value; }
        }
        
        public String AssemblyName
        {
            get { return friend; }
        }
    }
}
