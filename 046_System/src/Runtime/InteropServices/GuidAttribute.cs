/*
 * Attribute for assemblies, classes, structs, interfaces, enums and delegates; it takes a string
 * that the constructor does not store.
 */
namespace System.Runtime.InteropServices {
  [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    public sealed class GuidAttribute : Attribute {
        public GuidAttribute (string guid) {
        }
    }
}
