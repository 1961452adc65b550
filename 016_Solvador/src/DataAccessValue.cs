/*
 * Represents a named value node whose name is held as zero-terminated UTF-8 bytes and which may
 * hang under a parent node. Both constructors copy the name with its terminator and then call Init
 * with the domain handle from Environment. AccessPath rebuilds the full dotted path by walking the
 * parent chain, while Name returns only this node's own segment.
 */
using System;
using System.Text;

namespace Solvador
{
	[Native]
	public sealed class DataAccessValue
	{
		[Managed]
		public unsafe DataAccessValue(string accessPath, DataAccessValue parent = null)
		{
			m_parent = parent;
			// Encoding.UTF8.GetBytes adds no terminator, so one is appended for the getters below,
			// which read up to a zero byte.
			m_utf8Path = Encoding.UTF8.GetBytes(accessPath + "\0");
			Init(Environment.AppDomainHandle);
		}

		[Managed]
		public unsafe DataAccessValue(byte* pPath, DataAccessValue parent = null)
		{
			m_parent = parent;
			// Counts the bytes before the first zero, plus one for the terminator. For "ab" this
			// gives 3, so the copy below includes the zero.
			int stringSize = 1;
			for(byte* walker = pPath;*walker != 0;walker++)
			{
				stringSize++;
			}

			m_utf8Path = new byte[stringSize];
			for(int index = 0; index< stringSize;index++)
			{
				m_utf8Path[index] = pPath[index];
			}

			Init(Environment.AppDomainHandle);
		}

		private DataAccessValue m_parent;
		private byte[] m_utf8Path;
		private object m_value;

		private unsafe void Init(void* appDomainHandle)
		{
			
		}

		public unsafe string AccessPath
		{
			[Managed]
			get
			{
				fixed(byte* pPath = m_utf8Path)
				{
					// Decodes bytes up to the first zero byte.
					string path = new String((sbyte*)pPath);
					if(m_parent == null)
					{
						return path;
					}
					else
					{
						// Each ancestor is prefixed through recursion: grandparent "a", parent "b"
						// and this node "c" give "a.b.c".
						path = m_parent.AccessPath + "." + path;
						return path;
					}
				}
			}
		}

		public unsafe string Name
		{
			[Managed]
			get
			{
				fixed(byte* pPath = m_utf8Path)
				{
					return new String((sbyte*)pPath);
				}
			}
		}

		public int TypeCode
		{
			[Managed]
			get
			{
				Type t = m_value.GetType();
				nuint handle = TypeInfo.GetHandleFromType(t);
				return TypeInfo.GetTypeCode(handle);
			}
		}

		public object GetValue()
		{
			return m_value;
		}

		public bool SetValue(object value)
		{
			return false;
		}

		public bool IsValid()
		{
			return false;
		}

		public bool IsChanged()
		{
			return false;
		}
	}
}
