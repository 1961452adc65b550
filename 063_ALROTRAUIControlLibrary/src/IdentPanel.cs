/*
 * Top-docked, auto-sizing transparent panel that holds the identification label group and the
 * company logo. The constructor creates both child controls and adds them inside a suspended
 * layout. The read-only properties give callers access to the children, for example to set the
 * device texts through LabelGroup.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ALROTRA.UIControlLibrary
{
	public class IdentPanel : Panel
	{

        IdentLabelGroup m_labelGroup;
        /// <summary>
        /// Set the three text lines through this group rather than by replacing it.
        /// </summary>
        public IdentLabelGroup LabelGroup { get { return m_labelGroup; } }
        
        IdentLogo m_companyLogo;
        public IdentLogo CompanyLogo { get { return m_companyLogo; } }

        public IdentPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            BackColor = Color.Transparent;
            Margin = Padding.Empty;
            // The 10-pixel left padding indents both children from the panel edge.
            Padding = new Padding(10, 0, 0, 0);
            Dock = DockStyle.Top;
            AutoSize = true;


            m_labelGroup = new IdentLabelGroup();
            
            m_companyLogo = new IdentLogo();
            

            SuspendLayout();

            Controls.Add(m_labelGroup);
            Controls.Add(m_companyLogo);

            // Passing true runs the pending layout now, so AutoSize takes in both children.
            ResumeLayout(true);
        }
	}
}
