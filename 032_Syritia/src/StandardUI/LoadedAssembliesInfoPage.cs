/*
 * Shows one row per assembly loaded in the current application domain. Each row has the name,
 * version, public key token, culture, load order, file location and the memory size of the
 * matching process module. Rows are built once on Load, with sub-items added in the order of the
 * Column enum, whose values index both the columns and each row's SubItems. Clicking a header
 * reverses the direction or moves the sort column, then installs one of three comparers chosen by
 * column: case-insensitive text, plain integer text, or number text with group separators.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Syritia.StandardUI
{
    public class LoadedAssembliesInfoPage : UserControl
    {
        /// <summary>
        /// These values must match the order of the column headers and of the sub-items added in
        /// ShowLoadedAssemblies. Name is the item text itself, at SubItems index 0.
        /// </summary>
        private enum Column
        {
            Name,
            Version,
            PublicKeyToken,
            Culture,
            LoadOrder,
            Location,
            MemorySize
        }

        internal class LoadedAssembliesStringItemComparer : System.Collections.IComparer
        {
            private int column;
            private SortOrder sorting = SortOrder.Ascending;

            public LoadedAssembliesStringItemComparer(int column, SortOrder sorting)
            {
                this.column = column;
                this.sorting = sorting;
            }

            /// <summary>
            /// Compares the sub-item text in the chosen column, ignoring case and using the current
            /// culture; a descending sort negates the result.
            /// </summary>
            public int Compare(object x, object y)
            {
                int compareValue = string.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text, true);
                return (sorting == SortOrder.Ascending ? compareValue : -compareValue);
            }
        }

        internal class LoadedAssembliesNumericItemComparer : System.Collections.IComparer
        {
            private int column;
            private SortOrder sorting;

            public LoadedAssembliesNumericItemComparer(int column, SortOrder sorting)
            {
                this.column = column;
                this.sorting = sorting;
            }

            public int Compare(object x, object y)
            {
                // Used for the load order column, whose text is always an integer written by
                // ToString(); Convert.ToInt32 parses it back.
                int xInt = Convert.ToInt32(((ListViewItem)x).SubItems[column].Text);
                int yInt = Convert.ToInt32(((ListViewItem)y).SubItems[column].Text);

                int result = 0;
                // The result is reduced to -1, 0 or 1 before the sort direction is applied.
                if (xInt > yInt)
                {
                    result = 1;
                }
                else if (xInt < yInt)
                {
                    result = -1;
                }

                return (sorting == SortOrder.Ascending ? result : -result);
            }
        }

        /// <summary>
        /// <para>An <see cref="T:System.String"/> value(ex.:"9,744")</para>
        /// <para>comparer with a specific format can be transformed into an integer value</para>
        /// <para>and compared as an integer value (ex.: 9744)</para>
        /// </summary>
        internal class LoadedAssembliesFormattedNumericItemComparer : System.Collections.IComparer
        {
            private int column;
            private SortOrder sorting;

            public LoadedAssembliesFormattedNumericItemComparer(int column, SortOrder sorting)
            {
                this.column = column;
                this.sorting = sorting;
            }

            public int Compare(object x, object y)
            {
                int xInt = 0;
                int yInt = 0;

                // Rows with no matching process module keep an empty memory size and sort as 0.
                if (!string.IsNullOrEmpty(((ListViewItem)x).SubItems[column].Text))
                {
                    // Reverses the N0 formatting using the current culture's group separator, so
                    // "1,234,567" becomes 1234567.
                    xInt = Int32.Parse(((ListViewItem)x).SubItems[column].Text, NumberStyles.AllowThousands);
                }

                if (!string.IsNullOrEmpty(((ListViewItem)y).SubItems[column].Text))
                {
                    yInt = Int32.Parse(((ListViewItem)y).SubItems[column].Text, NumberStyles.AllowThousands);
                }

                int result = 0;
                if (xInt > yInt)
                {
                    result = 1;
                }
                else if (xInt < yInt)
                {
                    result = -1;
                }

                return (sorting == SortOrder.Ascending ? result : -result);
            }
        }

        private System.ComponentModel.IContainer components;
        private ListView assemblyListView;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader versionColumnHeader;
        private ColumnHeader publicKeyTokenColumnHeader;
        private ColumnHeader cultureColumnHeader;
        private ColumnHeader orderHeader;
        private ColumnHeader locationColumnHeader;
        private ColumnHeader memorySizeColumnHeader;
        private ImageList assemblyListViewImageList;

        /// <summary>
        /// Starts on the load order column in ascending order, which matches the order rows are
        /// inserted. The first click on that header therefore reverses the order.
        /// </summary>
        int sortColumn = (int)Column.LoadOrder;
        SortOrder sorting = SortOrder.Ascending;

        public LoadedAssembliesInfoPage()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ShowLoadedAssemblies();
        }

        private void ShowLoadedAssemblies()
        {
            // Only listed assemblies are counted, so skipped dynamic assemblies leave no gaps and
            // rows are numbered 1, 2, 3 and so on.
            int loadOrder = 0;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Create a filter for assemblies which are not allowed to be discovered in the framework.
                if (!(assembly is AssemblyBuilder || assembly.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder"))
                {
                    AssemblyName assemblyName = assembly.GetName();
                    ListViewItem assemblyItem = assemblyListView.Items.Add(assemblyName.Name);
                    // The item key is the file name of the assembly's location, and the memory
                    // size loop below looks rows up by this key. Assemblies loaded from memory
                    // have an empty location and therefore an empty key.
                    assemblyItem.Name = System.IO.Path.GetFileName(assembly.Location);

                    string originalAssemblyName;
                    // For a generated XML serializer assembly, the names of the assemblies it
                    // serializes are appended. For example, a row "S" with originalAssemblyName
                    // "A" becomes "S (A)".
                    if (IsXmlSerializerAssembly(assembly, out originalAssemblyName))
                    {
                        assemblyItem.Text = assemblyItem.Text + " (" + originalAssemblyName + ")";
                    }
                      
                    // Image keys are chosen in priority order: the global assembly cache first,
                    // then the two name checks. An assembly that matches none of them gets no
                    // image.
                    if (assembly.GlobalAssemblyCache)
                    {
                        assemblyItem.ImageKey = "GAC";
                    }
                    else if (assemblyName.Name.StartsWith("Syncfusion", StringComparison.InvariantCultureIgnoreCase))
                    {
                        assemblyItem.ImageKey = "Syncfusion";
                    }
                    else if ((assemblyName.Name.StartsWith("Syritia", StringComparison.InvariantCultureIgnoreCase) ||
                        ComparePublicKey(assemblyName, "55558F70C9068F5B")))
                    {
                        assemblyItem.ImageKey = "SYRITIA";
                    }
                    assemblyItem.SubItems.Add(assemblyName.Version.ToString());
                    // Each token byte becomes two uppercase hex digits, so an 8-byte token gives a
                    // 16-character string. An empty token array yields an empty string, the same
                    // as a null token.
                    byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                    if (publicKeyToken != null)
                    {
                        StringBuilder publicKeyTokenString = new StringBuilder(16);
                        foreach (var value in publicKeyToken)
                        {
                            publicKeyTokenString.AppendFormat("{0:X2}", value);
                        }
                        assemblyItem.SubItems.Add(publicKeyTokenString.ToString());
                    }
                    else
                    {
                        assemblyItem.SubItems.Add(string.Empty);
                    }
                    // The invariant culture prints as an empty string, so culture-neutral
                    // assemblies show a blank culture.
                    assemblyItem.SubItems.Add(assemblyName.CultureInfo.ToString());
                    assemblyItem.SubItems.Add((++loadOrder).ToString());
                    assemblyItem.SubItems.Add(assembly.Location);

                    // Add an empty memory size; it is filled in from the process modules below.
                    assemblyItem.SubItems.Add(string.Empty);
                }
            }

            // Fill in the memory size of the modules loaded into the current process.
            foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
            {
                // Modules are matched to rows by the OriginalFilename in the module's version
                // resource. A module whose version resource names a different file leaves its
                // row's size blank.
                if (assemblyListView.Items.ContainsKey(module.FileVersionInfo.OriginalFilename))
                {
                    // N0 writes the size with group separators and no decimals in the current
                    // culture, which is why this column needs the formatted comparer.
                    assemblyListView.Items[module.FileVersionInfo.OriginalFilename].SubItems[(int)LoadedAssembliesInfoPage.Column.MemorySize].Text
                        = module.ModuleMemorySize.ToString("N0");
                }
            }

            // adjust the column width such that the content fit into the listview
            assemblyListView.Columns[(int)Column.Name].Width = -1;

            // A width of -1 sizes a column to its longest entry, and -2 sizes it to its header
            // text. On the last column, -2 also fills the remaining width.
            assemblyListView.Columns[(int)Column.Version].Width = -2;
            assemblyListView.Columns[(int)Column.PublicKeyToken].Width = -2;
            assemblyListView.Columns[(int)Column.Culture].Width = -2;
            assemblyListView.Columns[(int)Column.LoadOrder].Width = -2;
            assemblyListView.Columns[(int)Column.Location].Width = -1;
            // Stretch the last column
            assemblyListView.Columns[(int)Column.MemorySize].Width = -2;

            // HideSelection is off, so the highlight on this first row stays visible while the
            // list lacks focus.
            assemblyListView.Items[0].Selected = true;
        }

        /// <summary>
        /// Assigning ListViewItemSorter sorts the list immediately. Each click therefore re-sorts
        /// with a new comparer that captures the current column and direction.
        /// </summary>
        private void assemblyListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == sortColumn)
            {
                // Reverse the current sort direction for this column.
                sorting = (sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                assemblyListView.Columns[sortColumn].ImageKey = "Empty";
                // The previous column loses its arrow before sortColumn moves, and a newly chosen
                // column always starts in ascending order.
                sorting = SortOrder.Ascending;
                sortColumn = e.Column;
            }

            // Sort the column.
            assemblyListView.Columns[sortColumn].ImageKey = sorting == SortOrder.Ascending ? "ArrowUp" : "ArrowDown";

            switch (sortColumn)
            {
                case (int)Column.LoadOrder:
                    // Create a comparer class for the column since the column value is an integer.
                    assemblyListView.ListViewItemSorter = new LoadedAssembliesNumericItemComparer(sortColumn, sorting);
                    break;

                case (int)Column.MemorySize:
                    // Create a comparer class for the column since the column value is an integer which is formatted as string.
                    assemblyListView.ListViewItemSorter = new LoadedAssembliesFormattedNumericItemComparer(sortColumn, sorting);
                    break;

                default:
                    // Create a comparer class for the column since the column value is not an integer.
                    assemblyListView.ListViewItemSorter = new LoadedAssembliesStringItemComparer(sortColumn, sorting);
                    break;
            }
        }

        /// <summary>
        /// Only assemblies with an empty Location, meaning they were loaded from memory, are
        /// examined. Such an assembly counts as a generated serializer when any of its types lies
        /// in the namespace the XmlSerializer generator uses.
        /// </summary>
        private static bool IsXmlSerializerAssembly(Assembly assembly, out string originalAssemblyName)
        {
            bool isXmlSerializerAssembly = false;
            originalAssemblyName = string.Empty;
            if (string.IsNullOrEmpty(assembly.Location))
            {
                 // GetTypes loads every type in the assembly and throws a
                 // ReflectionTypeLoadException if any of them fails to load.
                 isXmlSerializerAssembly = 
                    System.Linq.Enumerable.Any<Type>(assembly.GetTypes(), temp => temp.FullName.StartsWith("Microsoft.Xml.Serialization.GeneratedAssembly", StringComparison.Ordinal));

                if (isXmlSerializerAssembly)
                {
                    System.Collections.Generic.List<string> originalAssemblyNames = new System.Collections.Generic.List<string>();

                    // The Select is deferred, so each pass over referencedAssemblies, including
                    // the passes inside IsReferencedBy, calls Assembly.Load again for every
                    // reference.
                    var referencedAssemblies =
                        System.Linq.Enumerable.Select(assembly.GetReferencedAssemblies(), temp => Assembly.Load(temp));

                    // filter out all system and all referenced assemblies
                    foreach (var referencedAssembly in referencedAssemblies)
                    {
                        // Keeps only non-GAC assemblies with a file location that no other
                        // referenced assembly references, which leaves the top of the reference
                        // chain. Example: references A, B and a GAC library, where A references B,
                        // leave just A.
                        if (!referencedAssembly.GlobalAssemblyCache &&
                            !string.IsNullOrEmpty(referencedAssembly.Location) &&
                            !IsReferencedBy(referencedAssembly, referencedAssemblies))
                        {
                            originalAssemblyNames.Add(referencedAssembly.GetName().Name);
                        }
                    }

                    // Several remaining names are joined with commas, for example "A, C"; if none
                    // remain, the result is an empty string.
                    originalAssemblyName = string.Join(", ", originalAssemblyNames.ToArray());
                }
            }

            return isXmlSerializerAssembly;
        }

        /// <summary>
        /// Collects the reference lists of all given assemblies and matches by simple name only,
        /// ignoring version and key.
        /// </summary>
        private static bool IsReferencedBy(Assembly assembly, System.Collections.Generic.IEnumerable<Assembly> otherAssemblies)
        {
            return
                System.Linq.Enumerable.Any(System.Linq.Enumerable.Select(System.Linq.Enumerable.SelectMany(otherAssemblies, temp => temp.GetReferencedAssemblies()), temp => temp.Name), temp => temp == assembly.GetName().Name);
        }
    
        /// <summary>
        /// Builds a temporary AssemblyName carrying the given token so the hex string is parsed
        /// into bytes. Those bytes are then compared, element by element, with the assembly's own
        /// token.
        /// </summary>
        private static bool ComparePublicKey(AssemblyName assemblyName, string referenceKey)
        {
            AssemblyName anotherAssemblyName = new AssemblyName(assemblyName.Name + ", PublicKeyToken=" + referenceKey);
            byte[] publicKey = anotherAssemblyName.GetPublicKeyToken();
            byte[] currentKey = assemblyName.GetPublicKeyToken();
            return System.Linq.Enumerable.SequenceEqual(publicKey, currentKey);
        }

        /// <summary>
        /// Clean up the resources used from this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the image list created in InitializeComponent, so disposing it
            // releases the images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoadedAssembliesInfoPage));
            this.assemblyListView = new ListView();
            this.nameColumnHeader = new ColumnHeader();
            this.versionColumnHeader = new ColumnHeader();
            this.publicKeyTokenColumnHeader = new ColumnHeader();
            this.cultureColumnHeader = new ColumnHeader();
            this.orderHeader = new ColumnHeader();
            this.locationColumnHeader = new ColumnHeader();
            this.memorySizeColumnHeader = new ColumnHeader();
            this.assemblyListViewImageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // assemblyListView
            // 
            this.assemblyListView.AllowColumnReorder = true;
            this.assemblyListView.Columns.AddRange(new ColumnHeader[] {
                this.nameColumnHeader,
                this.versionColumnHeader,
                this.publicKeyTokenColumnHeader,
                this.cultureColumnHeader,
                this.orderHeader,
                this.locationColumnHeader,
                this.memorySizeColumnHeader});
            resources.ApplyResources(this.assemblyListView, "assemblyListView");
            this.assemblyListView.FullRowSelect = true;
            this.assemblyListView.GridLines = true;
            this.assemblyListView.HideSelection = false;
            this.assemblyListView.MultiSelect = false;
            this.assemblyListView.Name = "assemblyListView";
            this.assemblyListView.SmallImageList = this.assemblyListViewImageList;
            this.assemblyListView.UseCompatibleStateImageBehavior = false;
            this.assemblyListView.View = View.Details;
            this.assemblyListView.ColumnClick += new ColumnClickEventHandler(this.assemblyListView_ColumnClick);
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // versionColumnHeader
            // 
            resources.ApplyResources(this.versionColumnHeader, "versionColumnHeader");
            // 
            // publicKeyTokenColumnHeader
            // 
            resources.ApplyResources(this.publicKeyTokenColumnHeader, "publicKeyTokenColumnHeader");
            // 
            // cultureColumnHeader
            // 
            resources.ApplyResources(this.cultureColumnHeader, "cultureColumnHeader");
            // 
            // orderHeader
            // 
            resources.ApplyResources(this.orderHeader, "orderHeader");
            // 
            // locationColumnHeader
            // 
            resources.ApplyResources(this.locationColumnHeader, "locationColumnHeader");
            // 
            // memorySizeColumnHeader
            // 
            resources.ApplyResources(this.memorySizeColumnHeader, "memorySizeColumnHeader");
            // 
            // assemblyListViewImageList
            // 
            this.assemblyListViewImageList.ImageStream = (ImageListStreamer)resources.GetObject("assemblyListViewImageList.ImageStream");
            this.assemblyListViewImageList.TransparentColor = Color.Transparent;
            this.assemblyListViewImageList.Images.SetKeyName(0, "Empty");
            this.assemblyListViewImageList.Images.SetKeyName(1, "ArrowUp");
            this.assemblyListViewImageList.Images.SetKeyName(2, "ArrowDown");
            this.assemblyListViewImageList.Images.SetKeyName(3, "GAC");
            this.assemblyListViewImageList.Images.SetKeyName(4, "Syncfusion");
            this.assemblyListViewImageList.Images.SetKeyName(5, "SYRITIA");
            // 
            // LoadedAssembliesInfoPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.assemblyListView);
            this.Name = "LoadedAssembliesInfoPage";
            this.ResumeLayout(false);
        }
    }
}
