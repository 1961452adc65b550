/*
 * Helpers that create a TraceIndent for a trace source, either with a message built by
 * String.Format from format and args or with a null message.
 */
using System;
using System.Diagnostics;

namespace Syritia.Internal.Compiler
{
	internal class Tracing
	{
		// Variables
		public static TraceSource SyritiaCompiler;

		// Methods
		public static TraceIndent Indent (TraceSource source, String format, Object[] args)
		{
			return TraceIndent.Create(source, String.Format(format, args));
		}

		public static TraceIndent Indent (TraceSource source)
		{
			return TraceIndent.Create(source, null);
		}
	}
}
