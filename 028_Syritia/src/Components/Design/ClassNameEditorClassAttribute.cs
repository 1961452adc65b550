namespace Syritia.Components.Design
{
    using System;

    /// <summary>
    /// Names the base class whose derived classes the class name editor of a configuration property
    /// offers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ClassNameEditorClassAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassNameEditorClassAttribute"/> class.
        /// </summary>
        /// <param name="baseClass">The base class of the offered classes.</param>
        public ClassNameEditorClassAttribute(Type baseClass)
        {
            this.BaseClass = baseClass;
        }

        /// <summary>Gets the base class of the offered classes.</summary>
        public Type BaseClass { get; private set; }
    }
}
