/*
 * Shows the application's log file in a read-only rich text box, coloring each line by the
 * severity word found in its text, with three toolbar toggles that filter error, warning and all
 * other lines. On load the buttons get their icons from the site's ICommonResourceService2, and
 * then the file is read. Each toggle flips its flag, clears the box and rereads the whole file, so
 * the view is rebuilt from disk on every change. Up to a line limit each line is appended with its
 * own color and font; above it the text is set in one step without coloring.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.StandardUI
{
  /// <summary>
  /// Infopage containing the contents of the log file
  /// </summary>
  public class LogFileInfoPage : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Number of lines to use the fast list view
    /// </summary>
    private const int highPerformanceLimit = 7000;

    private global::System.ComponentModel.IContainer components;

    private global::System.Windows.Forms.Panel panel1;
    private global::System.Windows.Forms.RichTextBox logFileRichTextBox;
    private global::System.Windows.Forms.Panel panel2;
    private global::System.Windows.Forms.ToolStrip toolStrip2;
    private global::System.Windows.Forms.ToolStripButton errorButton;
    private global::System.Windows.Forms.ToolStripButton warningsButton;
    private global::System.Windows.Forms.ToolStripButton messageButton;

    /// <summary>
    /// All three filters start on, matching the buttons' initial Checked state; IsLevelActive makes
    /// Info and Verbose lines both follow the messages flag.
    /// </summary>
    private bool warnings = true;
    private bool errors = true;
    private bool messages = true;

    private Font defaultFont;
    private Font errorFont;
    /// <summary>
    /// Running number for the colored path, reset before each colored rebuild, so numbers count
    /// shown lines rather than file lines.
    /// </summary>
    private int lineNumber;

    public LogFileInfoPage()
    {
      this.InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Icons are fetched through this.Site, so the control must be sited before it loads.
      this.SetIconsOfFilterButtons();

      this.ShowLogFileContents();
    }

    /// <summary>
    /// Determine the icons of the filter buttons.
    /// </summary>
    private void SetIconsOfFilterButtons()
    {
      // get the common resource service which holds all required icons
      var commonResourceService = (ICommonResourceService2)this.Site.GetService(typeof(ICommonResourceService2));

      try
      {
        // prepare image list
        using (ImageList imageList = new ImageList())
        {
          imageList.ColorDepth = ColorDepth.Depth32Bit;
          // The icons are added in the order error, warning, information, and the buttons take
          // them by index 0, 1, 2; every button assignment follows all three adds, so if any add
          // throws, no button changes its image.
          imageList.Images.Add(commonResourceService.GetIcon("ErrorIcon", System.Globalization.CultureInfo.InvariantCulture));
          imageList.Images.Add(commonResourceService.GetIcon("Warning1Icon", System.Globalization.CultureInfo.InvariantCulture));
          imageList.Images.Add(commonResourceService.GetIcon("InformationIcon", System.Globalization.CultureInfo.InvariantCulture));

          // link the images to the buttons
          this.errorButton.Image = imageList.Images[0];
          this.warningsButton.Image = imageList.Images[1];
          this.messageButton.Image = imageList.Images[2];
        }
      }
      catch (ArgumentNullException)
      {
        // ignore missing images
      }
    }

    /// <summary>
    /// Show the contents of the log file in a <see cref="RichTextBox"/> for color support!
    /// </summary>
    private void ShowLogFileContents()
    {
      this.defaultFont = this.logFileRichTextBox.SelectionFont;
      this.errorFont = new Font(this.defaultFont, FontStyle.Bold);
      // The log name comes from the configuration file name with two extensions stripped, e.g.
      // "App.exe.config" becomes "App.exe", then "App.log" in the same folder.
      string logFileName = Path.ChangeExtension(Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null), ".log");
      if (!File.Exists(logFileName))
      {
        string appName = Path.GetFileNameWithoutExtension(logFileName);
        // Fallback: the same base name ("App.log") under ApplicationPaths.UserAppDataPath.
        logFileName = Path.Combine(ApplicationPaths.UserAppDataPath, appName) + ".log";
      }

      if (File.Exists(logFileName))
      {
        StreamReader sr = null;
        try
        {
          // FileShare.ReadWrite lets the file open even while another handle still has it open for
          // writing.
          sr = new StreamReader(File.Open(logFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
          // RemoveEmptyEntries drops blank lines, so they are neither shown nor numbered.
          string[] lines = sr.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
          // Each line is classified once, and the filter runs before the count is compared with
          // the limit, so the limit applies to shown lines only.
          var showLines = lines.Select(line => new { Line = line, Level = DetermineLevel(line) }).Where(lbl => IsLevelActive(lbl.Level)).ToList();

          // E.g. 8000 shown lines take this uncolored single assignment; 7000 or fewer go through
          // AddLogFileLine one by one.
          if (showLines.Count > highPerformanceLimit)
          {
            int i = 0;
            // D4 pads the number to at least four digits: 7 gives "0007", 12345 stays "12345".
            lines = showLines.Select(ll => string.Format("{0:D4}  {1}", ++i, ll.Line)).ToArray();
            this.logFileRichTextBox.Text = string.Join(Environment.NewLine, lines);
          }
          else
          {
            this.lineNumber = 0;
            showLines.ForEach(ll => AddLogFileLine(ll.Line, ll.Level));
          }
        }
        catch (Exception)
        {
          // ignore
        }
        finally
        {
          if (sr != null)
          {
            sr.Close();
            sr = null;
          }

          // The bold font is released after every read and rebuilt from defaultFont on the next
          // call.
          this.errorFont.Dispose();
          this.errorFont = null;
        }
      }
      else
      {
        // Reported as an Error line, so it appears red and bold whatever the filters say.
        AddLogFileLine(string.Format("Log file '{0}' not found!", logFileName), TraceLevel.Error);
      }
    }

    /// <summary>
    /// Appends a line to the end of the logfile info page
    /// </summary>
    /// <param name="line">Message from log file</param>
    private void AddLogFileLine(string line, TraceLevel traceLevel)
    {
      // Verbose is default text color, Info blue, Warning red, Error red and bold; the selection
      // settings apply to the text appended next.
      switch (traceLevel)
      {
        case TraceLevel.Verbose:
          this.logFileRichTextBox.SelectionFont = this.defaultFont;
          this.logFileRichTextBox.SelectionColor = SystemColors.WindowText;
          break;
        case TraceLevel.Info:
          this.logFileRichTextBox.SelectionFont = this.defaultFont;
          this.logFileRichTextBox.SelectionColor = Color.Blue;
          break;
        case TraceLevel.Warning:
          this.logFileRichTextBox.SelectionFont = this.defaultFont;
          this.logFileRichTextBox.SelectionColor = Color.Red;
          break;
        case TraceLevel.Error:
          this.logFileRichTextBox.SelectionFont = this.errorFont;
          this.logFileRichTextBox.SelectionColor = Color.Red;
          break;
      }

      logFileRichTextBox.AppendText(string.Format("{0:D4}  {1}\n", ++lineNumber, line));
    }

    /// <summary>
    /// Determines the level form the line message
    /// </summary>
    /// <param name="line">Log file message</param>
    /// <returns>Level (Verbose, Info, Warning, Error)</returns>
    private static TraceLevel DetermineLevel(string line)
    {
      // Checks run from most to least severe, so a line holding both "Warning:" and "Error:"
      // counts as Error; a line with none of the markers is Verbose.
      if ((line.IndexOf("Error:") >= 0) || (line.IndexOf("Critical:") >= 0))
      {
        return TraceLevel.Error;
      }
      else if (line.IndexOf("Warning:") >= 0)
      {
        return TraceLevel.Warning;
      }
      else if (line.IndexOf("Information:") >= 0)
      {
        return TraceLevel.Info;
      }

      return TraceLevel.Verbose;
    }

    /// <summary>
    /// Decides whether a level should be showing or not
    /// </summary>
    /// <param name="level">Requested level</param>
    /// <returns>True if level should be showing</returns>
    private bool IsLevelActive(TraceLevel level)
    {
      switch (level)
      {
        case TraceLevel.Error:
          return this.errors;
        case TraceLevel.Warning:
          return this.warnings;
        default:
          return this.messages;
      }
    }

    private void warningsButton_Click(object sender, EventArgs e)
    {
      // CheckOnClick already toggles the button's look; flipping the flag here keeps the two in
      // step since both start on.
      this.warnings = !this.warnings;
      this.logFileRichTextBox.Clear();
      this.ShowLogFileContents();
    }

    private void errorButton_Click(object sender, EventArgs e)
    {
      this.errors = !this.errors;
      this.logFileRichTextBox.Clear();
      this.ShowLogFileContents();
    }

    private void messageButton_Click(object sender, EventArgs e)
    {
      this.messages = !this.messages;
      this.logFileRichTextBox.Clear();
      this.ShowLogFileContents();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      // errorFont is still set here only when the not-found branch ran, because the read path
      // disposes it and clears the field.
      if (this.errorFont != null)
      {
        this.errorFont.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogFileInfoPage));
      this.panel1 = new System.Windows.Forms.Panel();
      this.logFileRichTextBox = new System.Windows.Forms.RichTextBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.toolStrip2 = new System.Windows.Forms.ToolStrip();
      this.errorButton = new System.Windows.Forms.ToolStripButton();
      this.warningsButton = new System.Windows.Forms.ToolStripButton();
      this.messageButton = new System.Windows.Forms.ToolStripButton();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.toolStrip2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.logFileRichTextBox);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // logFileRichTextBox
      // 
      resources.ApplyResources(this.logFileRichTextBox, "logFileRichTextBox");
      this.logFileRichTextBox.Name = "logFileRichTextBox";
      this.logFileRichTextBox.ReadOnly = true;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.toolStrip2);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // toolStrip2
      // 
      this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.errorButton,
            this.warningsButton,
            this.messageButton});
      resources.ApplyResources(this.toolStrip2, "toolStrip2");
      this.toolStrip2.Name = "toolStrip2";
      this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // errorButton
      // 
      this.errorButton.Checked = true;
      this.errorButton.CheckOnClick = true;
      this.errorButton.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.errorButton, "errorButton");
      this.errorButton.Name = "errorButton";
      this.errorButton.Click += new System.EventHandler(this.errorButton_Click);
      // 
      // warningsButton
      // 
      this.warningsButton.Checked = true;
      this.warningsButton.CheckOnClick = true;
      this.warningsButton.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.warningsButton, "warningsButton");
      this.warningsButton.Name = "warningsButton";
      this.warningsButton.Click += new System.EventHandler(this.warningsButton_Click);
      // 
      // messageButton
      // 
      this.messageButton.Checked = true;
      this.messageButton.CheckOnClick = true;
      this.messageButton.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.messageButton, "messageButton");
      this.messageButton.Name = "messageButton";
      this.messageButton.Click += new System.EventHandler(this.messageButton_Click);
      // 
      // LogFileInfoPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.panel2);
      this.Name = "LogFileInfoPage";
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.toolStrip2.ResumeLayout(false);
      this.toolStrip2.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
