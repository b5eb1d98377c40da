/*
 * Holds one row of a parameter tree grid. Each attributed property becomes a grid column whose
 * width, alignment, sorting and display format come from TreeGridDataColumn. The Value column
 * carries a parameter view model and notifies bindings when it is replaced. GetSourceItemId builds
 * the row's text identifier from index, subindex and name.
 */
#region Using directives

using System.Windows;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.TreeGridCtrl;
using CommonNetLib.Controls.TreeGridCtrl.Classes;

#endregion

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
  public class ParameterEntryRowModel : TreeGridRowModel
  {
    #region private fields

    private ParameterViewModelBase _value;

    #endregion

    /// <summary>
    /// Shown as hex padded to four digits, so 4096 displays as 0x1000.
    /// </summary>
    [TreeGridDataColumn(Width = "SizeToCells", DisplayFormat = "0x{0:X4}",
      HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public ushort Index { get; set; }

    /// <summary>
    /// Shown as two hex digits, so 5 displays as 0x05.
    /// </summary>
    [TreeGridDataColumn(Width = "SizeToHeader", DisplayFormat = "0x{0:X2}",
      HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public byte SubIndex { get; set; }


    [TreeGridDataColumn(Width = "6*", HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public string Name { get; set; }

    [TreeGridDataColumn(Width = "SizeToCells", HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public string Type { get; set; }

    [TreeGridDataColumn(Width = "70", HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public string Bits { get; set; }

    [TreeGridDataColumn(Width = "SizeToHeader", HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center)]
    public string Access { get; set; }

    /// <summary>
    /// Sorting is disabled for this column. Any assignment raises PropertyChanged for Value, even
    /// when the same instance is set again.
    /// </summary>
    [TreeGridDataColumn(Width = "3*", HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Center
      , CanUserSort = false)]
    public ParameterViewModelBase Value
    {
      get { return _value; }

      set
      {
        _value = value;
        OnPropertyChanged("Value");
      }
    }

    public string UniqueId { get; set; }

    public string StructVariable { get; set; }

    public uint BitOffset { get; set; }

    /// <summary>
    /// Example: index 4096, subindex 1 and name Speed give "0x1000 0x01 Speed".
    /// </summary>
    public override string GetSourceItemId()
    {
      return string.Format("0x{0:X4} 0x{1:X2} {2}", Index, SubIndex, Name);
    }
  }
}
