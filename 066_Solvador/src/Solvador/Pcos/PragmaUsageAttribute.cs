using System;

namespace Solvador.Pcos
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class PragmaUsageAttribute : Attribute
    {
        private PragmaTargets validOn;


        public PragmaUsageAttribute(PragmaTargets validOn)
        {
            this.validOn = validOn;
        }


        public PragmaTargets ValidOn
        {
            get
            {
                return this.validOn;
            }
        }


        public bool Hidden
        {
            get;
            set;
        }

    }
}
