using System;

namespace Solvador.Pcos
{
    /// <summary>
    /// Describes a net variable driver. NetVar drivers are protocol specific and exchange data packets, not variables.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NetVarDriver : Attribute
    {

        /// <summary>
        /// The name is stored privately and has no getter, so it can only be seen through attribute
        /// metadata.
        /// </summary>
        private string name;

        public NetVarDriver(string name)
        {
            this.name = name;
        }
    }
}
