/*
 * Exposes a read-only flag that starts out true and has no public setter; only internal code can
 * change it.
 */
namespace System.Globalization {
    public class TextInfo {
        public virtual bool IsReadOnly {
            get {
                return m_bIsReadOnly;
            }
        }

        internal bool m_bIsReadOnly = true;
    }
}
