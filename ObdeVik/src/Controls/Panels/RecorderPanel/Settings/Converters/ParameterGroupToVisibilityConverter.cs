/*
 * A binding converter that shows a recorder settings section only when the bound parameter group
 * contains at least one item.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Converters{
  /// <summary>
  /// Class to convert a parameter group to a visibility
  /// </summary>
  public class ParameterGroupToVisibilityConverter : IValueConverter {
    #region interface IValueConverter
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture){
      // Targets other than Visibility throw. A null value returns null rather than a Visibility,
      // and a non-group or empty group collapses the section.
      if ( targetType == typeof(Visibility) ){
        if ( value == null ){
          return null;
        }

        ParameterGroupViewModel parameterGroup = value as ParameterGroupViewModel;
        if ( parameterGroup != null && parameterGroup.Any() ){
          return Visibility.Visible;
        }
        return Visibility.Collapsed;
      }
      throw new InvalidOperationException("The target must be a integer");
    }

    /// <summary>
    /// The converter is one-way only: converting back always yields null.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture){
      return null;
    }
    #endregion
  }
}
