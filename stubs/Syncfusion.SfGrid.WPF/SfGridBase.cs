// Stand-in for Syncfusion's SfGridBase (Syncfusion.SfGrid.WPF): the shared base of SfDataGrid and SfTreeGrid,
// a Control that hosts one WPF element (a DataGrid or a TreeView) and holds the items, the selection and the edit flag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.TreeGrid")]

namespace Syncfusion.UI.Xaml.Grid
{
    public class SfGridBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(SfGridBase));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(SfGridBase));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(SfGridBase), new PropertyMetadata(-1));
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(SfGridBase));
        UIElement hosted;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public bool AutoGenerateColumns { get; set; } = true;
        public double RowHeight { get; set; } = 24;

        /// <summary>Makes the given element this control's only visual child.</summary>
        protected void Host(UIElement element)
        {
            hosted = element;
            AddVisualChild(element);
        }

        protected override int VisualChildrenCount => hosted == null ? 0 : 1;
        protected override Visual GetVisualChild(int index) => hosted;

        protected override Size MeasureOverride(Size constraint)
        {
            hosted?.Measure(constraint);
            return hosted?.DesiredSize ?? new Size();
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            hosted?.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>The public instance properties of the items' type (from IEnumerable&lt;T&gt;, else the first item).</summary>
        internal static PropertyInfo[] ItemProperties(object source)
        {
            var generic = source?.GetType().GetInterfaces().Concat(new[] { source.GetType() })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            var type = generic?.GetGenericArguments()[0] ?? (source as IEnumerable)?.Cast<object>().FirstOrDefault()?.GetType();
            return type?.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).ToArray()
                ?? new PropertyInfo[0];
        }
    }

    public class GridEventArgs : EventArgs
    {
        public GridEventArgs(object originalSource) { }
    }

    public class GridHandledEventArgs : GridEventArgs
    {
        public GridHandledEventArgs(object originalSource) : base(originalSource) { }
        public bool Handled { get; set; }
    }
}

namespace Syncfusion.UI.Xaml.Grid.Helpers
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}

namespace Syncfusion.UI.Xaml.ScrollAxis
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}

namespace Syncfusion.SfGrid.WPF
{
    /// <summary>Placeholder: the program only imports this namespace.</summary>
    public static class NamespaceMarker { }
}
