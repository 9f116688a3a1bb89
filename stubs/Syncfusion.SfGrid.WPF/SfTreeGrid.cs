// Stand-in for Syncfusion's SfTreeGrid (Syncfusion.SfTreeGrid.WPF): a Control that hosts a WPF TreeView of nodes.
// The roots and each node's children come from RequestTreeItems (else the roots are the items), all fetched when the
// tree is (re)populated; a node's check box reads and writes the item property named by CheckBoxMappingName.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;

namespace Syncfusion.UI.Xaml.TreeGrid
{
    public enum AutoExpandMode { None, RootNodesExpanded }

    public class SfTreeGrid : SfGridBase
    {
        const string NodeTemplate = "<HierarchicalDataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' ItemsSource='{Binding ChildNodes}'>"
            + "<StackPanel Orientation='Horizontal'><CheckBox IsChecked='{Binding IsChecked}' Visibility='CHECK'/><TextBlock Text='{Binding Text}' Margin='4,0'/></StackPanel></HierarchicalDataTemplate>";
        readonly TreeView tree = new TreeView();

        public SfTreeGrid()
        {
            tree.ItemContainerStyle = new Style(typeof(TreeViewItem));
            tree.ItemContainerStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(TreeNode.IsExpanded)) { Mode = BindingMode.TwoWay }));
            Host(tree);
        }

        public TreeGridColumns Columns { get; } = new TreeGridColumns();
        public TreeGridView View { get; } = new TreeGridView();
        public bool ShowCheckBox { get; set; }
        public string CheckBoxMappingName { get; set; }
        /// <summary>
        /// SelfRelationRootValue is stored but never read in this stub. In Syncfusion's SfTreeGrid,
        /// it picks the root nodes of a self-relational tree.
        /// </summary>
        public object SelfRelationRootValue { get; set; }
        public AutoExpandMode AutoExpandMode { get; set; }

        public event NodeCheckStateChangedEventHandler NodeCheckStateChanged;
        public event TreeGridRequestTreeItemsEventHandler RequestTreeItems;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ItemsSourceProperty)
                RepopulateTree();
        }

        /// <summary>Builds the columns and the whole tree again from the items.</summary>
        public void RepopulateTree()
        {
            if (AutoGenerateColumns)
            {
                Columns.Clear();
                foreach (var property in ItemProperties(ItemsSource))
                    Columns.Add(new TreeGridColumn { MappingName = property.Name, HeaderText = property.Name });
            }
            var roots = View.Nodes.RootNodes;
            roots.Clear();
            if (ItemsSource != null)
                roots.AddRange(Children(null) ?? ((IEnumerable)ItemsSource).Cast<object>().Select(item => new TreeNode(this, item, 0)).ToList());
            foreach (var root in roots)
            {
                root.IsExpanded = AutoExpandMode == AutoExpandMode.RootNodesExpanded;
                // Every level is fetched here, up front. Syncfusion's tree grid raises
                // RequestTreeItems for a node's children only when the node is expanded, which is
                // its on-demand loading.
                root.PopulateAll();
            }
            tree.ItemTemplate = (DataTemplate)XamlReader.Parse(NodeTemplate.Replace("CHECK", ShowCheckBox ? "Visible" : "Collapsed"));
            tree.ItemsSource = roots.ToList();
        }

        /// <summary>The child nodes RequestTreeItems gives for the parent (null: the roots); null without a handler or children.</summary>
        internal List<TreeNode> Children(TreeNode parent)
        {
            var args = new TreeGridRequestTreeItemsEventArgs(parent?.Item);
            RequestTreeItems?.Invoke(this, args);
            return args.ChildItems?.Cast<object>().Select(item => new TreeNode(this, item, parent == null ? 0 : parent.Level + 1)).ToList();
        }

        internal void OnNodeCheckStateChanged(TreeNode node) => NodeCheckStateChanged?.Invoke(this, new NodeCheckStateChangedEventArgs(node));

        /// <summary>
        /// Each node shows one line of text: its column values, formatted and joined by two spaces,
        /// leaving out the check-box column. Syncfusion's tree grid shows each column in its own
        /// cell.
        /// </summary>
        internal string Text(object item) => string.Join("  ", Columns.Where(c => c.MappingName != CheckBoxMappingName)
            .Select(c => PropertyAccess.Instance.GetFormattedValue(item, c.MappingName)));
    }

    public class TreeNode : INotifyPropertyChanged
    {
        readonly SfTreeGrid treeGrid;
        bool populated;
        bool? isChecked;
        bool isExpanded;

        internal TreeNode(SfTreeGrid treeGrid, object item, int level)
        {
            this.treeGrid = treeGrid;
            Item = item;
            Level = level;
            isChecked = CheckProperty?.GetValue(item) as bool?;
        }

        public object Item { get; }
        public int Level { get; }
        public TreeNodes ChildNodes { get; } = new TreeNodes();
        public bool HasChildNodes => ChildNodes.Count > 0;
        public string Text => treeGrid.Text(Item);
        public bool IsExpanded { get => isExpanded; set { isExpanded = value; Changed(nameof(IsExpanded)); } }

        /// <summary>Set by the node's check box: the node takes the state and the tree raises NodeCheckStateChanged.</summary>
        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                SetCheckedState(value, false, true);
                treeGrid.OnNodeCheckStateChanged(this);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Sets the state, also on all descendants when applyToChildNodes, and writes it to the item when writeToItem.</summary>
        public void SetCheckedState(bool? isChecked, bool applyToChildNodes, bool writeToItem)
        {
            this.isChecked = isChecked;
            var property = CheckProperty;
            if (writeToItem && property != null)
                property.SetValue(Item, property.PropertyType == typeof(bool) ? isChecked == true : isChecked);
            Changed(nameof(IsChecked));
            if (applyToChildNodes)
                ChildNodes.ForEach(child => child.SetCheckedState(isChecked, true, writeToItem));
        }

        /// <summary>Fetches this node's children once.</summary>
        public void PopulateChildNodes()
        {
            if (populated)
                return;
            populated = true;
            ChildNodes.AddRange(treeGrid.Children(this) ?? new List<TreeNode>());
        }

        internal void PopulateAll()
        {
            PopulateChildNodes();
            ChildNodes.ForEach(child => child.PopulateAll());
        }

        System.Reflection.PropertyInfo CheckProperty => treeGrid.CheckBoxMappingName == null ? null : Item?.GetType().GetProperty(treeGrid.CheckBoxMappingName);

        void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public class TreeNodes : List<TreeNode> { }

    /// <summary>The nodes of the tree; enumerates the roots.</summary>
    public class TreeNodeCollection : IEnumerable<TreeNode>
    {
        public TreeNodes RootNodes { get; } = new TreeNodes();
        public IEnumerator<TreeNode> GetEnumerator() => RootNodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeGridView
    {
        public TreeNodeCollection Nodes { get; } = new TreeNodeCollection();
        public IPropertyAccessProvider GetPropertyAccessProvider() => PropertyAccess.Instance;
    }

    public class TreeGridColumn : GridColumnBase { }

    /// <summary>
    /// The hyperlink column adds nothing here and renders like any other column. Syncfusion's
    /// version shows the cell value as a clickable link.
    /// </summary>
    public class TreeGridHyperlinkColumn : TreeGridColumn { }

    public class TreeGridColumns : ObservableCollection<TreeGridColumn>
    {
        public TreeGridColumn this[string mappingName] => this.FirstOrDefault(c => c.MappingName == mappingName);
    }

    public class NodeCheckStateChangedEventArgs : System.EventArgs
    {
        internal NodeCheckStateChangedEventArgs(TreeNode node) { Node = node; }
        public TreeNode Node { get; }
    }

    public class TreeGridRequestTreeItemsEventArgs : System.EventArgs
    {
        internal TreeGridRequestTreeItemsEventArgs(object parentItem) { ParentItem = parentItem; }
        public object ParentItem { get; }
        public IEnumerable ChildItems { get; set; }
    }

    public delegate void NodeCheckStateChangedEventHandler(object sender, NodeCheckStateChangedEventArgs e);
    public delegate void TreeGridRequestTreeItemsEventHandler(object sender, TreeGridRequestTreeItemsEventArgs e);
}
