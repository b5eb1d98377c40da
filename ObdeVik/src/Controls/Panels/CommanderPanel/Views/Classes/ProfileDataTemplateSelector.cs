/*
 * Chooses the position, velocity or current template for the commander panel by the item's view
 * model type, treating the profile, info and details view models of each kind alike. An item of
 * none of these nine types gets null, so this selector supplies no template for it.
 */
using System.Windows;
using System.Windows.Controls;
using ObdeVik.Controls.CommanderPanel.Views.SingleTarget;
using ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Classes
{
    class ProfileDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PositionDataTemplate
        { get; set; }

        public DataTemplate VelocityDataTemplate
        { get; set; }

        public DataTemplate CurrentDataTemplate
        { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            if ((item is PositionProfileViewModel) ||
                (item is PositionProfileInfoViewModel) ||
                (item is PositionProfileDetailsViewModel))
            {
                template = PositionDataTemplate;
            }
            else if ((item is VelocityProfileViewModel) ||
                (item is VelocityProfileInfoViewModel) ||
                (item is VelocityProfileDetailsViewModel))
            {
                template = VelocityDataTemplate;
            }
            else if ((item is CurrentProfileViewModel) ||
                (item is CurrentProfileInfoViewModel) ||
                (item is CurrentProfileDetailsViewModel))
            {
                template = CurrentDataTemplate;
            }
            return template;
        }
   }
}
