namespace System
{
    public struct UIntPtr
    {
        private unsafe void* m_value;

        /// <summary>
        /// Never assigned, so it holds the default: a null pointer.
        /// </summary>
        public static readonly UIntPtr Zero;

        static UIntPtr()
        {
        }

        /* UIntPtr
         *
         * constructors
         */
        public unsafe UIntPtr(void* pointer)
        {
            m_value = pointer;
        }

        /* An explicit conversion to UIntPtr from an arbitrary pointer type.
         */
        public static unsafe explicit operator UIntPtr(void* pointer)
        {
            return new UIntPtr(pointer);
        }

        /* ToPointer
         * 
         * Return the m_value field as a void*
         */
        public unsafe void* ToPointer()
        {
            return m_value;
        }

        /* GetHashCode
        * Get the hash code.
        */
        public override unsafe int GetHashCode()
        {
            // On 64-bit the cast keeps only the low 32 bits, so pointers that differ only in their
            // upper half hash alike.
            return (int)m_value;
        }

    }
}
