/*
 * Holds an attribute's constructor argument objects and its type object, and exposes them three
 * ways: as typed arguments, as a Type and as bracketed text. The stored array and type object are
 * shared by every read and are never copied or changed here.
 */
namespace System.Reflection {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class CustomAttributeData {
        object[] args;
        object attributeType;

        internal CustomAttributeData(object[] args, object attributeType) {
            this.args = args;
            this.attributeType = attributeType;
        }

        /// <summary>
        /// Builds a new list on each read, wrapping each argument in order, so changing the
        /// returned list leaves the stored arguments alone.
        /// </summary>
        public virtual IList<CustomAttributeTypedArgument> ConstructorArguments {
            get {
                int n = this.args.Length;
                List<CustomAttributeTypedArgument> cats = new List<CustomAttributeTypedArgument>(n);
                for (int i = 0; i < n; i++) {
                    cats.Add(new CustomAttributeTypedArgument(this.args[i]));
                }
                return cats;
            }
        }

        public Type AttributeType {
            get {
                // A stored type object that is not a Type is reported as Object.
                return (attributeType is Type) ? (Type)attributeType : typeof(Object);
            }
        }
        
        public override String ToString()
        {
            String typeName = this.attributeType.ToString();
            // This is only a starting size and the builder grows past it as needed; for example, a
            // 10-character name with 2 arguments gives 10 + 2*4 + 4 = 22.
            int capacity = typeName.Length + args.Length * 4 + 4;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(capacity);

            sb.Append('[');
            sb.Append(typeName);
            sb.Append('(');

            //
            // constructor args
            //
            for(int i = 0; i<args.Length; i++)
            {
                if (i > 0)
                    sb.Append(',');
                
                object argValue = args[i];
                // A null argument prints as null, so two args 1 and null render as [Name(1,null)].
                sb.Append(argValue != null ? argValue.ToString() : "null");
            }


            sb.Append(')');
            sb.Append(']');
            
            return sb.ToStringFinal();
        }
    }
}
