/*
 * Modal property-grid editor for an int merge-order value. It reads the MenuMergeOrder enum by
 * reflection and splits each member name on underscores into layers. It builds a tree: one-segment
 * names become root nodes, and longer names are nested under the node whose name matches the
 * segment at the parent's depth. It preselects the node for the largest predefined value not above
 * the current one, shows the dialog and returns the chosen value on OK. Filling the tree also
 * fills existingPredefinedValues, so filling must run before selection.
 */
namespace Syritia.UIFramework.Design
{
    using System;
    using System.Collections;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using Syritia.UIFramework.Implementation;

    [Obfuscation(Exclude=true)]
    internal class MergeOrderEditor : UITypeEditor, IDisposable
    {

        #region Private Fields

        private bool disposed;
        /// <summary>
        /// Replaced on each EditValue call; Dispose releases the form held at that moment.
        /// </summary>
        private MergeOrderEditorForm mergeOrderEditorForm;
        /// <summary>
        /// Enum members keyed and ordered by int value. GetPredefinedMergeOrderValues rebuilds it
        /// and GetNextSmallerPredefinedValue reads it.
        /// </summary>
        private SortedList existingPredefinedValues;

        #endregion

        #region Public Members

        public override object EditValue(
            System.ComponentModel.ITypeDescriptorContext context,
            IServiceProvider provider,
            object value)
        {
            // Without a context instance and a provider, the base editor is used, and it returns
            // the value unchanged.
            if (context != null && context.Instance != null &&
                provider != null)
            {
                // value must be a boxed int; this unboxing cast and the one below throw otherwise.
                mergeOrderEditorForm = new MergeOrderEditorForm((int)value);

                // This must come before SelectOldValueNode, because filling the tree creates
                // existingPredefinedValues, which the selection reads.
                FillPredefinedMergeOrderValueTree();
                SelectOldValueNode((int)value);

                // On Cancel or close, the original value is returned unchanged.
                if (mergeOrderEditorForm.ShowDialog() == DialogResult.OK)
                {
                    value = mergeOrderEditorForm.SelectedMergeOrderValue;
                }
                
                return value;
            }
            
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal makes the property grid offer a button that opens the dialog through
            // EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        #endregion

        #region Private Methods

        private void SelectOldValueNode(int mergeOrderValue)
        {
            // A custom value with no enum member is mapped down to the nearest predefined value,
            // so the closest node can still be selected. If no node carries that value, nothing is
            // selected.
            int valueToSearchFor = GetNextSmallerPredefinedValue(mergeOrderValue);
            TreeView treeView = mergeOrderEditorForm.PredefinedValueTreeView;
            TreeNode selectNode = null;

            foreach (TreeNode mainNode in treeView.Nodes)
            {
                selectNode = SelectOldValueNode(mainNode, valueToSearchFor);
                if (selectNode != null)
                {
                    break;
                }
            }

            if (selectNode != null)
            {
                treeView.SelectedNode = selectNode;
            }
        }

        // A node is only contained in the predefined values hashtable if it is defined in
        // 'MenuMergeOrder', in all other cases, a custom int keyword was used.
        // So we find the next predefined value that is not greater than the given mergeOrder value.
        private int GetNextSmallerPredefinedValue(int selectedValue)
        {
            int returnValue = 0;

            // Keys come in ascending order from the SortedList. For keys 0, 10 and 20 and a
            // selectedValue of 15, returnValue becomes 0, then 10, and the loop stops at 20,
            // giving 10. A value below every key returns 0.
            foreach (int predefinedValue in existingPredefinedValues.Keys)
            {
                if (selectedValue < predefinedValue)
                {
                    break;
                }

                returnValue = predefinedValue;
            }

            return returnValue;
        }

        private TreeNode SelectOldValueNode(TreeNode mainNode, int mergeOrderValue)
        {
            TreeNode selectNode = null;
            MergeOrderTag mergeOrderTmp = (MergeOrderTag)mainNode.Tag;

            // The search checks the node itself first, then each child and its subtree
            // depth-first. It returns the first match, or null when there is none.
            if (mergeOrderTmp.MergeOrder == mergeOrderValue)
            {
                return mainNode;
            }

            foreach (TreeNode node in mainNode.Nodes)
            {
                mergeOrderTmp = (MergeOrderTag)node.Tag;
                if (mergeOrderTmp.MergeOrder == mergeOrderValue)
                {
                    selectNode = node;
                    break;
                }

                if (selectNode == null)
                {
                    selectNode = SelectOldValueNode(node, mergeOrderValue);
                    if (selectNode != null)
                    {
                        break;
                    }
                }
            }

            return selectNode;
        }

        private void FillPredefinedMergeOrderValueTree()
        {
            // This call also rebuilds existingPredefinedValues as a side effect.
            Hashtable predefinedValues = GetPredefinedMergeOrderValues();
            SortedList levelOneList = new SortedList(); // fill all nodes for the first tree level and sort

            // Find all items with level one
            foreach (MergeOrderTag mergeOrderTag in predefinedValues.Values)
            {
                // Only this layer, we do not support further sub items on the first level.
                if (mergeOrderTag.Layers == 1)
                {
                    // Keys are the int values, so root nodes are ordered by merge order, not by
                    // name.
                    levelOneList.Add(mergeOrderTag.MergeOrder, mergeOrderTag);
                }
            }

            // Create the nodes for all items which were found
            for (int i = 0; i < levelOneList.Count; ++i)
            {
                MergeOrderTag mergeOrderTag = (MergeOrderTag)levelOneList.GetByIndex(i);
                // The label is the last name segment plus the value: a member A_B with value 5
                // shows as "B (5)".
                TreeNode newTreeNode = new TreeNode(string.Format(CultureInfo.CurrentCulture, "{0} ({1})", mergeOrderTag.Name, mergeOrderTag.MergeOrder));
                newTreeNode.Tag = mergeOrderTag;
                mergeOrderEditorForm.PredefinedValueTreeView.Nodes.Add(newTreeNode);

                // Remove this node from hashtable
                predefinedValues.Remove(mergeOrderTag.MergeOrder);
            }

            // All other items are an underlying layer, recursion is needed now
            if (predefinedValues.Count != 0)
            {
                // The remaining entries have two or more segments and are attached beneath the
                // roots. An entry whose parent segment matches no node stays out of the tree.
                FillSubTrees(mergeOrderEditorForm.PredefinedValueTreeView.Nodes, predefinedValues);
            }
        }

        private void FillSubTrees(TreeNodeCollection nodes, Hashtable subItems)
        {
            foreach (TreeNode node in nodes)
            {
                FillSubTree(node, subItems);
            }
        }

        private void FillSubTree(TreeNode mainNode, Hashtable subItems)
        {
            SortedList sortedSubNodes = new SortedList(); // fill all sub-nodes for the next tree level and sort
            // The tag's Layers gives this node's depth, which decides the segment that children
            // are matched on.
            MergeOrderTag mergeOrderTag = (MergeOrderTag)mainNode.Tag;

            // Find all items with next level
            foreach (MergeOrderTag tmpMergeOrderTag in subItems.Values)
            {
                // Only are sub items of the current main node
                if (tmpMergeOrderTag.Layers == mergeOrderTag.Layers + 1)
                {
                    // Only the segment at the parent's depth is compared with the parent's last
                    // segment, not the whole prefix. For parent "File" (one layer), "File_Open"
                    // has two layers and segment 0 is "File", so it matches.
                    if (tmpMergeOrderTag.NameSplitter[mergeOrderTag.Layers - 1] == mergeOrderTag.Name)
                    {
                        sortedSubNodes.Add(tmpMergeOrderTag.MergeOrder, tmpMergeOrderTag);
                    }
                }
            }

            // Create the nodes for all items which were found
            for (int i = 0; i < sortedSubNodes.Count; ++i)
            {
                // The scan over subItems has finished by this point, so removing entries below
                // does not change the Hashtable while it is enumerated.
                MergeOrderTag tmpMergeOrderTag = (MergeOrderTag)sortedSubNodes.GetByIndex(i);
                TreeNode newTreeNode = new TreeNode(string.Format(CultureInfo.CurrentCulture, "{0} ({1})", tmpMergeOrderTag.Name, tmpMergeOrderTag.MergeOrder));
                newTreeNode.Tag = tmpMergeOrderTag;
                // Recursing right after each add builds the whole subtree of this node before the
                // next sibling is handled.
                mainNode.Nodes.Add(newTreeNode);

                // Remove handled node from hashtable
                subItems.Remove(tmpMergeOrderTag.MergeOrder);

                // Recursion for underlaying nodes.
                FillSubTree(newTreeNode, subItems);
            }
        }

        private Hashtable GetPredefinedMergeOrderValues()
        {
            // An enum's members are its public static fields. The IsStatic check skips the
            // instance field that holds the underlying value.
            FieldInfo[] fieldInfos = typeof(MenuMergeOrder).GetFields();
            Hashtable menuMergeOrders = new Hashtable();
            // Necessary for intelligent element counting
            existingPredefinedValues = new SortedList();

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                if (fieldInfo.IsStatic)
                {
                    // Parsing the member's own name gives back its value, which becomes the key.
                    MergeOrderTag tmpMergeOrderTag = new MergeOrderTag(fieldInfo.Name, (int)Enum.Parse(typeof(MenuMergeOrder), fieldInfo.Name));
                    menuMergeOrders.Add(tmpMergeOrderTag.MergeOrder, tmpMergeOrderTag);
                    // The same tags go into both collections. Tree building consumes the
                    // Hashtable, while the SortedList stays whole for the value lookup.
                    existingPredefinedValues.Add(tmpMergeOrderTag.MergeOrder, tmpMergeOrderTag);
                }
            }

            return menuMergeOrders;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                mergeOrderEditorForm.Dispose();
            }

            disposed = true;
        }

        #endregion
    }

    /// <summary>
    /// Holds one enum member. Its full name is split on underscores; Layers counts the segments and
    /// Name is the last one, so "A_B_C" gives Layers 3 and Name "C".
    /// </summary>
    internal struct MergeOrderTag
    {
        private int mergeOrder;
        private string fullName;
        private string name;
        private int layers;
        private string[] nameSplitter;

        public MergeOrderTag(string fullName, int mergeOrder)
        {
            this.fullName = fullName;
            this.mergeOrder = mergeOrder;
            // StringSplitOptions.None keeps empty segments, so "A__B" yields three segments, the
            // middle one empty.
            this.nameSplitter = fullName.Split(new string[] { "_" }, StringSplitOptions.None);
            this.name = nameSplitter[nameSplitter.Length - 1];
            this.layers = nameSplitter.Length;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public int MergeOrder
        {
            get
            {
                return this.mergeOrder;
            }
        }

        public int Layers
        {
            get
            {
                return this.layers;
            }
        }

        public string[] NameSplitter
        {
            get
            {
                return this.nameSplitter;
            }
        }
    }
}
