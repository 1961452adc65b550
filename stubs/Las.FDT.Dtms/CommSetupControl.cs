// Stand-in DTM user interface (a maker's DTM brings its own): the set-up of the communication DTM's
// interface, its port and baud rate. Opened as the start-up wizard's view, it also tells the wizard
// whether to connect to the device when the wizard ends.
namespace Las.FDT
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    using Jigfdt.Fdt100;

    [ComVisible(true)]
    [ProgId(ProgIdValue)]
    [Guid("5A9C3E61-2B7D-4C4E-9F10-2F1B6C3A0003")]
    public class CommSetupControl : UserControl, IDtmActiveXControl
    {
        internal const string ProgIdValue = "Las.FDT.StdCommDTM.Setup";

        private readonly TextBox port = new TextBox { Name = "Port" };
        private readonly TextBox baudRate = new TextBox { Name = "BaudRate" };
        private readonly CheckBox connect = new CheckBox { Name = "Connect", Text = "Connect to the device when done", Checked = true, AutoSize = true };
        private StdCommDtm dtm;
        private string invokeId;

        public CommSetupControl()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(20) };
            panel.Controls.Add(new Label { Text = "Port", AutoSize = true });
            panel.Controls.Add(this.port);
            panel.Controls.Add(new Label { Text = "Baud rate", AutoSize = true });
            panel.Controls.Add(this.baudRate);
            Controls.Add(panel);
        }

        public bool Init(string invokeId, string functionCall, IDtm dtm)
        {
            this.dtm = dtm as StdCommDtm;
            if (this.dtm == null)
            {
                return false;
            }
            this.invokeId = invokeId;
            XmlDocument parameters = new XmlDocument { XmlResolver = null };
            parameters.LoadXml(this.dtm.GetParameters(string.Empty));
            foreach (XmlElement parameter in parameters.GetElementsByTagName("Parameter"))
            {
                TextBox box = parameter.GetAttribute("name") == this.port.Name ? this.port : parameter.GetAttribute("name") == this.baudRate.Name ? this.baudRate : null;
                if (box != null)
                {
                    box.Text = parameter.GetAttribute("value");
                }
            }
            if (functionCall.Contains("functionId=\"" + StdCommDtm.WizardViewFunctionId + "\""))
            {
                Controls[0].Controls.Add(this.connect);
                this.connect.CheckedChanged += (sender, e) => this.dtm.ReportWizardView(this.connect.Checked);
                this.dtm.ReportWizardView(this.connect.Checked);
            }
            return true;
        }

        /// <summary>
        /// Takes the entered values into the DTM's data set and tells the container that the view
        /// has closed.
        /// </summary>
        public bool PrepareToRelease()
        {
            if (this.dtm != null)
            {
                this.dtm.SetParameters(string.Empty, "<FDT><Parameter name=\"Port\" value=\"" + System.Security.SecurityElement.Escape(this.port.Text) +
                                                     "\"/><Parameter name=\"BaudRate\" value=\"" + System.Security.SecurityElement.Escape(this.baudRate.Text) + "\"/></FDT>");
                this.dtm.ReportApplicationClosed(this.invokeId);
            }
            return true;
        }
    }
}
