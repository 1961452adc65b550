namespace System
{
	using System.Text;

	/// <summary>
	/// ToString output and the stack trace are built lazily and cached in fields.
	/// </summary>
	public class Exception
	{
		private String                 m_message;			// Message field (created from resource ID, if any)
		private String                 m_toString;			// Caches the output of ToString()
		private String                 m_stackTrace;		// Stack trace stored as a String, may be null
		private Exception              m_innerException;	// Inner Exception

		internal int m_HResult; // HResult

		public Exception() : base()
		{
		}

		public Exception(String message) : base()
		{
			this.m_message = message;
		}

		public Exception(String message, Exception innerException) : base()
		{
			this.m_innerException = innerException;
			this.m_message = message;
		}

		public Exception InnerException
		{
			get
			{
				return m_innerException;
			}
		}

		/// <summary>
		/// Without a message, a default one naming the full type is built on first read and kept.
		/// </summary>
		public virtual unsafe String Message
		{
			get {
				if (m_message == null)
				{
					// use the fullname since the compiler will change typeof(..).FullName to the FullName string.
					String tname = Object.CreateFullName(this.GetRttHandle());

					CreateDefaultMessage(tname);
				}
					
				return m_message;
			}
		}

		public int HResult
		{
			get { return this.m_HResult; }

			set { m_HResult = value; }
		}

		public virtual String StackTrace
		{
			get
			{
				return GetStackTrace();
			}
		}

		public override unsafe String ToString()
		{
			// if a stack trac has not yet been generated, generate it now
			if (m_stackTrace == null)
			{
				GetStackTrace();

				if (m_stackTrace != null && m_toString != null)
					m_toString += m_stackTrace;
			}

			if (m_toString == null)
			{
				//
				// use the fullname since the compiler will change typeof(..).FullName to the FullName string.
				//
				String tname = Object.CreateFullName(this.GetRttHandle());

				//
				// if a null message has not yet been generated, generate it now
				//
				if (m_message == null) 
					CreateDefaultMessage(tname);

				//
				// finally create the toString value
				//
				m_toString = tname + ": " + m_message + m_stackTrace;
			}
				
			return m_toString;
		}

		private String CreateDefaultMessage(String fullName)
		{
			// if message is empty, assign the default
			m_message  = "Exception of type '" + fullName + "' was thrown.";

			return m_message;
		}

		/// <summary>
		/// Builds the trace once, in two passes over at most 32 frames: the first sizes the
		/// builder, the second appends.
		/// </summary>
		private unsafe String GetStackTrace()
		{
			//
			// only generate if stack trace does not exist (perf)
			//
			if (m_stackTrace == null)
			{
				// get the call stack
				void *exceptionStackPtr = ExceptionInternal.GetExceptionStack(this, AppDomain.GCHeapHandle);

				if(exceptionStackPtr != null)
				{
					String at = System.Environment.NewLine + "   at ";
					String stackOffset = " : offset ";
					int estimatedSize = at.Length + stackOffset.Length + 2; // 2 = length of offset in hex
					int totalSize = 0;

					Encoding ascii = null;

					// Frame loops stop at the first frame without method or type information.
					for (int currentFrame = 0; currentFrame < 32; currentFrame++)
					{
						int offset = 0;
						void *mi = ExceptionInternal.GetMethodInfo(exceptionStackPtr, currentFrame, ref offset, AppDomain.GCHeapHandle);

						if (mi == null)
							break;

						void *ti = MethodInfoInternal.GetTypeInfo(mi);

						if(ti == null)
							break;

						// Frames of types flagged Private are left out of both the size and the
						// text.
						if((TypeInternal.GetTypeInfoFlags(ti) & TypeInfoFlags.Private) != TypeInfoFlags.Private)
						{
							int nameLen = 0;
							bool isAscii = false;
							unsafe
							{
								//
								// method name
								//
								byte *pName = MethodInfoInternal.GetName(mi, ref nameLen, ref isAscii);

								if(isAscii)
								{
									totalSize += nameLen;
								}
								else
								{
									if(ascii == null)
									{
										ascii = Encoding.UTF8;
									}
									totalSize += ascii.GetCharCount(pName, nameLen);
								}

								//
								// class name
								//
								pName = TypeInternal.GetName(ti, ref nameLen, ref isAscii);

								if(isAscii)
								{
									totalSize += nameLen;
								}
								else
								{
									if(ascii == null)
									{
										ascii = Encoding.UTF8;
									}
									totalSize += ascii.GetCharCount(pName, nameLen);
								}

								//
								// namespace name
								//
								pName = TypeInternal.GetNameSpace(ti, ref nameLen, ref isAscii);

								if(isAscii)
								{
									totalSize += nameLen;
								}
								else
								{
									if(ascii == null)
									{
										ascii = Encoding.UTF8;
									}
									totalSize += ascii.GetCharCount(pName, nameLen);
								}
							}

							//
							// length of 'at ', the offset text, two periods and the remaining offset digits
							//
							totalSize += estimatedSize;
							// Extra room per frame for the periods and the remaining offset
							// digits.
							totalSize += 5;
						}
					}

					StringBuilder stackTrace = new StringBuilder(totalSize);

					for (int currentFrame = 0; currentFrame < 32; currentFrame++)
					{
						int offset = 0;

						void *mi = ExceptionInternal.GetMethodInfo(exceptionStackPtr, currentFrame, ref offset, AppDomain.GCHeapHandle);

						if (mi == null)
							break;

						void *ti = MethodInfoInternal.GetTypeInfo(mi);
							
						if (ti == null)
							break;

						// Each frame is written as "   at Namespace.Class.Method : offset XXXXX".
						if((TypeInternal.GetTypeInfoFlags(ti) & TypeInfoFlags.Private) != TypeInfoFlags.Private)
						{
							stackTrace.Append(at);

							int nameLen = 0;
							bool isAscii = false;

							unsafe
							{
								//
								// namespace name
								//
								{
									byte *pName = TypeInternal.GetNameSpace(ti, ref nameLen, ref isAscii);

									if(isAscii)
									{
										stackTrace.Append((sbyte *)pName, nameLen);
									}
									else
									{
										stackTrace.Append(pName, nameLen, ascii);
									}		
								}
								//
								// period '.'
								//
								stackTrace.Append('.');

								//
								// class name
								//
								{
									byte *pName = TypeInternal.GetName(ti, ref nameLen, ref isAscii);

									if(isAscii)
									{
										stackTrace.Append((sbyte *)pName, nameLen);
									}
									else
									{
										stackTrace.Append(pName, nameLen, ascii);
									}		
								}
								//
								// period '.'
								//
								stackTrace.Append('.');

								//
								// method name
								//
								{
									byte *pName = MethodInfoInternal.GetName(mi, ref nameLen, ref isAscii);

									if(isAscii)
									{
										stackTrace.Append((sbyte *)pName, nameLen);
									}
									else
									{
										stackTrace.Append(pName, nameLen, ascii);
									}		
								}
							}
							//
							// 'stack offset'
							//
							stackTrace.Append(stackOffset);

							//
							// stack offset in hex
							//
							for (int i = 16; i >= 0 /* 0 bits */; i -= 4)
							{
								int j = (offset >> i) & 0xf; // left most nibble first

								if (j >= 10) // 0xa-0xf
								{
									stackTrace.Append((char)(((int)'A') + j - 10));
								}
								else
								{
									stackTrace.Append((char)(((int)'0') + j));
								}
							}
						}
					}
					m_stackTrace = stackTrace.ToStringFinal();

					// The native stack buffer is released only after both passes have read it.
					ExceptionInternal.Release(exceptionStackPtr, AppDomain.GCHeapHandle);
				}
			}

			return m_stackTrace;
		}
	}
}
