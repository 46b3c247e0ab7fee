/*
 * Supports the custom time-plot page, a WPF UserControl that also acts as a ribbon plot wizard
 * type. InitializeComponent builds the whole page in code as six grid columns, holding the phase
 * and basis choices, the category tree, the object grids, the ID combos with the variable grid,
 * the add and remove buttons, the selected-variable grid and the curve selector. When the stage
 * node is chosen, gc_RefreshVariables rebuilds entire_variableList, including one child row per
 * component for per-component variables. It then rebinds gcVariables using the row count kept in
 * countof_allVariablesList. BuildSelectedVariables turns one chosen grid row into
 * Selected_variablelist entries whose IDs combine the tree header, the index currently shown in
 * the matching combo, and the variable name. Static fields carry values across every instance of
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;

using System.Windows.Threading;

using AspenTech.AspenPlus.Infrastructure;
using AspenTech.Engineering.GridControls;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenPlus.MMControls;
using AspenTech.AspenCxs;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Custom time plot: its fields, the variable list classes, the selected variables and the
    /// dialog's controls.
    /// </summary>
    public partial class Custom : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Static fields are shared by every instance of this page, so any value one wizard leaves
        /// here is still seen by the next.
        /// </summary>
        public static string _strHCDuty = WpfPLBatchSepResources.CustomPlot_Vars_HCDuty;
        /// <summary>
        /// Set once, when the class is first used, from the resource strings.
        /// BuildSelectedVariables compares row-tag text against these to detect duty variables.
        /// </summary>
        private static string _strCDuty = WpfPLBatchSepResources.CustomPlot_Vars_CDuty;
        private static string _strHDuty = WpfPLBatchSepResources.CustomPlot_Vars_HDuty;
        /// <summary>
        /// Static, so the feed-stage path is shared across all wizard instances rather than held
        /// per page.
        /// </summary>
        private static string _pathTofeedStages = null;
        public static string str_inputconfigValue = null;
        /// <summary>
        /// Holds the total row count (parent variables plus their per-component children) that is
        /// passed to CreateGridControl_Variables.
        /// </summary>
        public static int countof_allVariablesList = 0;
        /// <summary>
        /// Handed to the MMOkCancelControl in InitializeComponent, so every instance's OK and
        /// Cancel buttons raise these same two command objects.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();
        #endregion
        #region Helper Classes

        /// <summary>
        /// Holds what we display in the right DataGrid.
        /// </summary>
        public class Variablelist
        {
            /// <summary>
            /// Used as the middle part of every label, as in Header.Variable.
            /// </summary>
            public String VariablesName { get; set; }
            /// <summary>
            /// Every construction in gc_RefreshVariables passes null here.
            /// </summary>
            public String child_Variables { get; set; }
            /// <summary>
            /// Component names, one per child row; empty for variables with no per-component split.
            /// </summary>
            public List<String> childnode = new List<String>();
            /// <summary>
            /// Full labels in the form Header.Variable or Header.Variable.Component, in the same
            /// order as childnode.
            /// </summary>
            public List<String> label_selectedRow = new List<String>();
            /// <summary>
            /// Selected_variablelist's constructor calls no base constructor explicitly, so this
            /// one runs for it.
            /// </summary>
            public Variablelist() { }
            /// <summary>
            /// The parentNode argument is accepted but never stored.
            /// </summary>
            public Variablelist(String vnames, String sub_vnames, Variablelist parentNode = null)
            {
                VariablesName = vnames;
                child_Variables = sub_vnames;
            }

            /// <summary>
            /// Appends to vobject rather than this, and the labels depend on childnode order.
            /// </summary>
            public void AddchildToVariable(Variablelist vobject, List<String> childnode, TreeViewItem selectednode)
            {
                // The label indexes vobject.childnode by i, so it lines up with the name just
                // added only while vobject started with no children, as it does in every call in
                // gc_RefreshVariables. For example, header "Stage" and components WATER and
                // ETHANOL give "Stage.Liquid mass fraction.WATER" and "Stage.Liquid mass
                // fraction.ETHANOL".
                for (int i = 0; i < childnode.Count; i++)
                {
                    vobject.childnode.Add(childnode[i]);
                    vobject.label_selectedRow.Add($"{selectednode.Header}.{vobject.VariablesName}.{vobject.childnode[i]}");
                }
            }
        }

        /// <summary>
        /// Holds what we display in the left DataGrid.
        /// </summary>
        public class Selected_variablelist : Variablelist
        {
            /// <summary>
            /// The composed ID built by BuildVariableId.
            /// </summary>
            public String SelectedVariables { get; set; }
            public object dataGridrowTag { get; set; }

            public Selected_variablelist(string selectedTreeNodeHeader, string treeNodeSegment, string lastSegment, DataRow rowItem)
            {
                // For example, header "Stage", segment "3" and variable "Temperature" give
                // "Stage(3).Temperature", while an empty segment with "Duty" gives "Pot.Duty".
                SelectedVariables = BuildVariableId(selectedTreeNodeHeader, treeNodeSegment, lastSegment);
                // Grouping rows have no plot data of their own, so only a leaf row's Tag is kept
                // and dataGridrowTag stays null for group headers.
                if (rowItem.GroupingRowsCount <= 0)
                {
                    dataGridrowTag = rowItem.Tag;
                }
            }

            /// <summary>
            /// General purpose way to compose a "Variable ID" string 
            /// </summary>
            /// <param name="selectedTreeNodeHeader"></param>
            /// <param name="treeNodeSegment"></param>
            /// <param name="lastSegment"></param>
            /// <returns></returns>
            private static string BuildVariableId(string selectedTreeNodeHeader, string treeNodeSegment, string lastSegment)
            {
                // A blank segment is dropped entirely, so no empty "()" appears in the ID.
                treeNodeSegment = string.IsNullOrWhiteSpace(treeNodeSegment) ? string.Empty : "(" + treeNodeSegment + ")";
                // The dot is always added, so an empty lastSegment still leaves a trailing ".".
                return selectedTreeNodeHeader + treeNodeSegment + "." + lastSegment;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only the stage node rebuilds the variable list here; for any other node the grid is
        /// rebound to whatever entire_variableList already holds.
        /// </summary>
        private void gc_RefreshVariables()
        {
            // This is null when nothing is selected; in that case it never equals StageTVI, and
            // the grid is only rebound.
            TreeViewItem selectedTreeNode = CategoriesTreeView.SelectedItem as TreeViewItem;
            // The grid may not exist yet during construction or load, so the refresh is skipped
            // until it does.
            if (gcVariables == null) return;

            // When the node is not a CxsNode, the component lookup is skipped and every
            // per-component variable gets no child rows.
            var node = _nodeCxs as CxsNode;

            List<string> childnodes = new List<string>();

            // Compares by reference against the StageTVI field, not by header text.
            if (selectedTreeNode == StageTVI)
            {
                // Cleared first so that selecting the stage node again does not append a second
                // copy of every variable, and the child counter starts again with it.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The order of the entries added below fixes the row order in the grid. Each
                // scalar variable gets exactly one label, in the form Header.Variable.
                Variablelist v1 = new Variablelist("Temperature", null);
                v1.label_selectedRow.Add($"{selectedTreeNode.Header}.{v1.VariablesName}");
                entire_variableList.Add(v1);

                Variablelist v2 = new Variablelist("Pressure", null);
                v2.label_selectedRow.Add($"{selectedTreeNode.Header}.{v2.VariablesName}");
                entire_variableList.Add(v2);

                Variablelist v3 = new Variablelist("Duty", null);
                v3.label_selectedRow.Add($"{selectedTreeNode.Header}.{v3.VariablesName}");
                entire_variableList.Add(v3);

                Variablelist v4 = new Variablelist("Liquid mass flow", null);
                v4.label_selectedRow.Add($"{selectedTreeNode.Header}.{v4.VariablesName}");
                entire_variableList.Add(v4);

                Variablelist v5 = new Variablelist("Liquid 1 mass flow", null);
                v5.label_selectedRow.Add($"{selectedTreeNode.Header}.{v5.VariablesName}");
                entire_variableList.Add(v5);


                Variablelist v6 = new Variablelist("Liquid 2 mass flow", null);
                v6.label_selectedRow.Add($"{selectedTreeNode.Header}.{v6.VariablesName}");
                entire_variableList.Add(v6);


                Variablelist v7 = new Variablelist("Liquid mole flow", null);
                v7.label_selectedRow.Add($"{selectedTreeNode.Header}.{v7.VariablesName}");
                entire_variableList.Add(v7);

                Variablelist v8 = new Variablelist("Liquid 1 mole flow", null);
                v8.label_selectedRow.Add($"{selectedTreeNode.Header}.{v8.VariablesName}");
                entire_variableList.Add(v8);

                Variablelist v9 = new Variablelist("Liquid 2 mole flow", null);
                v9.label_selectedRow.Add($"{selectedTreeNode.Header}.{v9.VariablesName}");
                entire_variableList.Add(v9);

                Variablelist v10 = new Variablelist("Vapor mass flow", null);
                v10.label_selectedRow.Add($"{selectedTreeNode.Header}.{v10.VariablesName}");
                entire_variableList.Add(v10);

                Variablelist v11 = new Variablelist("Vapor mole flow", null);
                v11.label_selectedRow.Add($"{selectedTreeNode.Header}.{v11.VariablesName}");
                entire_variableList.Add(v11);

                // This is the first per-component variable, so the component lookup happens here,
                // before it is needed.
                Variablelist v12 = new Variablelist("Liquid Component mass fraction", null);
                if (node != null)
                {
                    var cxsCase = node.Case;
                    var path = node.Path;
                    // The component list lives under the flowsheet root, so the path is cut just
                    // before "Blocks".
                    var blocksindex = path.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
                    // For "Top.appModelV8.Data.Blocks.B1", Blocks starts after
                    // "Top.appModelV8.Data.", so the cut keeps that text with its trailing dot,
                    // and the components path becomes
                    // "Top.appModelV8.Data.Components.Specifications.Input.TYPE".
                    var componentsPath = path.Substring(0, blocksindex);
                    componentsPath += "Components.Specifications.Input.TYPE";
                    // child_ids comes back as one whitespace-separated string, and an empty or
                    // missing result leaves childnodes empty.
                    var childIds = cxsCase.BatchGet(componentsPath, "child_ids");
                    // For example, "WATER ETHANOL METHANOL" gives three component names, and blank
                    // pieces from repeated spaces are dropped.
                    if (childIds != null)
                        childnodes = childIds.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                }
                // The component list fetched once here is reused for every per-component variable
                // that follows, so they all share the same order.
                v12.AddchildToVariable(v12, childnodes, selectedTreeNode);
                entire_variableList.Add(v12);
                // Adds one to the child counter per component on this variable.
                foreach (var item in v12.childnode)
                {
                    // The inner test is always true inside the loop, so the loop adds exactly
                    // v12.childnode.Count to the counter.
                    if (v12.childnode.Count > 0)
                        countofChildNodes++;
                }
                // The total is recomputed after each per-component variable so it matches the list
                // as it grows.
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;




                Variablelist v13 = new Variablelist("Liquid 1 Component mass fraction", null);
                v13.AddchildToVariable(v13, childnodes, selectedTreeNode);
                entire_variableList.Add(v13);
                foreach (var item in v13.childnode)
                {
                    if (v13.childnode.Count > 0)
                        countofChildNodes++;
                }
                // With three components, after v13 the list holds 13 variables and the counter is
                // 6, so the total is 19.
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;

                Variablelist v14 = new Variablelist("Liquid 2 Component mass fraction", null);
                v14.AddchildToVariable(v14, childnodes, selectedTreeNode);
                entire_variableList.Add(v14);
                foreach (var item in v14.childnode)
                {
                    if (v14.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;


                Variablelist v15 = new Variablelist("Vapor Component mass fraction", null);
                v15.AddchildToVariable(v15, childnodes, selectedTreeNode);
                entire_variableList.Add(v15);
                foreach (var item in v15.childnode)
                {
                    if (v15.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;

                Variablelist v16 = new Variablelist("Liquid Component mole fraction", null);
                v16.AddchildToVariable(v16, childnodes, selectedTreeNode);
                entire_variableList.Add(v16);
                foreach (var item in v16.childnode)
                {
                    if (v16.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;


                Variablelist v17 = new Variablelist("Liquid 1 Component mole fraction", null);
                v17.AddchildToVariable(v17, childnodes, selectedTreeNode);
                entire_variableList.Add(v17);
                foreach (var item in v17.childnode)
                {
                    if (v17.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;


                Variablelist v18 = new Variablelist("Liquid 2 Component mole fraction", null);
                v18.AddchildToVariable(v18, childnodes, selectedTreeNode);
                entire_variableList.Add(v18);
                foreach (var item in v18.childnode)
                {
                    if (v18.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;


                Variablelist v19 = new Variablelist("Vapor Component mole fraction", null);
                v19.AddchildToVariable(v19, childnodes, selectedTreeNode);
                entire_variableList.Add(v19);
                foreach (var item in v19.childnode)
                {
                    if (v19.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;



                // From here the variables are scalar again and add one row each.
                Variablelist v20 = new Variablelist("Vapor mass", null);
                v20.label_selectedRow.Add($"{selectedTreeNode.Header}.{v20.VariablesName}");
                entire_variableList.Add(v20);

                Variablelist v21 = new Variablelist("Liquid mass", null);
                v21.label_selectedRow.Add($"{selectedTreeNode.Header}.{v21.VariablesName}");
                entire_variableList.Add(v21);

                Variablelist v22 = new Variablelist("Liquid 1 mass", null);
                v22.label_selectedRow.Add($"{selectedTreeNode.Header}.{v22.VariablesName}");
                entire_variableList.Add(v22);

                Variablelist v23 = new Variablelist("Liquid 2 mass", null);
                v23.label_selectedRow.Add($"{selectedTreeNode.Header}.{v23.VariablesName}");
                entire_variableList.Add(v23);

                Variablelist v24 = new Variablelist("Vapor moles", null);
                v24.label_selectedRow.Add($"{selectedTreeNode.Header}.{v24.VariablesName}");
                entire_variableList.Add(v24);

                Variablelist v25 = new Variablelist("Liquid moles", null);
                v25.label_selectedRow.Add($"{selectedTreeNode.Header}.{v25.VariablesName}");
                entire_variableList.Add(v25);

                Variablelist v26 = new Variablelist("Liquid 1 moles", null);
                v26.label_selectedRow.Add($"{selectedTreeNode.Header}.{v26.VariablesName}");
                entire_variableList.Add(v26);

                Variablelist v27 = new Variablelist("Liquid 2 moles", null);
                v27.label_selectedRow.Add($"{selectedTreeNode.Header}.{v27.VariablesName}");
                entire_variableList.Add(v27);

                Variablelist v28 = new Variablelist("Liquid volume", null);
                v28.label_selectedRow.Add($"{selectedTreeNode.Header}.{v28.VariablesName}");
                entire_variableList.Add(v28);

                Variablelist v29 = new Variablelist("Vapor volume", null);
                v29.label_selectedRow.Add($"{selectedTreeNode.Header}.{v29.VariablesName}");
                entire_variableList.Add(v29);

                Variablelist v30 = new Variablelist("Liquid 1 volume", null);
                v30.label_selectedRow.Add($"{selectedTreeNode.Header}.{v30.VariablesName}");
                entire_variableList.Add(v30);

                Variablelist v31 = new Variablelist("Liquid 2 volume", null);
                v31.label_selectedRow.Add($"{selectedTreeNode.Header}.{v31.VariablesName}");
                entire_variableList.Add(v31);

                Variablelist v32 = new Variablelist("Liquid density", null);
                v32.label_selectedRow.Add($"{selectedTreeNode.Header}.{v32.VariablesName}");
                entire_variableList.Add(v32);

                Variablelist v33 = new Variablelist("Vapor density", null);
                v33.label_selectedRow.Add($"{selectedTreeNode.Header}.{v33.VariablesName}");
                entire_variableList.Add(v33);

                Variablelist v34 = new Variablelist("Liquid viscosity", null);
                v34.label_selectedRow.Add($"{selectedTreeNode.Header}.{v34.VariablesName}");
                entire_variableList.Add(v34);

                Variablelist v35 = new Variablelist("Vapor viscosity", null);
                v35.label_selectedRow.Add($"{selectedTreeNode.Header}.{v35.VariablesName}");
                entire_variableList.Add(v35);

                Variablelist v36 = new Variablelist("Surface Tension", null);
                v36.label_selectedRow.Add($"{selectedTreeNode.Header}.{v36.VariablesName}");
                entire_variableList.Add(v36);


                // This per-component variable sits between scalar ones, so the count is updated
                // again right after it.
                Variablelist v37 = new Variablelist("Component generation rate", null);
                v37.AddchildToVariable(v37, childnodes, selectedTreeNode);
                entire_variableList.Add(v37);
                foreach (var item in v37.childnode)
                {
                    if (v37.childnode.Count > 0)
                        countofChildNodes++;
                }
                countof_allVariablesList = entire_variableList.Count + countofChildNodes;



                // The last two variables are scalar, so the total after this block does not yet
                // include them until the final recount below.
                Variablelist v38 = new Variablelist("Flooding approach", null);
                v38.label_selectedRow.Add($"{selectedTreeNode.Header}.{v38.VariablesName}");
                entire_variableList.Add(v38);


                Variablelist v39 = new Variablelist("Downcomer backup fraction", null);
                v39.label_selectedRow.Add($"{selectedTreeNode.Header}.{v39.VariablesName}");
                entire_variableList.Add(v39);



            }
            

            // The row count passed here must match the rows that the entire_variableList layout
            // produces, so it is taken again after the last rows are added.
            countof_allVariablesList = entire_variableList.Count + countofChildNodes;
            // With three components, 39 variables plus 9 per-component variables times 3 children,
            // or 27 rows, gives 66 rows.
            gcVariables.DataSource = CreateGridControl_Variables(entire_variableList, countof_allVariablesList);
            // The first column, holding the variable names, stays visible while the grid scrolls
            // horizontally.
            gcVariables.FreezeColumn(gcVariables.DataSource.Columns.First<DataColumn>());
            // Removed first, so each refresh leaves the handler attached once.
            gcVariables.CellValueQueried -= gcVariables_CellValueQueried;
            // The handler is attached even when the non-stage path leaves the list unchanged.
            gcVariables.CellValueQueried += gcVariables_CellValueQueried;

            

        }

        /// <summary>
        /// Turns one chosen variable row into one or more selected entries for the current tree
        /// node, with one entry per stage when all stages are checked.
        /// </summary>
        private List<Selected_variablelist> BuildSelectedVariables(DataRow rowItem, TreeViewItem selectedTreeNode)
        {
            // Empty only when all stages are checked and CB_Stages has no items; every other path
            // adds at least one entry.
            var list = new List<Selected_variablelist>();
            // The variable name is taken from the text between parentheses in the row Tag, so
            // every Tag must contain one parenthesised name.
            string item = StringHelper.GetStringBetweenParentheses(rowItem.Tag.ToString());  //(Heater-heat-addition)
            // This header becomes the first part of each ID.
            string selectedTreeNodeHeader = selectedTreeNode.Header.ToString();

            Selected_variablelist selectedRowVar = null;
            String treeNodeSegment = string.Empty;
            // This stays as the name taken from the tag, except when the default case swaps a duty
            // label for _strDuty.
            String lastSegment = item;


            // The cases compare against the x:Name strings set in InitializeComponent, so renaming
            // a tree item breaks its case.
            switch (selectedTreeNode.Name)
            {
                // The case labels must match the Name values given to the tree items in
                // InitializeComponent.
                case "StageTVI":
                    // With all stages checked, every item in the stage combo becomes its own
                    // entry, so 10 stages give 10 entries for one variable.
                    if (IsAllStagesChecked)
                    {
                        // Each combo item's ToString becomes the segment, so the item type must
                        // print as the stage label.
                        foreach (var selectedItemString in CB_Stages.Items)
                        {
                            treeNodeSegment = selectedItemString.ToString();
                            selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                            list.Add(selectedRowVar);
                        }
                    }
                    else
                    {
                        // SelectionBoxItem is the item currently shown in the combo; if nothing is
                        // selected it is not a stage number.
                        treeNodeSegment = CB_Stages.SelectionBoxItem.ToString();
                        selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                        list.Add(selectedRowVar);
                    }
                    break;
                // Each of the following cases takes one entry from its own combo's shown item, so
                // every case yields exactly one ID.
                case "DistillateReceiversTVI":
                    treeNodeSegment = CB_Receiver.SelectionBoxItem.ToString();
                    selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                    list.Add(selectedRowVar);
                    break;
                case "SideDrawReceiverTVI":
                    treeNodeSegment = CB_SideDrawReceiver.SelectionBoxItem.ToString();
                    selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                    list.Add(selectedRowVar);
                    break;
                case "FeedsTVI":
                    // The ID uses whichever feed the combo currently shows.
                    treeNodeSegment = CB_FeedNames.SelectionBoxItem.ToString();   //This is the root node including separated feed since user can select more than 1 corresponding to Streams in the Forms.
                    selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                    list.Add(selectedRowVar);
                    break;
                default: //Heater, Condensers, RefluxDrum, RefluxSplitter
                    // These units have no index, so the ID is just Header.Variable.
                    treeNodeSegment = string.Empty;  //Holdup, Duty are root node keywords under tray
                    // The heater, cooler and combined duty labels all map to the single duty
                    // keyword, so each unit's duty resolves to the same variable name.
                    if (item.Equals(_strHCDuty) || item.Equals(_strHDuty) || item.Equals(_strCDuty))
                        lastSegment = _strDuty;
                    // The duty swap changes only the last segment; dataGridrowTag is still taken
                    // from the original row.
                    selectedRowVar = new Selected_variablelist(selectedTreeNodeHeader, treeNodeSegment, lastSegment, rowItem);
                    list.Add(selectedRowVar);
                    break;
            }

            // Entries come back in the order of the combo items, or as a single entry.
            return list;
        }

        /// <summary>
        /// Stacks the elements vertically and places the stack in the given column of the root
        /// grid.
        /// </summary>
        private void AddToColumn(int column, params UIElement[] elements)
        {
            var columnPanel = new StackPanel();
            foreach (var element in elements)
            {
                columnPanel.Children.Add(element);
            }
            // Grid clamps a column index beyond the six definitions to the last column, so an
            // out-of-range column lands in column 5.
            Grid.SetColumn(columnPanel, column);
            userControl_Grid1.Children.Add(columnPanel);
        }
        #endregion

        #region Initialization and Loading
        /// <summary>
        /// Set by the first InitializeComponent call and never cleared.
        /// </summary>
        private bool _contentLoaded;
        /// <summary>
        /// Assigned to this in InitializeComponent.
        /// </summary>
        internal Custom Dlg_UserControl;
        internal Grid userControl_Grid1;
        /// <summary>
        /// These column definitions are only named and added, so the six columns share the grid's
        /// width by the Grid default of equal star sizing.
        /// </summary>
        internal ColumnDefinition colZero, colOne, colTwo, colThree, colFour, colFive;
        internal RadioButton radBtnVapor, radBtnLiquid, radBtn1stLiquid, radBtn2ndLiquid, radBtnMole, radBtnMass;
        internal Label Location, ID, lbl_Stages, lbl_receiver, lbl_FeedNames;
        internal TreeView CategoriesTreeView;
        /// <summary>
        /// gc_RefreshVariables compares against StageTVI by reference, and BuildSelectedVariables
        /// switches on the other items' Name strings.
        /// </summary>
        internal TreeViewItem PotTVI, CondenserTVI, SecondCondenserTVI, RefluxDrumTVI, StageTVI, DistillateReceiversTVI,
            SideDrawReceiverTVI, JacketHeatingTVI, JacketCoolingTVI, CoilsHeatingTVI, CoilsCoolingTVI, ExchangerHeatingTVI,
            ExchangerCoolingTVI, RefluxSplitterTVI, FeedsTVI;
        /// <summary>
        /// These stay null until InitializeComponent runs, which is why gc_RefreshVariables returns
        /// early while gcVariables is null.
        /// </summary>
        internal GridControl gcObjects, gcVariables;
        /// <summary>
        /// AllVariablesDataGrid and SelectedVariablesDataGrid each get a cell style whose
        /// EventSetter routes cell MouseDown to a handler.
        /// </summary>
        internal DataGrid ObjectsDataGrid, AllVariablesDataGrid, SelectedVariablesDataGrid;
        internal StackPanel Stk_ID;
        /// <summary>
        /// Bound to IsAllStagesChecked, which BuildSelectedVariables reads to turn one variable
        /// into one entry per stage.
        /// </summary>
        internal CheckBox chkStages;
        /// <summary>
        /// BuildSelectedVariables reads each combo's SelectionBoxItem as the index segment, and
        /// every combo except CB_FeedNames also handles SelectionChanged.
        /// </summary>
        internal ComboBox CB_Stages, CB_Receiver, CB_SideDrawReceiver, CB_FeedNames;
        internal Button AddButton, RemoveButton, DoneButton;
        /// <summary>
        /// Placed alone in the last grid column.
        /// </summary>
        internal WpfPLControls.CurvesSelectorControl CurveList;

        /// <summary>
        /// Builds the visual tree in code; the _contentLoaded guard makes a second call do nothing.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            Dlg_UserControl = this;

            userControl_Grid1 = new Grid { Name = "userControl_Grid1" };
            colZero = new ColumnDefinition { Name = "colZero" };
            colOne = new ColumnDefinition { Name = "colOne" };
            colTwo = new ColumnDefinition { Name = "colTwo" };
            colThree = new ColumnDefinition { Name = "colThree" };
            colFour = new ColumnDefinition { Name = "colFour" };
            colFive = new ColumnDefinition { Name = "colFive" };
            userControl_Grid1.ColumnDefinitions.Add(colZero);
            userControl_Grid1.ColumnDefinitions.Add(colOne);
            userControl_Grid1.ColumnDefinitions.Add(colTwo);
            userControl_Grid1.ColumnDefinitions.Add(colThree);
            userControl_Grid1.ColumnDefinitions.Add(colFour);
            userControl_Grid1.ColumnDefinitions.Add(colFive);
            Content = userControl_Grid1;

            radBtnVapor = new RadioButton { Name = "radBtnVapor", Content = WpfPLBatchSepResources.Vapor };
            radBtnLiquid = new RadioButton { Name = "radBtnLiquid", Content = WpfPLBatchSepResources.Liquid };
            radBtn1stLiquid = new RadioButton { Name = "radBtn1stLiquid", Content = WpfPLBatchSepResources.FirstLiquid };
            radBtn2ndLiquid = new RadioButton { Name = "radBtn2ndLiquid", Content = WpfPLBatchSepResources.SecondLiquid };
            var phasePanel = new StackPanel();
            phasePanel.Children.Add(radBtnVapor);
            phasePanel.Children.Add(radBtnLiquid);
            phasePanel.Children.Add(radBtn1stLiquid);
            phasePanel.Children.Add(radBtn2ndLiquid);

            radBtnMole = new RadioButton { Name = "radBtnMole", Content = WpfPLBatchSepResources.Mole };
            radBtnMass = new RadioButton { Name = "radBtnMass", Content = WpfPLBatchSepResources.Mass };
            var basisPanel = new StackPanel();
            basisPanel.Children.Add(radBtnMole);
            basisPanel.Children.Add(radBtnMass);

            Location = new Label { Name = "Location" };
            ID = new Label { Name = "ID" };

            CategoriesTreeView = new TreeView { Name = "CategoriesTreeView" };
            CategoriesTreeView.SelectedItemChanged += CategoriesTreeView_SelectedItemChanged;
            PotTVI = new TreeViewItem { Name = "PotTVI", Header = "Pot" };
            CondenserTVI = new TreeViewItem { Name = "CondenserTVI", Header = WpfPLBatchSepResources.Condenser };
            SecondCondenserTVI = new TreeViewItem { Name = "SecondCondenserTVI", Header = WpfPLBatchSepResources.SecondCondenser };
            RefluxDrumTVI = new TreeViewItem { Name = "RefluxDrumTVI", Header = WpfPLBatchSepResources.RefluxDrum };
            StageTVI = new TreeViewItem { Name = "StageTVI", Header = WpfPLBatchSepResources.Stage };
            DistillateReceiversTVI = new TreeViewItem { Name = "DistillateReceiversTVI", Header = WpfPLBatchSepResources.DistillateReceiver };
            SideDrawReceiverTVI = new TreeViewItem { Name = "SideDrawReceiverTVI", Header = WpfPLBatchSepResources.SideDrawReceiver };
            JacketHeatingTVI = new TreeViewItem { Name = "JacketHeatingTVI", Header = WpfPLBatchSepResources.JacketHeating };
            JacketCoolingTVI = new TreeViewItem { Name = "JacketCoolingTVI", Header = WpfPLBatchSepResources.JacketCooling };
            CoilsHeatingTVI = new TreeViewItem { Name = "CoilsHeatingTVI", Header = WpfPLBatchSepResources.CoilsHeating };
            CoilsCoolingTVI = new TreeViewItem { Name = "CoilsCoolingTVI", Header = WpfPLBatchSepResources.CoilsCooling };
            ExchangerHeatingTVI = new TreeViewItem { Name = "ExchangerHeatingTVI", Header = WpfPLBatchSepResources.ExchangerHeating };
            ExchangerCoolingTVI = new TreeViewItem { Name = "ExchangerCoolingTVI", Header = WpfPLBatchSepResources.ExchangerCooling };
            RefluxSplitterTVI = new TreeViewItem { Name = "RefluxSplitterTVI", Header = WpfPLBatchSepResources.RefluxSplitter };
            FeedsTVI = new TreeViewItem { Name = "FeedsTVI", Header = WpfPLBatchSepResources.Feeds };
            foreach (var categoryNode in new[] { PotTVI, CondenserTVI, SecondCondenserTVI, RefluxDrumTVI, StageTVI,
                                                 DistillateReceiversTVI, SideDrawReceiverTVI, JacketHeatingTVI, JacketCoolingTVI,
                                                 CoilsHeatingTVI, CoilsCoolingTVI, ExchangerHeatingTVI, ExchangerCoolingTVI,
                                                 RefluxSplitterTVI, FeedsTVI })
            {
                CategoriesTreeView.Items.Add(categoryNode);
            }

            gcObjects = new GridControl { Name = "gcObjects" };
            gcObjects.SelectionChanged += gcObjects_SelectionChanged;

            ObjectsDataGrid = new DataGrid { Name = "ObjectsDataGrid" };
            ObjectsDataGrid.SelectionChanged += ObjectsDataGrid_SelectionChanged;

            Stk_ID = new StackPanel { Name = "Stk_ID" };
            chkStages = new CheckBox { Name = "chkStages", Content = "All stages" };
            chkStages.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAllStagesChecked"));
            lbl_Stages = new Label { Name = "lbl_Stages", Content = WpfPLBatchSepResources.Stage };
            CB_Stages = new ComboBox { Name = "CB_Stages" };
            CB_Stages.SetBinding(IsEnabledProperty, new Binding("IsCBStagesEnabled"));
            CB_Stages.SelectionChanged += StagesComboBox_SelectionChanged;
            CB_Stages.DropDownClosed += CB_Stages_DropDownClosed;
            lbl_receiver = new Label { Name = "lbl_receiver", Content = WpfPLBatchSepResources.DistillateReceiver };
            CB_Receiver = new ComboBox { Name = "CB_Receiver" };
            CB_Receiver.SelectionChanged += ReceiverComboBox_SelectionChanged;
            CB_Receiver.DropDownClosed += CB_Receiver_DropDownClosed;
            CB_SideDrawReceiver = new ComboBox { Name = "CB_SideDrawReceiver" };
            CB_SideDrawReceiver.SelectionChanged += SideDrawReceiverComboBox_SelectionChanged;
            CB_SideDrawReceiver.DropDownClosed += CB_SideDrawReceiver_DropDownClosed;
            lbl_FeedNames = new Label { Name = "lbl_FeedNames", Content = WpfPLBatchSepResources.Feeds };
            CB_FeedNames = new ComboBox { Name = "CB_FeedNames" };
            CB_FeedNames.DropDownClosed += CB_FeedNames_DropDownClosed;
            Stk_ID.Children.Add(chkStages);
            Stk_ID.Children.Add(lbl_Stages);
            Stk_ID.Children.Add(CB_Stages);
            Stk_ID.Children.Add(lbl_receiver);
            Stk_ID.Children.Add(CB_Receiver);
            Stk_ID.Children.Add(CB_SideDrawReceiver);
            Stk_ID.Children.Add(lbl_FeedNames);
            Stk_ID.Children.Add(CB_FeedNames);

            gcVariables = new GridControl { Name = "gcVariables" };
            gcVariables.SelectionChanged += gcVariables_SelectionChanged;
            ((FrameworkElement)gcVariables).SizeChanged += gcVariables_SizeChanged;

            AllVariablesDataGrid = new DataGrid { Name = "AllVariablesDataGrid" };
            AllVariablesDataGrid.SelectionChanged += AllVariablesDataGrid_SelectionChanged;
            var allVariablesCellStyle = new Style(typeof(DataGridCell));
            allVariablesCellStyle.Setters.Add(new EventSetter(UIElement.MouseDownEvent, new MouseButtonEventHandler(AllVariablesDataGridCell_MouseDown)));
            AllVariablesDataGrid.CellStyle = allVariablesCellStyle;

            AddButton = new Button { Name = "AddButton", Content = "Add" };
            AddButton.Click += AddButton_Click;
            RemoveButton = new Button { Name = "RemoveButton", Content = "Remove" };
            RemoveButton.Click += RemoveButton_Click;

            SelectedVariablesDataGrid = new DataGrid { Name = "SelectedVariablesDataGrid" };
            SelectedVariablesDataGrid.SelectionChanged += SelectedVariablesDataGrid_SelectionChanged;
            SelectedVariablesDataGrid.SizeChanged += SelectedVariablesDataGrid_SizeChanged;
            var selectedVariablesCellStyle = new Style(typeof(DataGridCell));
            selectedVariablesCellStyle.Setters.Add(new EventSetter(UIElement.MouseDownEvent, new MouseButtonEventHandler(SelectedVariablesDataGridCell_MouseDown)));
            SelectedVariablesDataGrid.CellStyle = selectedVariablesCellStyle;

            DoneButton = new Button { Name = "DoneButton", Content = "Done" };
            DoneButton.Click += DoneButton_Click;
            var okCancelControl = new MMOkCancelControl { OKCommand = OKCommand, CancelCommand = CancelCommand };

            CurveList = new WpfPLControls.CurvesSelectorControl { Name = "CurveList" };

            AddToColumn(0, phasePanel, basisPanel, Location, ID, CategoriesTreeView);
            AddToColumn(1, gcObjects, ObjectsDataGrid);
            AddToColumn(2, Stk_ID, gcVariables, AllVariablesDataGrid);
            AddToColumn(3, AddButton, RemoveButton);
            AddToColumn(4, SelectedVariablesDataGrid, DoneButton, okCancelControl);
            AddToColumn(5, CurveList);
        }
        #endregion
    }
}
