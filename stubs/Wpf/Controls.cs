// Stand-in: plain placeholders for the WPF types of the chart-trader button panel that the strategies build.
// WPF does not run here and is not rebuilt: controls are plain objects with list-backed collections and
// render nothing. The stand-in host has no chart (ChartControl is null), so no panel is created in a run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Windows
{
	public class DependencyObject
	{
		internal readonly Dictionary<string, object> AttachedValues = new Dictionary<string, object>();
	}

	public class FrameworkElement : DependencyObject
	{
		public string Name { get; set; }
		public DependencyObject Parent { get; set; }
		public double Height { get; set; }
		public Thickness Margin { get; set; }
		public Style Style { get; set; }
	}

	public class Window : FrameworkElement
	{
		/// <summary>The window that holds the element: the first Window up its chain of parents.</summary>
		public static Window GetWindow(DependencyObject element)
		{
			while (element != null && !(element is Window))
				element = (element as FrameworkElement)?.Parent;
			return element as Window;
		}
	}

	public class Application
	{
		public static Application Current { get; } = new Application();
		public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
		public object FindResource(object key) { return Resources[key]; }
	}

	public class Style { }

	public struct Thickness
	{
		public double Left, Top, Right, Bottom;
		public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public struct GridLength
	{
		public double Value;
		public GridLength(double value) { Value = value; }
	}

	public class RoutedEventArgs : EventArgs { }
	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Controls
{
	using System.Windows.Media;

	public class ContentControl : FrameworkElement
	{
		public object Content { get; set; }
	}

	public class Button : ContentControl
	{
		public Thickness Padding { get; set; }
		public Brush Background { get; set; }
		public Brush BorderBrush { get; set; }
		public event RoutedEventHandler Click;
	}

	public class RowDefinition { public GridLength Height { get; set; } }
	public class ColumnDefinition { public GridLength Width { get; set; } }

	public class Grid : FrameworkElement
	{
		public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
		public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
		public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
		public static void SetRow(DependencyObject element, int value) { element.AttachedValues["Row"] = value; }
		public static void SetColumn(DependencyObject element, int value) { element.AttachedValues["Column"] = value; }
		public static void SetColumnSpan(DependencyObject element, int value) { element.AttachedValues["ColumnSpan"] = value; }
	}

	public class TabItem : ContentControl { }

	public class SelectionChangedEventArgs : RoutedEventArgs
	{
		public IList AddedItems { get; }
		public SelectionChangedEventArgs(IList addedItems) { AddedItems = addedItems; }
	}
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	public class TabControl : FrameworkElement
	{
		public List<object> Items { get; } = new List<object>();
		public event SelectionChangedEventHandler SelectionChanged;
		object selectedItem;
		public object SelectedItem
		{
			get { return selectedItem; }
			set { selectedItem = value; SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new[] { value })); }
		}
	}
}

namespace System.Windows.Threading
{
	public class Dispatcher
	{
		/// <summary>No UI thread here: the action runs at once.</summary>
		public void InvokeAsync(Action action) { action(); }
	}
}

// Namespaces that the scripts only name in a using.
namespace System.Windows.Shell { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Controls.Primitives { }

namespace NinjaTrader.Gui.Chart
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>A chart window: its tabs and its named parts (the Chart Trader control among them).</summary>
	public class Chart : Window
	{
		public TabControl MainTabControl { get; } = new TabControl();
		public List<FrameworkElement> Parts { get; } = new List<FrameworkElement>();
		public object FindFirst(string name) { return Parts.Find(p => p.Name == name); }
	}

	public class ChartTab : FrameworkElement
	{
		public ChartControl ChartControl { get; set; }
	}

	public class ChartTrader : ContentControl { }
}
