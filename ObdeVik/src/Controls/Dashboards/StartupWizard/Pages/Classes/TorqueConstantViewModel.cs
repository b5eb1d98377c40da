/*
 * Edits the torque constant parameter and keeps IsInRange, a flag that is true only when the
 * parameter's value is non-zero. InitModelData copies label, format and decimal places from the
 * model and subscribes to its Changed event. It then loads range and value through the integer or
 * double path that matches the format. After that, each Changed event recomputes IsInRange from a
 * fresh read. Formats other than double, integer or hex leave IsInRange at its initial false.
 */
using System;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using EDataFormat = CommonNetLib.Controls.TextBoxCtrl.DaltelixTextBox.EDataFormat;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
  public class TorqueConstantViewModel : ParameterEditViewModel
  {
    #region Declarations

    private bool _isInRange;

    #endregion

    #region Public Methods

    public bool IsInRange 
    { 
      get { return _isInRange; } 
      // Raises PropertyChanged on every assignment, even when the value is unchanged.
      set 
      { 
        _isInRange = value; 
        OnPropertyChanged("IsInRange");  
      }
    }

    #endregion

    #region Private Methods

    private void OnTorqueConstantChanged(object sender, GenericEventArgs<IParameterModel> arg)
    {
      var model = arg.Parameter;
      if (null != model)
      {
        if (Format == EDataFormat.DF_DOUBLE)
        {
          double value = 0.0;
          string unit = "";
          if (model.GetValue(ref value, ref unit))
          {
            // An absolute value below Double.Epsilon holds only for zero, so 0.0 gives false and
            // 0.5 gives true. If the read fails, the flag keeps its previous value.
            IsInRange = Math.Abs(value - 0.0) < Double.Epsilon ? false : true;
          }
        }
        else if (Format == EDataFormat.DF_INT || Format == EDataFormat.DF_HEX)
        {
          long value = 0;
          string unit = "";
          if (model.GetValue(ref value, ref unit))
          {
            IsInRange = value == 0 ? false : true;
          }
        }
      }
    }
    #endregion

    public override bool InitModelData()
    {
      if (null != ParameterModel)
      {
        Label = ParameterModel.Label;

        Format = ConvertFormat(ParameterModel.DefaultValueFormat,
                               ParameterModel.DecimalPlaces,
                               ParameterModel.SizeInBytes,
                               ParameterModel.DataType,
                               ParameterModel.AccessType);

        DecimalPlaces = ParameterModel.DecimalPlaces;

        // Each call adds another subscription, so calling InitModelData twice makes every change
        // recompute IsInRange twice.
        ParameterModel.Changed += OnTorqueConstantChanged;

        // Only the method whose format matches does any work, so the order of these two calls does
        // not matter.
        InitIntValues();
        InitDoubleValues();

        return true;
      }

      return false;
    }

    #region Initialisation methods

    protected void InitDoubleValues()
    {
      if ((null != ParameterModel) && (Format == EDataFormat.DF_DOUBLE))
      {
        double minValue = 0, maxValue = 0, value = 0;
        string unit = "";

        if (ParameterModel.GetRange(ref minValue, ref maxValue))
        {
          DoubleValueMax = maxValue;
          DoubleValueMin = minValue;
        }
        else
        {
          // Without a range from the model, the editor accepts the whole double range.
          DoubleValueMin = Double.MinValue;
          DoubleValueMax = Double.MaxValue;
        }

        if (ParameterModel.GetValue(ref value, ref unit))
        {
          DoubleValue = value;
          Unit = unit;
          IsInRange = Math.Abs(value - 0.0) < Double.Epsilon ? false : true;
          // On a successful read the string and integer copies are cleared, so only the double
          // value stays active. The integer path clears only the double copy.
          ResetStringValues();
          ResetIntValues();
        }
      }
    }

    protected void InitIntValues()
    {
      if (null != ParameterModel)
      {
        if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
        {
          long minValue = 0, maxValue = 0, value = 0;
          string unit = "";

          if (ParameterModel.GetRange(ref minValue, ref maxValue))
          {
            IntValueMax = maxValue;
            IntValueMin = minValue;
          }
          else
          {
            IntValueMin = Int64.MinValue;
            IntValueMax = Int64.MaxValue;
          }

          if (ParameterModel.GetValue(ref value, ref unit))
          {
            IntValue = value;
            Unit = unit;
            // The same rule as the double path applies: 0 gives false and 12 gives true.
            IsInRange = value == 0 ? false : true;
            ResetDoubleValues();
          }
        }
      }
    }
    #endregion
  }
}
