using System;

namespace Solvador.Pcos
{
    /// <summary>
    /// Describes a net variable group with a name
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NetVarGroup : Attribute
    {
        /// <summary>
        /// Like NetVarDriver, the name is stored privately and has no getter.
        /// </summary>
        private string name;

        public NetVarGroup(string name)
        {
            this.name = name;
        }
    }
}
