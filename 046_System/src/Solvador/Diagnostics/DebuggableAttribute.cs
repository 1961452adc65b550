/*
 * Assembly- or module-level attribute, allowed once, that takes a combination of debugging mode
 * flags. Its constructor stores nothing, so the flags exist only as the attribute's declared
 * argument.
 */
using System;
using System.Runtime.CompilerServices;

namespace Solvador.Diagnostics
{
    using DebuggingModes = DebuggableAttribute.DebuggingModes;

    [AttributeUsageAttribute(AttributeTargets.Assembly | AttributeTargets.Module, AllowMultiple=false)]
    public sealed class DebuggableAttribute : Attribute
    {
        public enum DebuggingModes {
            None                        = 0x0,
            Default                     = 0x1,
            DisableOptimizations        = 0x100,
            IgnoreSymbolStoreSequencePoints = 0x2,
            EnableEditAndContinue       = 0x4,
        }

        public DebuggableAttribute(DebuggingModes modes)
        {
        }
    }
}
