/*
 * Holds a tag object's picture and template paths, a text stream, license fields and a last-error
 * code, and passes progress reports on to subscribers. Derived classes name their output format
 * through GetTargetFormat and may override the progress, stream and dispose hooks. Text is
 * gathered with SetStream and reset with ClearStream, and GetUtf8Stream turns it into a
 * zero-terminated UTF-8 buffer.
 */
using System;
using System.Runtime.InteropServices;
using Utility;

namespace LorveZo
{
    public abstract partial class BaseTag : IDisposable
    {
        /// <summary>
        /// Each derived class reports which CTagBuilderForM.BuildFormats value it builds.
        /// </summary>
        protected abstract CTagBuilderForM.BuildFormats GetTargetFormat();

        public BaseTag()
        {
            m_bLicense = false;
            m_bDemoLicense = false;
        }

        #region properties
        public string PicturePath
        {
            get { return picturePath_; }
            set { picturePath_ = value; }
        }

        public string TemplatePath
        {
            get { return templatePath_; }
            set { templatePath_ = value; }
        }

        #endregion

        #region Events
        public event ProgressEventHandler OnProgress;
        #endregion

        #region members

        private string picturePath_;
        private string templatePath_;

        protected string m_strStream;
        protected int m_nID;
        protected int m_nLastError;
        protected bool m_bLicense;
        protected bool m_bDemoLicense;
        protected string m_sLicense;

        #endregion

        #region Events
        protected void raise_OnProgress(int nState, int nValue)  
        {
            // The handler is copied to a local first so that a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            ProgressEventHandler handler = OnProgress;
            if (handler != null)
            {
                handler(nState, nValue);
            }
        }
        #endregion

        #region methods overrided
        /// <summary>
        /// Public, overridable counterpart of raise_OnProgress with the same local-copy check.
        /// </summary>
        public virtual void Fire_OnProgress(int nState, int nValue)
        {
            ProgressEventHandler handler = OnProgress;
            if (handler != null)
            {
                handler(nState, nValue);
            }
        }

        public virtual unsafe bool GetCharStream(sbyte** pOutputStream, int* Size)
        {
            // This entry point always passes false and 0 for the two extra arguments.
            bool boolRet = GetCharStreamInside(pOutputStream, Size, false, 0);
            return boolRet;
        }

        public virtual void ClearStream()
        {
            m_strStream = "";
        }

        public virtual void SetStream(string strStream)
        {
            // Prepends rather than appends: with "B" held, SetStream("A") leaves "AB", so pieces
            // end up in reverse order of the calls.
            m_strStream = strStream + m_strStream;
        }

        #endregion

        public void License(string sLicense)
        {
            // A new license string clears both flags, whatever they held before, and then the
            // string is stored.
            m_bLicense = false;
            m_bDemoLicense = false;
            m_sLicense = sLicense;
        }

        public int GetLastError()
        {
            return m_nLastError;
        }

        unsafe private sbyte* GetUtf8Stream() 
        {
          sbyte* utf8Ptr = null;
          int len; 
          // A null stream gives IntPtr.Zero, which skips the conversion and returns null;
          // otherwise the text is copied to unmanaged memory as zero-terminated UTF-16.
          System.IntPtr p = Marshal.StringToHGlobalUni(m_strStream);
          byte* a = (byte*)p.ToPointer();
          byte* x, z; 
          uint lenW, lenA; 
          if (a != null) 
          {
              z = a;
              // Steps two bytes per UTF-16 unit up to the zero unit, so lenW excludes the
              // terminator; for "héllo" z - a is 10 and lenW is 5.
              if (*((short*)a) != 0) 
              {
                  do 
                  {
                      z += 2;
                  }
                  while (*((short*)z) != 0);
              }
              lenW = (uint)(( z - a ) >> 1);
              // Code page 65001 is UTF-8; with no buffer and zero size this call only asks for the
              // byte count, 6 for "héllo" since é takes two bytes.
              len = (int)Module1.WideCharToMultiByte(
                                          65001,     // code page
                                          0,             // performance and mapping flags
                                          (char*)a,      // wide-character string
                                          (int)lenW,   // number of chars in string
                                          null,        // buffer for new string
                                          0,             // size of buffer
                                          null,     // default for unmappable chars
                                          null    // set when default char used
                                         );  
            if (len != 0) 
            {
                // One extra byte for the zero terminator, so "héllo" allocates 7.
                len++;
                utf8Ptr = (sbyte*)Module1.SysAllocStringByteLen((uint)len);
                if (utf8Ptr != null) 
                {
                    x = a;
                    if (*((short*)a) != 0) 
                    {
                        do 
                        {
                            x += 2;
                        }
                        while (*((short*)x) != 0);
                    }
                    lenA = (uint)(( x - a ) >> 1);
                    // The real conversion fills the new buffer, and the zero goes right after the
                    // last written byte, at offset 6 for "héllo".
                    int written = Module1.WideCharToMultiByte(
                                                65001,     // code page
                                                0,             // performance and mapping flags
                                                (char*)a,      // wide-character string
                                                (int)lenA,   // number of chars in string
                                                utf8Ptr,        // buffer for new string
                                                len,             // size of buffer
                                                null,     // default for unmappable chars
                                                null    // set when default char used
                                               );  
                    *(utf8Ptr + written) = 0;
                }
            }

            // The UTF-16 copy is freed whether or not conversion succeeded; only the UTF-8 buffer
            // is returned.
            Marshal.FreeHGlobal(p);

          }
          return utf8Ptr;
        }

        /// <summary>
        /// Nothing to release here; derived classes override this to free their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
