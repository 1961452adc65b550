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

        public ParameterControl()
        {
            Controls.Add(this.grid);
            Controls.Add(this.result);
        }

        public bool Init(string invokeId, string functionCall, IDtm dtm)
        {
            DtmBase device = dtm as DtmBase;
            if (device == null)
            {
                return false;
            }
            bool online = Calls(functionCall, RS6045Dtm.OnlineParameterId) || Calls(functionCall, RS6045Dtm.OnlineCompareId);
            IDictionary<string, string> dataSet = device.DataSet();
            IDictionary<string, string> other = online ? device.DeviceParameters() : device.TransferredParameters();
            if (Calls(functionCall, RS6045Dtm.OnlineCompareId) || Calls(functionCall, RS6045Dtm.OfflineCompareId))
            {
                this.grid.ReadOnly = true;
                this.grid.Columns.Add("Parameter", "Parameter");
                this.grid.Columns.Add("DataSet", "Data set");
                this.grid.Columns.Add("Device", online ? "Device" : "Last upload or download");
                foreach (KeyValuePair<string, string> parameter in dataSet)
                {
                    string value = null;
                    if (other != null)
                    {
                        other.TryGetValue(parameter.Key, out value);
                    }
                    this.grid.Rows.Add(parameter.Key, parameter.Value, value);
                }
                this.result.Text = other == null ? (online ? "No connection to the device." : "No upload or download yet.")
                                 : DtmBase.AreEqual(dataSet, other) ? "The data set and the device are equal." : "The data set and the device differ.";
                return true;
            }

            IDictionary<string, string> values = online ? other : dataSet;
            this.result.Text = values == null ? "No connection to the device." : online ? "The parameters in the device" : "The parameters in the data set";
            this.grid.Columns.Add("Parameter", "Parameter");
            this.grid.Columns.Add("Value", "Value");
            this.grid.Columns[0].ReadOnly = true;
            foreach (KeyValuePair<string, string> parameter in values ?? new Dictionary<string, string>())
            {
                this.grid.Rows.Add(parameter.Key, parameter.Value);
            }
            this.grid.CellValueChanged += (sender, e) =>
            {
                DataGridViewCellCollection cells = this.grid.Rows[e.RowIndex].Cells;
                device.SetParameter((string)cells[0].Value, (string)cells[1].Value ?? string.Empty, online);
            };
            return true;
        }

        public bool PrepareToRelease()
        {
            this.grid.EndEdit();
            return true;
        }

        private static bool Calls(string functionCall, int functionId)
        {
            return functionCall.Contains("functionId=\"" + functionId + "\"");
        }
    }
}
