// Stand-in DTM user interface (a maker's DTM brings its own): the RS6045's standard functions. It
// shows the parameters of the data set (offline parameter, configuration) or of the device (online
// parameter), where an edited value goes straight into them, or compares the data set with the
// device (online compare) or with the device's values of the last upload or download (offline
// compare).
namespace Las.FDT
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Jigfdt.Fdt100;

    [ComVisible(true)]
    [ProgId(ProgIdValue)]
    [Guid("5A9C3E61-2B7D-4C4E-9F10-2F1B6C3A0004")]
    public class ParameterControl : UserControl, IDtmActiveXControl
    {
        internal const string ProgIdValue = "Las.FDT.RS6045DTM.Parameters";

        private readonly DataGridView grid = new DataGridView
        {
            Name = "Parameters", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };

        private readonly Label result = new Label { Name = "Result", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };

        private DtmBase device;
        private string invokeId;
        private bool online;
        private bool compare;

        public ParameterControl()
        {
            Controls.Add(this.grid);
            Controls.Add(this.result);
        }

        /// <summary>
        /// Shows the values of the function; an online view follows the DTM's online state.
        /// </summary>
        public bool Init(string invokeId, string functionCall, IDtm dtm)
        {
            this.device = dtm as DtmBase;
            if (this.device == null)
            {
                return false;
            }
            this.invokeId = invokeId;
            this.online = Calls(functionCall, RS6045Dtm.OnlineParameterId) || Calls(functionCall, RS6045Dtm.OnlineCompareId);
            this.compare = Calls(functionCall, RS6045Dtm.OnlineCompareId) || Calls(functionCall, RS6045Dtm.OfflineCompareId);
            if (this.compare)
            {
                this.grid.ReadOnly = true;
                this.grid.Columns.Add("Parameter", "Parameter");
                this.grid.Columns.Add("DataSet", "Data set");
                this.grid.Columns.Add("Device", this.online ? "Device" : "Last upload or download");
            }
            else
            {
                this.grid.Columns.Add("Parameter", "Parameter");
                this.grid.Columns.Add("Value", "Value");
                this.grid.Columns[0].ReadOnly = true;
            }
            if (this.online)
            {
                this.device.OnlineStateChanged += OnOnlineStateChanged;
            }
            Show(this.online ? this.device.DeviceParameters() : this.device.TransferredParameters());
            return true;
        }

        /// <summary>
        /// Fills the view with the data set and the other values (the device's or the last
        /// transferred; null while there are none).
        /// </summary>
        private void Show(IDictionary<string, string> other)
        {
            IDictionary<string, string> dataSet = this.device.DataSet();
            this.grid.CellValueChanged -= OnCellValueChanged;
            this.grid.Rows.Clear();
            if (this.compare)
            {
                foreach (KeyValuePair<string, string> parameter in dataSet)
                {
                    string value = null;
                    if (other != null)
                    {
                        other.TryGetValue(parameter.Key, out value);
                    }
                    this.grid.Rows.Add(parameter.Key, parameter.Value, value);
                }
                this.result.Text = other == null ? (this.online ? "No connection to the device." : "No upload or download yet.")
                                 : DtmBase.AreEqual(dataSet, other) ? "The data set and the device are equal." : "The data set and the device differ.";
                return;
            }

            IDictionary<string, string> values = this.online ? other : dataSet;
            this.result.Text = values == null ? "No connection to the device." : this.online ? "The parameters in the device" : "The parameters in the data set";
            foreach (KeyValuePair<string, string> parameter in values ?? new Dictionary<string, string>())
            {
                this.grid.Rows.Add(parameter.Key, parameter.Value);
            }
            this.grid.CellValueChanged += OnCellValueChanged;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCellCollection cells = this.grid.Rows[e.RowIndex].Cells;
            this.device.SetParameter((string)cells[0].Value, (string)cells[1].Value ?? string.Empty, this.online);
        }

        /// <summary>
        /// Shows the device's values once the DTM is online, and no connection once it is offline
        /// (told on another thread, shown on the view's own).
        /// </summary>
        private void OnOnlineStateChanged(bool isOnline)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() => Show(isOnline ? this.device.DeviceParameters() : null)));
            }
        }

        /// <summary>
        /// Ends an edit, stops following the DTM and tells the container that the view has closed.
        /// </summary>
        public bool PrepareToRelease()
        {
            this.grid.EndEdit();
            if (this.device != null)
            {
                this.device.OnlineStateChanged -= OnOnlineStateChanged;
                this.device.ReportApplicationClosed(this.invokeId);
            }
            return true;
        }

        private static bool Calls(string functionCall, int functionId)
        {
            return functionCall.Contains("functionId=\"" + functionId + "\"");
        }
    }
}
