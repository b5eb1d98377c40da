/*
 * Shows editable I/O panel view models with the max view template and read-only ones with the min
 * view template, returning null for anything else. The editable check runs first, so an item
 * matching both types would get the max view.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Classes
{
    public class MinMaxViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MinViewDataTemplate
        { get; set; }

        public DataTemplate MaxViewDataTemplate
        { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate result = null;
            var editable = item as EditableIoPanelViewModel;
            if (editable != null)
            {
                result = MaxViewDataTemplate;
            }
            else
            {
                var readOnly = item as ReadOnlyIoPanelViewModel;
                if (readOnly != null)
                {
                    result = MinViewDataTemplate;
                }
            }
            return result;
        }
    }
}
