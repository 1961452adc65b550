/*
 * Tag type that reports PDF as its build format by overriding GetTargetFormat, and hands disposal
 * on to BaseTag.
 */
using System;

namespace LorveZo
{
	public class PDFTag : BaseTag
	{
        private void InitializeFormulaCB()
        {
        }

        /// <summary>
        /// Sealed, so no subclass of PDFTag can report another format.
        /// </summary>
        protected sealed override CTagBuilderForM.BuildFormats GetTargetFormat()
        {
            return CTagBuilderForM.BuildFormats.BF_PDF;
        }


        // IDisposable member function
        protected override void Dispose(bool disposing) {
            if (disposing) {
                base.Dispose(true);
            } else {
                base.Dispose(false);
            }
        }
    }
}
