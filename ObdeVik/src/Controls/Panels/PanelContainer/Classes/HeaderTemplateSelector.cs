/*
 * Chooses a header template per item: PanelContainerComboHeaderViewModel items, including
 * subclasses, get ComboDataTemplate, and every other item, null included, gets SimpleDataTemplate;
 * an unset template property yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.PanelContainer.Classes
{
    public class HeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SimpleDataTemplate { get; set; }

        public DataTemplate ComboDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is PanelContainerComboHeaderViewModel)
            {
                return ComboDataTemplate;
            }

            return SimpleDataTemplate;
        }
    }
}
