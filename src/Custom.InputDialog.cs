/*
 * Reads a block's input settings from the simulation case and uses them to shape the plot wizard's
 * input dialog. Each setting is fetched with BatchGet on a path built from the node's path plus an
 * ".Input." suffix. ShowInputDialog is the entry point: it runs InitCurveList, InitDialogSettings
 * and getInputsettingValue, then hosts this control in a modal PlotWizardTemplate window.
 * getInputsettingValue shows or collapses the tree view's section items. The heating-option and
 * valid-phase methods collapse or restore grid rows by matching their Tag text exactly. State
 * shared across methods includes _nodeCxs, the str_inputconfigValue field,
 * strDic_JktHeating_options and the tree view items.
 */
namespace WpfPLBatchSep
{
    using AspenTech.AspenPlus.Infrastructure;
    using AspenTech.AspenPlus.MMControls;
    using AspenTech.AspenCxs;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class Custom : IRibbonPlotWizardType
    {
        #region Method used to remove rows of Coils heating options grid control
        /// <summary>
        /// Method used to remove rows of Coils heating options grid control.
        /// </summary>
        /// <param name="allVariables_table">Store data in grid control.</param>
        private void getCoilsHeatingOption(AspenTech.Engineering.GridControls.DataTable allVariables_table)
        {
            // The `as` cast gives null for anything that is not a CxsNode, and then the method
            // changes no rows at all.
            CxsNode node = _nodeCxs as CxsNode;
            string str_value = null;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string nodePath = node.Path;
                // The setting path is the node path with ".Input.CH_OPT" appended; for a node path
                // "B1" this reads "B1.Input.CH_OPT".
                string str_path = nodePath + ".Input.CH_OPT";
                // BatchGet is called once as a null test and again to read the value. When the
                // attribute is null, CollapseRows_gcCHOptions is not called, so rows keep whatever
                // visibility an earlier call left them in. The default reset does not run in that
                // case.
                if (nodeCase.BatchGet(str_path, "value") != null)
                {
                    // The direct cast requires the returned object to be a string; a value of
                    // another type would throw an InvalidCastException here.
                    str_value = (string)nodeCase.BatchGet(str_path, "value");
                    string CoilHeating_options = "";
                    // The raw option code is translated through strDic_JktHeating_options, the
                    // same dictionary getJacketHeatingOption uses, so coil and jacket codes share
                    // one mapping to display labels.
                    if (strDic_JktHeating_options.ContainsKey(str_value))
                    {
                        CoilHeating_options = strDic_JktHeating_options[str_value];
                    }
                    // The translated label, not the raw code, selects the case in
                    // CollapseRows_gcCHOptions. If a label is changed in the dictionary, the case
                    // strings there must change with it.
                    CollapseRows_gcCHOptions(CoilHeating_options, allVariables_table);
                }
            }
        }
        #endregion

        #region Method used to initialize visibility of Coils heating option grid control
        /// <summary>
        ///  Method used to initialize visibility of Coils heating option grid control.
        /// </summary>
        /// <param name="heatingOption">Variable used to specify the option of heating</param>
        /// <param name="allVariables_table">Store data in grid control.</param>
        private void CollapseRows_gcCHOptions(string heatingOption, AspenTech.Engineering.GridControls.DataTable allVariables_table)
        {
            // Rows.Count - 1 makes this the index of the last row, so the loops that test "i <=
            // rowscount" visit every row. On an empty table it is -1, so no loop body runs.
            int rowscount = allVariables_table.Rows.Count - 1;
            // Only the default branch sets rows Visible; the named options only collapse rows. A
            // row collapsed under one option therefore stays collapsed if a later call picks a
            // different named option on the same table.
            switch (heatingOption)
            {
                // Under this option three rows are hidden: medium mass flow rate, medium inlet
                // temperature and steam mass flow. The "(Medium temperature)" row is left as it
                // was.
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        // Tags are compared as exact, case-sensitive strings including the
                        // parentheses, so "(medium mass flow rate)" would not match.
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    // Each case returns instead of breaking, which ends the method once its loop
                    // has finished.
                    return;
                // LMTD is the reverse of the specified-temperature case for the medium temperature
                // row. It hides that row and steam mass flow, and keeps the medium flow and inlet
                // temperature rows.
                case "LMTD":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    return;
                case "STEAM HEATING":
                    // Steam heating needs a second setting, CH_STEAMLIMT, read from the same node,
                    // to decide which rows to hide.
                    CxsNode node = _nodeCxs as CxsNode;
                    string str_value = null;
                    CxsCase nodeCase = node.Case;
                    string nodePath = node.Path;
                    string str_path = nodePath + ".Input.CH_STEAMLIMT";
                    // If this attribute is null, str_value stays null. The loop below then matches
                    // neither "HEAT" nor "DUTY" and leaves every row unchanged.
                    if (nodeCase.BatchGet(str_path, "value") != null)
                    {
                        str_value = (string)nodeCase.BatchGet(str_path, "value");
                    }
                    for (int i = 0; i <= rowscount; i++)
                    {
                        // The sub-option is tested for every row even though it is the same on
                        // each pass; the outcome depends only on the row's Tag.
                        if (str_value == "HEAT")
                        {
                            // With "HEAT", the three medium rows are hidden and "(Steam mass
                            // flow)" is left visible.
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                              allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                              allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                                continue;
                            }
                        }
                        else if (str_value == "DUTY")
                        {
                            // With "DUTY", steam mass flow is hidden as well, which is the same
                            // four-row set the "SPECIFIED DUTY" case hides.
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                              allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                              allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                              allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    return;
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            continue;
                        }
                    }
                    return;
                // Three boilup and vaporization labels share one branch. It hides the widest set,
                // five rows, adding "(Recirculation rate)" to the four duty rows.
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                   allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                   allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                   allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)" ||
                   allVariables_table.Rows[i].Tag.ToString() == "(Recirculation rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    return;
                default:
                    // This default loop makes every row visible again. Any option string not
                    // listed above lands here, and that includes the empty string passed when the option has no entry
                    // in the dictionary.
                    for (int i = 0; i <= rowscount; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        #endregion

        #region Method used to initialize visibility of valid phases option grid control
        /// <summary>
        /// Method used to initialize visibility of valid phases option grid control.
        /// </summary>
        /// <param name="ValidPhases">Specify the valid phases.</param>
        /// <param name="allVariables_table">Store data in grid control.</param>
        private void CollapseRows_gcValidPhases(string ValidPhases, AspenTech.Engineering.GridControls.DataTable allVariables_table)
        {
            // Same last-index convention as the heating method: the loops use "i <= rowscount",
            // and an empty table runs no iteration.
            int rowscount = allVariables_table.Rows.Count - 1;
            switch (ValidPhases)
            {
                // Liquid-only hides every vapor amount and property row, and every Liquid 1 and
                // Liquid 2 amount row.
                case "Liquid-Only":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Vapor mass)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Vapor moles)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Vapor volume)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Vapor density)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Vapor viscosity)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 moles)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 moles)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 volume)" ||
                           allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 volume)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Vapor mole fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Vapor mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole fractions)")
                        {
                            // Composition rows act as group headers; their GroupingRowsCount child
                            // rows sit directly below them. Collapsing rows i through i +
                            // GroupingRowsCount hides the header together with its group. For
                            // example, a header at index 5 with a count of 3 collapses rows 5, 6,
                            // 7 and 8.
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            if (allVariables_table.Rows[i].GroupingRowsCount > 0)
                            {
                                // j starts at 1 because the header at index i was handled on the
                                // line above. The outer loop still visits those child rows
                                // afterwards, but it changes them only if their own Tags appear in
                                // a list.
                                for (int j = 1; j <= allVariables_table.Rows[i].GroupingRowsCount; j++)
                                {
                                    allVariables_table.Rows[i + j].Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    return;
                // Vapor-Liquid keeps vapor rows and the single-liquid distillate and reflux rows
                // as they were. It hides every row that is split into Liquid 1 and Liquid 2,
                // including their composition groups.
                case "Vapor-Liquid":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 moles)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 moles)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 volume)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 volume)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass reflux rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole fractions)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            if (allVariables_table.Rows[i].GroupingRowsCount > 0)
                            {
                                for (int j = 1; j <= allVariables_table.Rows[i].GroupingRowsCount; j++)
                                {
                                    allVariables_table.Rows[i + j].Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    return;
                // The three liquid-liquid options share one branch. It hides the single-liquid
                // distillate and reflux rows and explicitly shows the Liquid 1 and Liquid 2 rows.
                case "Vapor-Liquid-Liquid":
                case "Vapor-Liquid-LiquidCondenser":
                case "Vapor-Liquid-FreeWaterCondenser":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Mass reflux rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 moles)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 moles)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 volume)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 volume)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass reflux rate)")
                        {
                            // Setting Visible here reverses a collapse done on the same rows by an
                            // earlier Vapor-Liquid or Liquid-Only call.
                            allVariables_table.Rows[i].Visibility = Visibility.Visible;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole fractions)")
                        {
                            // The composition headers and all their grouped child rows are shown
                            // again, using the same index range as the collapsing branches.
                            allVariables_table.Rows[i].Visibility = Visibility.Visible;
                            if (allVariables_table.Rows[i].GroupingRowsCount > 0)
                            {
                                for (int j = 1; j <= allVariables_table.Rows[i].GroupingRowsCount; j++)
                                {
                                    allVariables_table.Rows[i + j].Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                    return;
                // Free water is narrower than the liquid-liquid branch. It restores the Liquid 1
                // flow and composition rows and both liquids' distillate and reflux rows.
                case "Vapor-Liquid-FreeWater":
                    for (int i = 0; i <= rowscount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Mass reflux rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mole flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 distillate mass flow)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 reflux ratio)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mole reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass reflux rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 2 mass reflux rate)")
                        {
                            // Liquid 2 mass flow, mole flow and compositions, and the mass, moles
                            // and volume rows of both liquids, are not in this list. They keep
                            // whatever visibility they already had.
                            allVariables_table.Rows[i].Visibility = Visibility.Visible;
                        }
                        else if (allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mass fractions)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Liquid 1 mole fractions)")
                        {
                            // Only the Liquid 1 composition groups are reopened here; the Liquid 2
                            // groups are left as they were.
                            allVariables_table.Rows[i].Visibility = Visibility.Visible;
                            if (allVariables_table.Rows[i].GroupingRowsCount > 0)
                            {
                                for (int j = 1; j <= allVariables_table.Rows[i].GroupingRowsCount; j++)
                                {
                                    allVariables_table.Rows[i + j].Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                    return;
                default:
                    // Like the default branch for heating options, any phase string not matched
                    // above makes every row visible again, which undoes rows collapsed by an
                    // earlier call.
                    for (int i = 0; i <= rowscount; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        #endregion

        #region Method used to display input dialog.
        /// <summary>
        ///  Method used to display input dialog.
        /// </summary>
        void IRibbonPlotWizardType.ShowInputDialog()
        {
            // getInputsettingValue runs after both init calls, so the tree item visibility it sets
            // is applied last, before the window is built.
            InitCurveList();
            InitDialogSettings();
            getInputsettingValue();
            // The current configuration value is cleared on every opening, before the window
            // exists.
            _currentConfigValue = string.Empty;
            // A new window is built on each call, and this control becomes its content.
            PlotWizardTemplate window = new PlotWizardTemplate();
            window.MinWidth = 400d;
            window.Content = this;
            // The help file name and numeric help id from _help are attached to the window as
            // MMHelp properties, so help requests from inside the dialog resolve against them.
            MMHelp.SetHelpFile(window, _help.GetHelpFileName());
            MMHelp.SetHelpId(window, (int)_help.GetHelpID());
            // The cursor is set to the arrow explicitly, so any other cursor set on the window
            // element beforehand is not used while the dialog is open.
            window.Cursor = Cursors.Arrow;
            try
            {
                window.ShowInTaskbar = true;
                // With manual sizing the window does not grow to fit this control. The user sizes
                // it, but never below the 400-unit MinWidth set above.
                window.SizeToContent = SizeToContent.Manual;
                // ShowDialog blocks until the window closes, so the lines after the try block run
                // only after the user has finished with the dialog.
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                // Exceptions raised during the modal session are logged and shown to the user, and
                // the window is then closed, so the method still reaches the content reset below.
                LogAndDisplayErrorMessage(ex, true);
                window.Close();
            }
            // Clearing Content detaches this control from the window. A WPF element can have only
            // one logical parent, so the next call can host it in a fresh window.
            window.Content = null;
        }
        #endregion

        #region Method used to show the tree's sections that the block's input settings give it.
        /// <summary>
        /// Method used to show the tree's sections that the block's input settings give it.
        /// </summary>
        private void getInputsettingValue()
        {
            // The `as` cast yields null for other node types; then no tree item is touched and the
            // dialog keeps its earlier visibility.
            CxsNode node = _nodeCxs as CxsNode;
            string str_condenser = null;
            string str_refluxdrum = null;
            string str_heatingtype = null;
            // These flags default to 0, so a missing attribute counts as off and its tree item is
            // collapsed.
            int iJktHeat = 0;
            int iJktCool = 0;
            int iCoilsHeat = 0;
            int iCoilsCool = 0;
            int iExHeat = 0;
            int iExCool = 0;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string nodePath = node.Path;
                // The CONFIG setting picks the branch: "POT" and "COLUMN" each get their own
                // rules, and any other value changes no tree item.
                string str_ConFig = nodePath + ".Input.CONFIG";
                if (nodeCase.BatchGet(str_ConFig, "value") != null)
                {
                    // str_inputconfigValue is a field, so when CONFIG returns null the value from
                    // a previous call is kept rather than cleared.
                    str_inputconfigValue = (string)nodeCase.BatchGet(str_ConFig, "value");
                }
                // Trimming and upper-casing make the match tolerant of spacing and case; " pot "
                // becomes "POT" and takes the pot branch.
                str_inputconfigValue = str_inputconfigValue.Trim();
                str_inputconfigValue = str_inputconfigValue.ToUpper();
                if (!string.IsNullOrEmpty(str_ConFig) && str_inputconfigValue == "POT")
                {
                    // The loop body sets the same five items on every pass, so the effect equals a
                    // single pass. With fewer than two tree items the body never runs and those
                    // items keep their state.
                    for (int i = 1; i < CategoriesTreeView.Items.Count; i++)
                    {
                        CondenserTVI.Visibility = Visibility.Collapsed;
                        StageTVI.Visibility = Visibility.Collapsed;
                        DistillateReceiversTVI.Visibility = Visibility.Collapsed;
                        RefluxDrumTVI.Visibility = Visibility.Collapsed;
                        RefluxSplitterTVI.Visibility = Visibility.Collapsed;
                    }
                    // H_TRANS_MODE "SHORTCUT" hides all six heating and cooling items. Any other
                    // value, including a null attribute, falls through to per-item flags.
                    string str_heattr = nodePath + ".Input.H_TRANS_MODE";
                    if (nodeCase.BatchGet(str_heattr, "value") != null)
                    {
                        str_heatingtype = (string)nodeCase.BatchGet(str_heattr, "value");
                    }
                    if (!string.IsNullOrEmpty(str_heattr) && str_heatingtype == "SHORTCUT")
                    {
                        JacketHeatingTVI.Visibility = Visibility.Collapsed;
                        JacketCoolingTVI.Visibility = Visibility.Collapsed;
                        CoilsHeatingTVI.Visibility = Visibility.Collapsed;
                        CoilsCoolingTVI.Visibility = Visibility.Collapsed;
                        ExchangerHeatingTVI.Visibility = Visibility.Collapsed;
                        ExchangerCoolingTVI.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // Each flag is read by casting to int, which requires the attribute to be
                        // a boxed int. A value of 1 shows the matching tree item, and 0 or a
                        // missing value collapses it.
                        string JktHeat = nodePath + ".Input.JA_HEATING";
                        if (nodeCase.BatchGet(JktHeat, "value") != null)
                        {
                            iJktHeat = (int)nodeCase.BatchGet(JktHeat, "value");
                        }
                        if (iJktHeat == 1)
                        {
                            JacketHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            JacketHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        // Same pattern for jacket cooling: the flag variable stays 0 unless the
                        // attribute is present, so a missing setting hides the item.
                        string JktHeatCool = nodePath + ".Input.JA_COOLING";
                        if (nodeCase.BatchGet(JktHeatCool, "value") != null)
                        {
                            iJktCool = (int)nodeCase.BatchGet(JktHeatCool, "value");
                        }
                        if (iJktCool == 1)
                        {
                            JacketCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            JacketCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                        // The coil heating flag controls only the tree item's visibility. The rows
                        // inside that section are filtered separately by getCoilsHeatingOption.
                        string str_ch = nodePath + ".Input.COILSHEATING";
                        if (nodeCase.BatchGet(str_ch, "value") != null)
                        {
                            iCoilsHeat = (int)nodeCase.BatchGet(str_ch, "value");
                        }
                        if (iCoilsHeat == 1)
                        {
                            CoilsHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CoilsHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_chcooling = nodePath + ".Input.COILSCOOLING";
                        if (nodeCase.BatchGet(str_chcooling, "value") != null)
                        {
                            iCoilsCool = (int)nodeCase.BatchGet(str_chcooling, "value");
                        }
                        if (iCoilsCool == 1)
                        {
                            CoilsCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CoilsCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                        // External exchanger heating and cooling follow the same 1-shows,
                        // otherwise-hides rule as the jacket and coil flags above.
                        string str_extHX_heat = nodePath + ".Input.EXTHXHEATING";
                        if (nodeCase.BatchGet(str_extHX_heat, "value") != null)
                        {
                            iExHeat = (int)nodeCase.BatchGet(str_extHX_heat, "value");
                        }
                        if (iExHeat == 1)
                        {
                            ExchangerHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ExchangerHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_extHX_heat_cool = nodePath + ".Input.EXTHXCOOLING";
                        if (nodeCase.BatchGet(str_extHX_heat_cool, "value") != null)
                        {
                            iExCool = (int)nodeCase.BatchGet(str_extHX_heat_cool, "value");
                        }
                        if (iExCool == 1)
                        {
                            ExchangerCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ExchangerCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                    }
                    string str_sdr = nodePath + ".Input.SDRECV_STRM";
                    // For a pot the side draw node depends on whether SDRECV_STRM has children.
                    // A null result hides the node.
                    var val_childtree = nodeCase.BatchGet(str_sdr, "has_children");
                    // Writing "1" on the left with ?.ToString() means a null result compares as
                    // false and hides the item instead of throwing.
                    if ("1" == val_childtree?.ToString())
                    {
                        SideDrawReceiverTVI.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        SideDrawReceiverTVI.Visibility = Visibility.Collapsed;
                    }
                }
                else if (!string.IsNullOrEmpty(str_ConFig) && str_inputconfigValue == "COLUMN")
                {
                    // In the column branch, a CONDENSER value of exactly "PARTIAL2" shows the
                    // second condenser item; any other value or a null attribute hides it.
                    string str_condenserPath = nodePath + ".Input.CONDENSER";
                    if (nodeCase.BatchGet(str_condenserPath, "value") != null)
                    {
                        str_condenser = (string)nodeCase.BatchGet(str_condenserPath, "value");
                    }
                    if (str_condenser == "PARTIAL2")
                    {
                        SecondCondenserTVI.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        SecondCondenserTVI.Visibility = Visibility.Collapsed;
                    }
                    string str_refluxdrumPath = nodePath + ".Input.REFLUXDRUM";
                    if (nodeCase.BatchGet(str_refluxdrumPath, "value") != null)
                    {
                        str_refluxdrum = (string)nodeCase.BatchGet(str_refluxdrumPath, "value");
                    }
                    // The reflux drum item is shown only when REFLUXDRUM is exactly "YES"; the
                    // comparison is case-sensitive, unlike the CONFIG match.
                    if (str_refluxdrum == "YES")
                    {
                        RefluxDrumTVI.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        RefluxDrumTVI.Visibility = Visibility.Collapsed;
                    }
                    // The heat-transfer handling repeats the pot branch: SHORTCUT hides all six
                    // items, otherwise each flag decides its own item.
                    string str_heattr = nodePath + ".Input.H_TRANS_MODE";
                    if (nodeCase.BatchGet(str_heattr, "value") != null)
                    {
                        str_heatingtype = (string)nodeCase.BatchGet(str_heattr, "value");
                    }
                    if (!string.IsNullOrEmpty(str_heattr) && str_heatingtype == "SHORTCUT")
                    {
                        JacketHeatingTVI.Visibility = Visibility.Collapsed;
                        JacketCoolingTVI.Visibility = Visibility.Collapsed;
                        CoilsHeatingTVI.Visibility = Visibility.Collapsed;
                        CoilsCoolingTVI.Visibility = Visibility.Collapsed;
                        ExchangerHeatingTVI.Visibility = Visibility.Collapsed;
                        ExchangerCoolingTVI.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        string JktHeat = nodePath + ".Input.JA_HEATING";
                        if (nodeCase.BatchGet(JktHeat, "value") != null)
                        {
                            iJktHeat = (int)nodeCase.BatchGet(JktHeat, "value");
                        }
                        if (iJktHeat == 1)
                        {
                            JacketHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            JacketHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        string JktHeatCool = nodePath + ".Input.JA_COOLING";
                        if (nodeCase.BatchGet(JktHeatCool, "value") != null)
                        {
                            iJktCool = (int)nodeCase.BatchGet(JktHeatCool, "value");
                        }
                        if (iJktCool == 1)
                        {
                            JacketCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            JacketCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_ch = nodePath + ".Input.COILSHEATING";
                        if (nodeCase.BatchGet(str_ch, "value") != null)
                        {
                            iCoilsHeat = (int)nodeCase.BatchGet(str_ch, "value");
                        }
                        if (iCoilsHeat == 1)
                        {
                            CoilsHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CoilsHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_chcooling = nodePath + ".Input.COILSCOOLING";
                        if (nodeCase.BatchGet(str_chcooling, "value") != null)
                        {
                            iCoilsCool = (int)nodeCase.BatchGet(str_chcooling, "value");
                        }
                        if (iCoilsCool == 1)
                        {
                            CoilsCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CoilsCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_extHX_heat = nodePath + ".Input.EXTHXHEATING";
                        if (nodeCase.BatchGet(str_extHX_heat, "value") != null)
                        {
                            iExHeat = (int)nodeCase.BatchGet(str_extHX_heat, "value");
                        }
                        if (iExHeat == 1)
                        {
                            ExchangerHeatingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ExchangerHeatingTVI.Visibility = Visibility.Collapsed;
                        }
                        string str_extHX_heat_cool = nodePath + ".Input.EXTHXCOOLING";
                        if (nodeCase.BatchGet(str_extHX_heat_cool, "value") != null)
                        {
                            iExCool = (int)nodeCase.BatchGet(str_extHX_heat_cool, "value");
                        }
                        if (iExCool == 1)
                        {
                            ExchangerCoolingTVI.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ExchangerCoolingTVI.Visibility = Visibility.Collapsed;
                        }
                    }
                    string str_side_product_value = nodePath + ".Input.SDRECV_STRM";
                    // For a column the side draw node depends on the "option_list" attribute
                    // rather than "has_children". An empty or null list hides the node.
                    var val_childtree = nodeCase.BatchGet(str_side_product_value, "option_list");
                    // The option list is turned into a string and tested for emptiness, so a
                    // returned object whose ToString is empty also hides the node.
                    if (string.IsNullOrEmpty(val_childtree?.ToString()))
                    {
                        SideDrawReceiverTVI.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        SideDrawReceiverTVI.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        #endregion

        #region Method used to remove rows of Jacket heating options grid control
        /// <summary>
        /// Method used to remove rows of Jacket heating options grid control.
        /// </summary>
        /// <param name="allVariables_table">Store data in grid control.</param>
        private void getJacketHeatingOption(AspenTech.Engineering.GridControls.DataTable allVariables_table)
        {
            // This is the jacket counterpart of getCoilsHeatingOption. It reads JH_OPT instead of
            // CH_OPT and passes the translated label to CollapseRows_gcJHOptions.
            CxsNode node = _nodeCxs as CxsNode;
            string str_value = null;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string nodePath = node.Path;
                string str_path = nodePath + ".Input.JH_OPT";
                // A null JH_OPT attribute skips the row update entirely, so the grid keeps its
                // previous visibility.
                if (nodeCase.BatchGet(str_path, "value") != null)
                {
                    str_value = (string)nodeCase.BatchGet(str_path, "value");
                    string JacketHeating_options = "";
                    // An unmapped code leaves the label as the empty string, and that empty label
                    // is what gets passed on.
                    if (strDic_JktHeating_options.ContainsKey(str_value))
                    {
                        JacketHeating_options = strDic_JktHeating_options[str_value];
                    }
                    CollapseRows_gcJHOptions(JacketHeating_options, allVariables_table);
                }
            }
        }
        #endregion
    }
}
