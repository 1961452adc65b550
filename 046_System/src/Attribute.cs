/*
 * Defines the base attribute class and the attribute that states where an attribute may be
 * applied, whether it may be repeated and whether it is inherited. Unless a constructor argument
 * or named setter changes them, the usage attribute allows all targets, single use and
 * inheritance.
 */
namespace System
{
    public class Attribute
    {
        public Attribute()
        {
        }
    }


    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class AttributeUsageAttribute : Attribute
    {
        private bool m_allowMultiple;
        private AttributeTargets m_attributeTarget = AttributeTargets.All;
        /// <summary>
        /// Starts true, so Inherited stays on unless a named argument turns it off.
        /// </summary>
        private bool m_inherited = true;
        /// <summary>
        /// Shared instance holding the default settings: all targets, single use, inherited.
        /// </summary>
        internal static AttributeUsageAttribute Default = new AttributeUsageAttribute(AttributeTargets.All);

        // BCL used to say: validOn must be protected, for Attrib.GetCustomAttributes: perf.
        // not anymore: C++ version has a different implementation of an attribute

        public AttributeUsageAttribute(AttributeTargets validOn)
        {
            m_attributeTarget = validOn;
        }

        public AttributeTargets ValidOn
        {
            get
            {
                return m_attributeTarget;
            }
        }

        public bool AllowMultiple
        {
            get
            {
                return m_allowMultiple; 
            }
            set
            {
                m_allowMultiple = value;
            }
        }
        
        public bool Inherited
        {
            get
            {
                return m_inherited;
            }
            set
            {
                m_inherited = value;
            }
        }
    }
}
