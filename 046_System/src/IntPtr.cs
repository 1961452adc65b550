/*
 * Wraps a raw pointer, and Zero is the default null pointer. ToInt32 and GetHashCode narrow the
 * address to int, which drops the high bits of a 64-bit pointer.
 */
namespace System
{
	public unsafe struct IntPtr
	{
		private void *m_value; // The compiler treats IntPtr as void*

		public unsafe static readonly IntPtr Zero;

		public unsafe IntPtr(void *pointer)
		{
			this.m_value = pointer;
		}

		public unsafe static explicit operator IntPtr(void *pointer)
		{
			return new IntPtr(pointer);
		}

		public unsafe int ToInt32()
		{
			return (int)m_value;
		}
		
		public unsafe long ToInt64()
		{
			return (long)m_value;
		}

		public unsafe void* ToPointer()
		{
			return m_value;
		}

		public override int GetHashCode()
		{
			return (int)m_value;
		}

	}
}
