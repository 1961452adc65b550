/*
 * Carries an IsVisible flag that is fixed at construction and can be placed on assemblies, types
 * and members. Nothing in this class reads the flag, so any effect depends on code that inspects
 * the attribute.
 */
using System;

namespace Solvador.Pcos
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public class PlcVisibleAttribute : Attribute
    {
        public PlcVisibleAttribute(bool isVsibile)
        {
            IsVisible = isVsibile;
        }
        public bool IsVisible { get; private set; }
    }
}
