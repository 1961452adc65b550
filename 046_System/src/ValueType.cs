/*
 * Gives value types a default Equals that compares raw bytes when both operands have the same type
 * information and the type holds no object references. Types that hold references throw
 * NotSupportedException.
 */
namespace System
{
    public abstract class ValueType
    {
        // If you override this method, you should also override GetHashCode
        public override unsafe bool Equals(object other)
        {
            void* thisTypeInfo = TypeInternal.GetTypeInfo(this);
            void* otherTypeInfo = TypeInternal.GetTypeInfo(other);
            // Different type information means not equal, without looking at the contents.
            if (thisTypeInfo == otherTypeInfo)
            {
                if (!TypeInternal.HasObjectMember(thisTypeInfo))
                {
                    int count = TypeInternal.GetValueSize(thisTypeInfo);
                    void* left = this.Unbox();
                    void* right = other.Unbox();
                    // For alignment wider than a pointer, both operands are unboxed with Unbox64
                    // instead of Unbox before the comparison.
                    if (TypeInternal.GetAlignment(thisTypeInfo) > sizeof(void*))
                    {
                        left = this.Unbox64();
                        right = other.Unbox64();
                    }
                    // Compares GetValueSize bytes, so a difference in any byte gives false.
                    if (GCInternal.memcmp(left, right, (uint)count) == 0)
                        return true;
                }
                else {
                    throw new NotSupportedException();
                }

            }
            return false;
        }

    }
}
