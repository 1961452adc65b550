/*
 * Wraps one attribute constructor argument, giving its value and runtime type; reading
 * ArgumentType needs a non-null argument.
 */
namespace System.Reflection
{
    using System;

    public struct CustomAttributeTypedArgument
    {
        object arg;

        internal CustomAttributeTypedArgument(object arg) {
            this.arg = arg;
        }
        
        public Type ArgumentType
        {
            get { return arg.GetType(); }
        }

        public Object Value { 
            get {return arg;} 
        }
    }
}
