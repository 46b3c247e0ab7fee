/*
 * Builds the one-column, read-only variable table for the custom plot grid from a list of
 * variables. A variable with no children becomes one row tagged with its name. A variable with
 * children goes through AddRows_TochildVariables, which adds a grouping parent row and then one
 * row per child. Once all rows exist, phase selection runs on the table, followed by the option
 * step that matches the selected category tree item. Isrow_notParent separates leaf and child rows
 * from grouping parents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.Engineering.GridControls;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Custom time plot: the variable grid's table, built from the variable list.
    /// </summary>
    public partial class Custom : UserControl, INotifyPropertyChanged, IRibbonPlotWizardType
    {
        DataTable CreateGridControl_Variables(List<Variablelist> entire_vlist, int count)
        {
            // The selected category decides which heating or cooling option step runs after the
            // rows are built.
            TreeViewItem item = CategoriesTreeView.SelectedItem as TreeViewItem;
            var layout = new List<DataColumn> { new DataColumn(WpfPLBatchSepResources.Variables) { Width = 400,MinWidth=200, IsReadOnly = true } };
            int l = 0;
            var table1 = new DataTable(layout);
            foreach (Variablelist var in entire_vlist)
            {                
                if (var.childnode.Count > 0)
                {
                    // IndexOf returns the first equal entry, so a repeated entry maps to its first
                    // position; the helper reads that index from the entire_variableList field.
                    l = entire_vlist.IndexOf(var);
                    int q = 0;
                    AddRows_TochildVariables(table1, ref q, l);
                }
                else
                {
                    l = entire_vlist.IndexOf(var);
                    table1.Rows.Add(new DataRow(layout) { Tag = new Tuple<string>(entire_vlist[l].VariablesName) });
                }

            }
            getValidPhases_selection(table1);
            if ( item == JacketHeatingTVI)
                getJacketHeatingOption(table1);
            if (item == JacketCoolingTVI)
                getJacketCoolingOption(table1);
            if (item == CoilsHeatingTVI)
                getCoilsHeatingOption(table1);
            if (item == CoilsCoolingTVI)
                getCoilsCoolingOption(table1);
            if (item == ExchangerHeatingTVI)
                getEXHXHeatingOption(table1);
            if (item == ExchangerCoolingTVI)
                getEXHXCoolingOption(table1);
            return table1;
        }
        void AddRows_TochildVariables(DataTable tableofVariables, ref int sub_childcount, int parentindex)
        {
            sub_childcount++;

            // For a variable T with children A and B, this adds rows T, T.A and T.B, and row T
            // gets GroupingRowsCount 2.
            var row = new DataRow(tableofVariables.Columns) { Tag = new Tuple<string>(entire_variableList[parentindex].VariablesName) };
            tableofVariables.Rows.Add(row);
            if (entire_variableList[parentindex] != null)
            {
                // additional child loop starts here
                for (int labcnt = 0; labcnt < entire_variableList[parentindex].childnode.Count; labcnt++)
                {
                    var row_ = new DataRow(tableofVariables.Columns) { Tag = new Tuple<string>(entire_variableList[parentindex].VariablesName + "." + entire_variableList[parentindex].childnode[labcnt].ToString()) };
                    tableofVariables.Rows.Add(row_);
                }
                // The children were just added right after the parent, so this count marks them as
                // the parent's group.
                row.GroupingRowsCount = entire_variableList[parentindex].childnode.Count; // how many childrows under this parent
                if (entire_variableList[parentindex].childnode.Count > 0)
                    row.GroupingState = RowGroupingState.Expanded;
                else
                    row.GroupingState = RowGroupingState.None;
                sub_childcount = entire_variableList[parentindex].childnode.Count;
            }
        }


        bool Isrow_notParent(DataRow row)
        {
            // A positive child count marks a parent, and a null Tag marks a non-variable row, so
            // both return false; a child such as T.A returns true.
            if (row.GroupingRowsCount > 0 || row.Tag == null)
                return false;
            return true;
        }
    }
}
