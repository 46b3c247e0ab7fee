/*
 * Drives the custom time plot dialog. SetControls must run first: it fills the phase and basis
 * radio button lists. The config-string methods and UpdateWizardData use positions in those lists.
 * SaveConfigValue writes the checked and enabled buttons and the curve selection as
 * semicolon-separated key=value fields, and RestoreConfigValue reads them back strictly by
 * position. OK and Done turn the checked phase and basis into a variable name before closing
 * through _help with true, while Cancel clears the result and closes with false. The
 * variable-selection handlers move rows from gcVariables into obCollection_SelVars, hiding each
 * source row on add and showing it again on remove.
 */
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.Engineering.GridControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using WpfPLControls;
using AspenTech.AspenPlus.MMControls;
using AspenTech.Engineering.GridControls.EventArgs;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Custom time plot: setting up, saving and restoring the dialog, OK and Cancel, and the
    /// dialog's event handlers.
    /// </summary>
    public partial class Custom : UserControl, IRibbonPlotWizardType
    {
        #region Set

        /// <summary>
        /// The four entries of _strTitle and _strYTitle follow the phase order Vapor, Liquid, 1st
        /// liquid, 2nd liquid, and _strTBasis and _strYAxisTitle follow Mole then Mass, so one
        /// index picks the same phase or basis in every table.
        /// </summary>
        private void SetVariables()
        {
            //Create Variable Names
            _varNames = new string[,] { {"Y","X","X1","X2"},
                                          {"YM","XM","XM1","XM2"} };

            //Initial Title
            _strTitle = new string[] {
                WpfPLBatchSepResources.Composition_Title_VaporA + " " + WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_LiquidA + " "+ WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_1stLiquidA + " "+ WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_2ndLiquidA + " "+ WpfPLBatchSepResources.Profile};

            //Flow Basis
            _strTBasis = new string[] { WpfPLBatchSepResources.Mole, WpfPLBatchSepResources.Mass };

            //Yaxis Title
            _strYTitle = new string[] { "Y", "X", "X1", "X2" };

            //Yaxis Mole/Mass Title
            _strYAxisTitle = new string[] { WpfPLBatchSepResources.Composition_Title_Mole, WpfPLBatchSepResources.Composition_Title_Mass };

        }

        /// <summary>
        /// The order of the Add calls fixes the indexes written to and read from the config string,
        /// so reordering them changes what a saved string means.
        /// </summary>
        private void SetControls()
        {
            //Initial Radio Buttons List
            _phaseRadBtnList = new List<RadioButton>();
            _phaseRadBtnList.Add(radBtnVapor);
            _phaseRadBtnList.Add(radBtnLiquid);
            _phaseRadBtnList.Add(radBtn1stLiquid);
            _phaseRadBtnList.Add(radBtn2ndLiquid);

            // Every phase button starts disabled and unchecked; RestoreConfigValue enables only
            // those listed in the saved PhaseEnable field, while the basis buttons are not reset
            // here.
            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                _phaseRadBtnList[i].IsEnabled = false;
                _phaseRadBtnList[i].IsChecked = false;
            }
            //Initial Radio Buttons List
            _basisRadBtnList = new List<RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);
        }

        #endregion

        #region Save and Restore

        /// <summary>
        /// Builds, for example,
        /// "PhaseOption=1;PhaseEnable=0,1;BasisOption=0;BasisEnable=0,1;CompSelection=A,B;CheckAll=False;"
        /// with fields in the exact order RestoreConfigValue reads them.
        /// </summary>
        private string SaveConfigValue()
        {
            string strMParams = string.Empty;

            StringBuilder sb = new StringBuilder();

            //Phase flags
            sb.Append("PhaseOption=");
            // Only the first checked button is written; if none is checked, the value after '=' is
            // left empty.
            for (int index = 0; index < _phaseRadBtnList.Count; index++)
            {
                if (_phaseRadBtnList[index].IsChecked == true)
                {
                    sb.Append(index.ToString());
                    break;
                }
            }
            sb.Append(";");

            sb.Append("PhaseEnable=");
            int icount = 0;
            // icount puts a comma only between entries, so enabled buttons 0 and 2 give "0,2".
            for (int index = 0; index < _phaseRadBtnList.Count; index++)
            {
                if (_phaseRadBtnList[index].IsEnabled == true)
                {
                    if (icount > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(index.ToString());
                    icount += 1;
                }
            }
            sb.Append(";");

            //Basis Flow
            sb.Append("BasisOption=");

            for (int index = 0; index < _basisRadBtnList.Count; index++)
            {
                if (_basisRadBtnList[index].IsChecked == true)
                {
                    sb.Append(index.ToString());
                    break;
                }
            }
            sb.Append(";");

            sb.Append("BasisEnable=");

            icount = 0;
            for (int index = 0; index < _basisRadBtnList.Count; index++)
            {
                if (_basisRadBtnList[index].IsEnabled == true)
                {
                    if (icount > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(index.ToString());
                    icount += 1;
                }
            }
            sb.Append(";");

            //Component Names
            sb.Append("CompSelection=");

            // Curve names are joined with commas, and RestoreConfigValue splits them on ',' again.
            var compNames = new List<string>(CurveList.GetSelectedCurves());
            int Count = compNames.Count;

            for (int i = 0; i < Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                string cname = compNames[i];
                sb.Append(cname);
            }

            sb.Append(";");

            sb.Append("CheckAll=");
            // A bool appends as "True" or "False", which Convert.ToBoolean reads back on restore.
            sb.Append(CurveList.IsCheckAll);

            sb.Append(";");

            strMParams = sb.ToString();
            return strMParams;
        }

        /// <summary>
        /// Fields are taken by their position j from 0 to 5 and the key before '=' is ignored, so
        /// the string must keep SaveConfigValue's order. A segment without '=' is used whole, since
        /// IndexOf gives -1. An empty or non-numeric index makes Convert.ToInt16 throw, and an
        /// index past the list ends throws when the list is indexed.
        /// </summary>
        private void RestoreConfigValue(string ConfigString)
        {
            IHNode node = null;
            string[] strs = ConfigString.Split(';');
            // Phase flags
            int j = 0;
            string sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);
            Int16 phaseOption = Convert.ToInt16(sValue);
            _phaseRadBtnList[phaseOption].IsChecked = true;
            // Looks up the mole-basis variable of the saved phase; for example, phaseOption 1
            // gives "X". The curve names below come from this node.
            node = _context.FindNode(_varNames[0, phaseOption]);

            j += 1;
            sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);
            string[] splits = sValue.Split(',');
            foreach (string s in splits)
            {
                // Restore only turns buttons on; a phase button missing from the list stays
                // disabled as SetControls left it.
                _phaseRadBtnList[Convert.ToInt16(s)].IsEnabled = true;
            }

            j += 1;
            sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);
            _basisRadBtnList[Convert.ToInt16(sValue)].IsChecked = true;

            j += 1;
            sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);
            string[] strsplits = sValue.Split(',');
            foreach (string s in strsplits)
            {
                _basisRadBtnList[Convert.ToInt16(s)].IsEnabled = true;
            }
            j += 1;
            sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);

            string[] allCurvenames = sValue.Split(',');
            var namelist = new List<string>();
            // The curve list is replaced only when the node and its first element have children;
            // otherwise the saved selection is applied to the curves already shown.
            if ((node != null) && (node.Elements.Count > 0))
            {
                IHNodeCol subnodes = node.Elements[0].Elements;
                if ((subnodes != null) && (subnodes.Count > 0))
                {
                    for (int index = 0; index < subnodes.Count; index++)
                    {
                        string strLabel = subnodes.get_Label(IncludeHidden: false, index: index);
                        namelist.Add(strLabel);
                    }
                    // CheckAll is cleared before new curves are set, and its saved value is put
                    // back as the last step.
                    CurveList.IsCheckAll = false;
                    CurveList.SetCurves(namelist.ToArray());
                }
            }
            var selectedNames = new List<string>();
            // An empty CompSelection field splits into a single empty name, which is passed on as
            // it is.
            foreach (string s in allCurvenames)
            {
                selectedNames.Add(s);
            }
            CurveList.SetSelectedCurves(selectedNames.ToArray());

            j += 1;
            sValue = strs[j].Substring(strs[j].IndexOf('=') + 1);
            CurveList.IsCheckAll = Convert.ToBoolean(sValue);
        }

        #endregion

        #region OK and Cancel

        /// <summary>
        /// Keeps the checked phase and basis and the selected curves for GetTimeConfig. Rows of
        /// _varNames are the basis and columns the phase, in the order of the radio button lists.
        /// </summary>
        public void UpdateWizardData()
        {
            // A phase and a basis must both be checked; if not, the index stays -1 and reading
            // _varNames below throws.
            int iPhase = -1;
            string sPhase = string.Empty;
            for (int k = 0; k < _phaseRadBtnList.Count; ++k)
            {
                if (_phaseRadBtnList[k].IsChecked == true)
                {
                    iPhase = k;
                    sPhase = _strTitle[k];
                    break;
                }
            }
            _sTitle = sPhase;

            int iBase = -1;
            string sBase = string.Empty;
            for (int k = 0; k < _basisRadBtnList.Count; ++k)
            {
                if (_basisRadBtnList[k].IsChecked == true)
                {
                    iBase = k;
                    sBase = _strTBasis[k];
                    break;
                }
            }
            _sTitleID = sBase;

            // For example, Mass (iBase 1) with 1st liquid (iPhase 2) gives "XM1".
            string sVName = _varNames[iBase, iPhase];
            if (sVName != "")
            {
                _VarName = sVName;
                // Cleared first, so the selected curves replace the earlier list rather than
                // adding to it.
                _selectedCurves.Clear();
                _selectedCurves.AddRange(CurveList.GetSelectedCurves());
            }
        }

        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // UpdateWizardData must run before GetTimeConfig so the config is built from the
            // current phase, basis and curves.
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();
            _help.CloseForm(this, true);
        }

        /// <summary>
        /// Besides enabling OK only when at least one curve is selected, this keeps IsCheckAll true
        /// exactly when every curve is selected.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            int numSelectedCurves = CurveList.GetSelectedCurves().Count();
            if (numSelectedCurves == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else
            {
                // The selection is captured before IsCheckAll is cleared and applied again
                // afterwards, so the checked curves survive the change.
                var names = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(names);
            }
            e.CanExecute = numSelectedCurves != 0;
        }

        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The config and titles are cleared so that a cancelled dialog hands back empty
            // values; CloseForm gets false.
            _currentConfigValue = string.Empty;
            _sYAxisName = string.Empty;
            _sTitle = string.Empty;
            _help.CloseForm(this, false);
        }

        #endregion

        #region Events for SelectVariables

        /// <summary>
        /// Each selected row expands through BuildSelectedVariables for the current tree item. A
        /// variable whose SelectedVariables value is already in obCollection_SelVars is skipped, so
        /// adding twice makes no duplicates.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (DataRow currentSelectedRow in gcVariables.SelectedRows)
            {
                //build a list of selected variable list (SELVARS object from the current local selected row)
                foreach (Selected_variablelist selectedVariable in BuildSelectedVariables(currentSelectedRow, CategoriesTreeView.SelectedItem as TreeViewItem))
                {
                    //check after building a list, whether for this perticular local row, there are multiple Profile variables added and check for any duplicates
                    if (!(obCollection_SelVars.Any(obj => obj.SelectedVariables == selectedVariable.SelectedVariables)))
                        obCollection_SelVars.Add(selectedVariable);
                }

                // Rows without grouped children are hidden once added; RemoveButton_Click makes
                // them visible again by matching row Tag to dataGridrowTag.
                if (currentSelectedRow.GroupingRowsCount <= 0)
                    currentSelectedRow.Visibility = Visibility.Collapsed;
            }
            //bind the observable collection if not done already
            if (SelectedVariablesDataGrid.ItemsSource == null)
            {
                // The collection is bound once, and later adds and removes show up through the
                // same binding.
                SelectedVariablesDataGrid.ItemsSource = obCollection_SelVars;
            }
            SelectedVariablesDataGrid.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            DoneButton.IsEnabled = true;
        }

        /// <summary>
        /// Removing an item also makes its source rows visible again, matched through
        /// dataGridrowTag, so they can be re-added.
        /// </summary>
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            //If there are no items in list or there are no selected items to delete, then return back
            if (SelectedVariablesDataGrid == null || SelectedVariablesDataGrid.SelectedItem == null || gcVariables == null)
                return;
            //capture the seleted items from the Selectd variables datagrid
            System.Collections.IList selectedItems = SelectedVariablesDataGrid.SelectedItems;

            //here we make the local system variables visible in the 'variables datagrid' so that they can be added again.
            foreach (Selected_variablelist item in selectedItems)
                foreach (DataRow dataRow in gcVariables.DataSource.Rows.Where((DataRow j) => j.Tag.Equals(item.dataGridrowTag)))
                    dataRow.Visibility = Visibility.Visible;

            //reset selected variables data grid
            while (selectedItems.Count > 0)
            {
                // The grid is bound to obCollection_SelVars, so each removal also drops the item
                // from selectedItems and the loop ends. The source rows are shown again first,
                // while selectedItems still holds them.
                obCollection_SelVars.Remove((Selected_variablelist)selectedItems[0]);
            }

            SelectedVariablesDataGrid.ItemsSource = obCollection_SelVars;
            if (SelectedVariablesDataGrid.Items.Count == 0)
            {
                // With nothing left to keep, Done is disabled until something is added again.
                DoneButton.IsEnabled = false;
            }
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            // Done also sets _ifDonebutton, which CategoriesTreeView_SelectedItemChanged sets back
            // to false; otherwise it follows the same order as OK.
            _ifDonebutton = true;
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();
            _help.CloseForm(this, true);
        }

        private void gcVariables_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes the first column to the grid width less 45 pixels; the null checks skip this
            // while the inner DataGrid or its columns are not there.
            var dataColumn = ((DataGrid)gcVariables.DataGridControlInstance)?.Columns?.FirstOrDefault();
            if (dataColumn != null)
                dataColumn.Width = gcVariables.ActualWidth - 45;
        }

        private void gcVariables_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (gcVariables == null)
            {
                return;
            }
            if ((gcVariables.SelectedCells == null) || gcVariables.SelectedRows.Count() == 0)
            {
                AddButton.IsEnabled = false;
                return;
            }
            // Add is enabled only when every selected row passes Isrow_notParent; the empty case
            // has already returned above.
            var checkfamilyrows = gcVariables.SelectedRows.All((DataRow row) =>
                {
                    return (Isrow_notParent(row));
                }
            );

            AddButton.IsEnabled = checkfamilyrows;
        }

        private void gcVariables_CellValueQueried(object sender, CellValueQueriedEventArgs e)
        {
            // Row tags must be Tuple<string>. A name with exactly one dot is cut to the part after
            // it, so "A.B" becomes "B", while "A.B.C" stays whole.
            string str = (e.Row.Tag as Tuple<string>).Item1;
            if (str.Count((char cdot) => cdot == '.') == 1)
                str = str.Substring(str.LastIndexOf('.') + 1);

            if (e.Column.Header == WpfPLBatchSepResources.Variables)
            {
                // The three duty names all show the single _strDuty label in the Variables column.
                if (str.Equals(_strHCDuty) || str.Equals(_strHDuty) || str.Equals(_strCDuty))
                    e.Data = DataRow.CreateDataCell(_strDuty, false, null, CellUIType.TextBox);
                else
                    e.Data = DataRow.CreateDataCell(str, false, null, CellUIType.TextBox);
            }
        }

        private void gcObjects_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }

        private void ObjectsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void AllVariablesDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AllVariablesDataGrid.SelectedItem == null)
            {
                AddButton.IsEnabled = false;
                return;
            }
            AddButton.IsEnabled = true;
        }

        private void AllVariablesDataGridCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A double click adds the row as if Add were pressed.
            if (e.ClickCount == 2)
            {
                AddButton_Click(sender, e);
            }
        }

        private void SelectedVariablesDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedVariablesDataGrid.SelectedItem == null)
            {
                RemoveButton.IsEnabled = false;
                return;
            }
            RemoveButton.IsEnabled = true;
        }

        private void SelectedVariablesDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var firstColumn = SelectedVariablesDataGrid.Columns.FirstOrDefault();
            // Sizes the first column to the grid width less 3 pixels.
            if (firstColumn != null)
                firstColumn.Width = new DataGridLength(SelectedVariablesDataGrid.ActualWidth - 3, DataGridLengthUnitType.Pixel);
        }

        private void SelectedVariablesDataGridCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                RemoveButton_Click(sender, e);
            }
        }

        private void PhysicalTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void StagesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ReceiverComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void SideDrawReceiverComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void CB_Stages_DropDownClosed(object sender, EventArgs e)
        {
            // Closing any of the four drop-downs reloads the variable grid for the new choice.
            gc_ReloadVariables();
        }

        private void CB_Receiver_DropDownClosed(object sender, EventArgs e)
        {
            gc_ReloadVariables();
        }

        private void CB_SideDrawReceiver_DropDownClosed(object sender, EventArgs e)
        {
            gc_ReloadVariables();
        }

        private void CB_FeedNames_DropDownClosed(object sender, EventArgs e)
        {
            gc_ReloadVariables();
        }

        private void CategoriesTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Picking a new category clears the Done flag, then reloads the variables once the
            // tree and objects grid exist.
            _ifDonebutton = false;
            if (CategoriesTreeView == null || ObjectsDataGrid == null)
                return;

            LoadVariablestoGridControl();
        }

        /// <summary>
        /// A given newWidth replaces the column width; otherwise delta is added to it. RefreshData
        /// runs even when no column is found.
        /// </summary>
        private void UpdateVariableDescriptionColumnWidth(double delta, double? newWidth = null)
        {
            if (gcVariables == null)
                return;
            DataColumn varDescCol = GetVariableDescriptionColumn();
            if (varDescCol != null && varDescCol.Width != null)
            {
                if (newWidth != null)
                    varDescCol.Width = newWidth;
                else
                    varDescCol.Width = varDescCol.Width + delta;
            }
            gcVariables.RefreshData();
        }

        private DataColumn GetVariableDescriptionColumn()
        {
            if (gcVariables == null)
                return null;
            var dataTable = gcVariables.DataSource;
            if (dataTable == null || dataTable.Columns == null || dataTable.Columns.Count() == 0)
            {
                return null;
            }
            // The description column is taken to be the last column of the data source; null comes
            // back when there is no grid, table or column.
            return dataTable.Columns.Last();
        }

        #endregion
    }
}
