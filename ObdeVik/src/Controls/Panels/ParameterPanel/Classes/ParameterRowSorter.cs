/*
 * Orders parameter rows in a tree grid on top of the grid's base sorter. Ancestor comparison is
 * used only when at least one row is in tree view mode, so flat lists skip it. When the base item
 * comparison ties, two parameter entry rows are ordered by Index, then SubIndex, then BitOffset.
 * In tree mode, rows at different depths keep the tie.
 */
using System;
using System.Collections;
using CommonNetLib.Common;
using CommonNetLib.Controls.TreeGridCtrl;
using CommonNetLib.Controls.TreeGridCtrl.Classes;

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
    internal class ParameterRowSorter : TreeGridDataRowSorter
    {
        /// <summary>
        /// Returns 0, meaning no ancestor ordering, unless x or y is a TreeGridRowModel with
        /// TreeViewMode set; objects of other types count as not in tree mode.
        /// </summary>
        protected override int CompareAncestors(object x, object y)
        {
            int diff = 0;
            var xx = x as TreeGridRowModel;
            var yy = y as TreeGridRowModel;
            if ((xx != null && xx.TreeViewMode) || (yy != null && yy.TreeViewMode))
            {
                diff = base.CompareAncestors(x, y);
            }
            return diff;
        }

        protected override int CompareItems(object x, object y)
        {
            int diff = base.CompareItems(x, y);
            // The base ordering wins, and the index keys only break its ties; a pair that is not
            // two ParameterEntryRowModel rows stays tied.
            if (diff == 0)
            {
                var item1 = x as ParameterEntryRowModel;
                var item2 = y as ParameterEntryRowModel;
                if (item1 != null && item2 != null)
                {
                    // Only when both rows are in tree mode is the depth check applied; mixed modes
                    // fall back to the flat comparison.
                    if (item1.TreeViewMode && item2.TreeViewMode)
                    {
                        diff = CompareIndexSubIndexInTreeViewMode(item1, item2);
                    }
                    else
                    {
                        diff = CompareIndexSubIndex(item1, item2);
                    }
                }
            }
            return diff;
        }

        private int CompareIndexSubIndex(ParameterEntryRowModel xx, ParameterEntryRowModel yy)
        {
            int diff = 0;
            // Same Index with a SubIndex that IsNumeric rejects on either side falls through both
            // branches, so the rows stay tied at 0.
            if (xx.Index == yy.Index && GenericUtils.IsNumeric(xx.SubIndex) && GenericUtils.IsNumeric(yy.SubIndex))
            {
                diff = CompareSubIndex(xx, yy);
            }
            else if (xx.Index != yy.Index)
            {
                    diff = CompareIndex(xx, yy);
            }
            return diff;
        }

        private int CompareIndexSubIndexInTreeViewMode(ParameterEntryRowModel xx, ParameterEntryRowModel yy)
        {
            int diff = 0;
            if (xx.Index == yy.Index && GenericUtils.IsNumeric(xx.SubIndex) && GenericUtils.IsNumeric(yy.SubIndex))
            {
                diff = CompareSubIndex(xx, yy);
            }
            else if (xx.Index != yy.Index)
            {
                var xxAnc = new ArrayList();
                var yyAnc = new ArrayList();
                xx.GetAncestors(ref xxAnc);
                yy.GetAncestors(ref yyAnc);
                // Rows whose ancestor lists differ in length sit at different depths and stay tied
                // at 0 instead of being ordered by Index.
                if (xxAnc.Count == yyAnc.Count)
                {
                    diff = CompareIndex(xx, yy);
                }
            }
            return diff;
        }

        private int CompareIndex(ParameterEntryRowModel xx, ParameterEntryRowModel yy)
        {
            int retVal;
            if (xx.Index < yy.Index)
            {
                retVal = -1;
            }
            else if (xx.Index > yy.Index)
            {
                retVal = 1;
            }
            else
            {
                retVal = 0;
            }
            return retVal;
        }

        private int CompareSubIndex(ParameterEntryRowModel xx, ParameterEntryRowModel yy)
        {
            int retVal;
            if (xx.SubIndex < yy.SubIndex)
            {
                retVal = -1;
            }
            else if (xx.SubIndex > yy.SubIndex)
            {
                retVal = 1;
            }
            else if (xx.BitOffset < yy.BitOffset)
            {
                retVal = -1;
            }
            else if (xx.BitOffset > yy.BitOffset)
            {
                retVal = 1;
            }
            else
            {
                retVal = 0;
            }
            return retVal;
        }
    }
}
