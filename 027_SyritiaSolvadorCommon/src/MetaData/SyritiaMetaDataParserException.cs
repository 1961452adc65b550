/*
 * Thrown by the metadata parser when a line has too few tokens, wrapping the
 * IndexOutOfRangeException as its inner exception.
 */
using System;

namespace Syritia.Solvador.Common.MetaData
{
  public class SyritiaMetaDataParserException : Exception
  {
    public SyritiaMetaDataParserException()
      :base()
    {

    }

    public SyritiaMetaDataParserException(string message)
      : base(message)
    {

    }

    public SyritiaMetaDataParserException(string message, Exception innerException)
      : base(message, innerException)
    {

    }
  }
}
