/*
 * Defines a tree-grid row with two data columns: Index, shown as 0x plus four uppercase hex digits
 * (26 displays as 0x001A), and Name.
 */
using System;
using CommonNetLib.Controls.TreeGridCtrl;
using CommonNetLib.Controls.TreeGridCtrl.Classes;

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
	public class ParameterEntryBaseRowModel : TreeGridRowModel
	{
		#region Properties

		[TreeGridDataColumn(DisplayFormat = "0x{0:X4}")]
		public UInt16 Index { get; set; }

		[TreeGridDataColumn]
		public string Name { get; set; }

		#endregion Properties
	}
}
