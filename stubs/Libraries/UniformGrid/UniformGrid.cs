// Stands in for CommunityToolkit.WinUI.UI.Controls (NuGet package not served here): the UniformGrid that
// 009 CustomizedSettingsPage.xaml uses as the items panel of its date ComboBox.
using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace CommunityToolkit.WinUI.UI.Controls
{
    /// <summary>
    /// Lays the visible children out row by row in equal cells, as many columns as the square root of their
    /// count rounded up (31 days give 6 columns and 6 rows).
    /// </summary>
    public class UniformGrid : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var children = Children.Where(c => c.Visibility == Visibility.Visible).ToList();
            if (children.Count == 0)
            {
                return new Size(0, 0);
            }
            var (columns, rows) = GetDimensions(children.Count);
            var cell = new Size(availableSize.Width / columns, availableSize.Height / rows);
            double width = 0, height = 0;
            foreach (var child in children)
            {
                child.Measure(cell);
                width = Math.Max(width, child.DesiredSize.Width);
                height = Math.Max(height, child.DesiredSize.Height);
            }
            return new Size(width * columns, height * rows);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var children = Children.Where(c => c.Visibility == Visibility.Visible).ToList();
            if (children.Count == 0)
            {
                return finalSize;
            }
            var (columns, rows) = GetDimensions(children.Count);
            double width = finalSize.Width / columns, height = finalSize.Height / rows;
            for (var i = 0; i < children.Count; i++)
            {
                children[i].Arrange(new Rect(i % columns * width, i / columns * height, width, height));
            }
            return finalSize;
        }

        private static (int Columns, int Rows) GetDimensions(int count)
        {
            var columns = (int)Math.Ceiling(Math.Sqrt(count));
            return (columns, (count + columns - 1) / columns);
        }
    }
}
