/*
 * Rebuilds the variable grid of the custom time plot each time a section is picked in the category
 * tree. The selected tree item is compared with each known section item. The matching branch
 * empties the shared entire_variableList and countofChildNodes, sets up the stage, receiver,
 * side-draw and feed selectors for that section, and adds Variablelist rows. Some rows depend on
 * simulator values read through BatchGet on the node's case: the CONFIG and CALCPROPS flags,
 * component ids, reactions and column internals. Component-resolved rows get children from
 * AddchildToVariable, and their running count feeds countof_allVariablesList. At the end the list
 * and that total go to CreateGridControl_Variables, the first column is frozen and the cell value
 * handler is attached once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenCxs;
using System.Linq;
using System.Resources;
using System.ComponentModel;
using AspenTech.AspenPlus.Localization;
using System.Text.RegularExpressions;
using System.IO;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Custom time plot: the variables of the section picked in the tree, loaded into the variable
    /// grid.
    /// </summary>
    public partial class Custom : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds the variable grid for the section picked in CategoriesTreeView. Each branch
        /// clears entire_variableList, sets which selector combo boxes (stages, receivers, side
        /// draws, feeds) are active, and adds that section's variables. Component-resolved
        /// variables get one child per component id.
        /// </summary>
        void LoadVariablestoGridControl()
        {
            // The grid may not be built yet, for example while the control is still loading, so
            // there is nothing to fill.
            if (gcVariables == null)
                return;

            // currNode is null when _nodeCxs is not a CxsNode, and every simulator lookup below is
            // skipped in that case.
            CxsNode currNode = this._nodeCxs as CxsNode;

            // The component id list is filled once by the first component-resolved variable in a
            // branch. The later AddchildToVariable calls in that branch reuse it, so that lookup
            // block must stay ahead of them.
            List<string> childids = new List<string>();

            // Only one of the reference comparisons below matches a given tree item. A selection
            // outside these sections leaves the previous list in place and rebinds it at the end.
            TreeViewItem treeviewitem = CategoriesTreeView.SelectedItem as TreeViewItem;
            //CONDENSER:POT:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == PotTVI)
            {
                // Clearing first keeps variables from the previously selected section out of this
                // one.
                if (entire_variableList.Count > 0)
                {
                    // The clear and the counter reset go together. countofChildNodes counts only
                    // children of rows now in entire_variableList, and keeping the two in step is
                    // what lets the row total passed to the grid match the list being shown.
                    entire_variableList.Clear();
                    // The running totals below then start from this section's children only.
                    // Without the reset, a previous section that left 16 children would add 16 to
                    // every total computed here.
                    countofChildNodes = 0;
                }

                // The pot has no stage, receiver or feed choice, so those selectors are disabled
                // and emptied. Stale entries from another section then cannot be picked.
                IsStagesSectionEnabled = false;
                // Disabling alone would leave the old entries in place. The items are removed too,
                // so a receiver number left by the distillate receiver section cannot stay
                // selected while the pot is shown.
                CB_Receiver.IsEnabled = false;
                // HasItems is tested before Clear, so a selector that is already empty is not
                // touched. The same test guards each selector clear in this method.
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                // Side-draw ids put there by the side-draw section are dropped in the same way,
                // and the selector stays disabled until that section is picked again.
                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                // Only the feeds section fills CB_FeedNames and enables it again. Every other
                // section, this one included, leaves it disabled and empty.
                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Every row in this method is built with a resource string as the first
                    // constructor argument and null for the other two. The grid keeps insertion
                    // order, so temperature, pressure and duty are the first three rows of the
                    // pot.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, null, null);
                    // The label is "<section header>.<variable name>", which ties a grid row to
                    // the section it came from.
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    // A plain row like this adds one entry to entire_variableList and nothing to
                    // countofChildNodes, so it raises the grid's row total by exactly one.
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.Pressure, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                // With no CxsNode there is no case to ask, so the CONFIG-dependent boilup rows are
                // skipped and the pot list goes straight on to the component rows.
                if (currNode != null)
                {

                    // Every simulator read in this method goes through the node's case with
                    // BatchGet, giving a dotted path and an attribute name such as value or
                    // child_ids.
                    CxsCase nodeCase = currNode.Case;
                    // CONFIG is read as a string, trimmed and upper-cased before the comparison.
                    // With a value of " column ", the boilup rates are offered.
                    string path = currNode.Path + ".Input.CONFIG";
                    {
                        // When the value is null, str_inputconfigValue keeps whatever it held from
                        // an earlier call.
                        if (nodeCase.BatchGet(path, "value") != null)
                        {
                            // BatchGet is called a second time to fetch the value the null test
                            // just saw. The cast needs that result to be a string.
                            str_inputconfigValue = (string)nodeCase.BatchGet(path, "value");
                        }
                        str_inputconfigValue = str_inputconfigValue.Trim();
                        str_inputconfigValue = str_inputconfigValue.ToUpper();
                        // A POT configuration adds nothing beyond the common pot variables.
                        if (!string.IsNullOrEmpty(path) && str_inputconfigValue == "POT")
                        {

                        }
                        else if (!string.IsNullOrEmpty(path) && str_inputconfigValue == "COLUMN")
                        {
                            {
                                // Boilup rates are only offered when the configuration is COLUMN.
                                Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MassBoilupRate, null, null);
                                // The boilup rows use the same "<header>.<name>" label as every
                                // plain row. They come right after duty and before the component
                                // rows, so they are rows four and five when CONFIG is COLUMN.
                                t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                                entire_variableList.Add(t5);
                            }
                            {
                                // Mass boilup comes before mole boilup. Both appear only under
                                // COLUMN and are left out for any other CONFIG value, POT
                                // included.
                                Variablelist ma1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MoleBoilupRate, null, null);
                                ma1.label_selectedRow.Add(treeviewitem.Header + "." + ma1.VariablesName);
                                entire_variableList.Add(ma1);
                            }

                        }
                    }
                }
                {
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, null, null);
                    // The component lookup sits inside t7's block, between its construction and
                    // AddchildToVariable, so the ids are in childids before t7 and every later
                    // composition row of the pot need them.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        // The component list sits under the flowsheet root, which is the part of
                        // the node path before "Blocks". With "Root.Data.Blocks.B1", the prefix is
                        // "Root.Data." and the lookup path becomes
                        // "Root.Data.Components.Specifications.Input.TYPE". The node path is
                        // expected to contain "Blocks".
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        // Substring keeps everything before "Blocks", including the dot just
                        // before it, so the appended text starts with "Components" and carries no
                        // dot of its own.
                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        // The child_ids attribute is read here instead of value. It holds the
                        // names of the entries under TYPE, and these names serve as the component
                        // ids for every composition row.
                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            // child_ids is a whitespace-separated string. Splitting and dropping
                            // blank entries turns it into one id per component, so two spaces
                            // between ids do not make an empty component.
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

                        }
                    }
                    // When the lookup returned nothing, childids is still the empty list from the
                    // start of the method, and the variable gets no component children.
                    t7.AddchildToVariable(t7, childids, treeviewitem);
                    entire_variableList.Add(t7);

                    // Adds one to countofChildNodes for every child node of this variable. The
                    // running total feeds countof_allVariablesList, the row count passed to the
                    // grid.
                    foreach (var item in t7.childnode)
                    {
                        // The loop only runs when childnode has entries, so this test is true on
                        // every pass. The loop's net effect is to add childnode.Count to the
                        // counter: three children move it from 0 to 3.
                        if (t7.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // The row total is the top-level variables plus all component children added
                    // so far. It is recomputed after each component-resolved variable, and once more
                    // before the grid is built, which is the one the grid receives.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                    // Reuses the component ids fetched for the first component-resolved variable
                    // of this branch.
                    t8.AddchildToVariable(t8, childids, treeviewitem);
                    // A worked example with CONFIG POT and 3 children per composition row: three
                    // plain rows, then t7, give a list of 4 and a total of 7. After t8 the list is
                    // 5, the counter 6 and the total 11.
                    entire_variableList.Add(t8);

                    foreach (var item in t8.childnode)
                    {
                        if (t8.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                    // Each following composition row adds one list entry and its own children. In
                    // the same example t9 brings the list to 6, the counter to 9 and the total to
                    // 15.
                    t9.AddchildToVariable(t9, childids, treeviewitem);
                    entire_variableList.Add(t9);

                    foreach (var item in t9.childnode)
                    {
                        if (t9.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, null, null);
                    // Continuing the example, t10 makes the list 7 and the counter 12, a total of
                    // 19.
                    t10.AddchildToVariable(t10, childids, treeviewitem);
                    entire_variableList.Add(t10);

                    foreach (var item in t10.childnode)
                    {
                        if (t10.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                    // With t11 the example stands at a list of 8, a counter of 15 and a total of
                    // 23.
                    t11.AddchildToVariable(t11, childids, treeviewitem);
                    entire_variableList.Add(t11);

                    foreach (var item in t11.childnode)
                    {
                        if (t11.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);
                    // t12 raises the example to a list of 9, a counter of 18 and a total of 27.
                    t12.AddchildToVariable(t12, childids, treeviewitem);
                    entire_variableList.Add(t12);

                    foreach (var item in t12.childnode)
                    {
                        if (t12.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                    // t13 raises the example to a list of 10, a counter of 21 and a total of 31.
                    t13.AddchildToVariable(t13, childids, treeviewitem);
                    entire_variableList.Add(t13);

                    foreach (var item in t13.childnode)
                    {
                        if (t13.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, null, null);
                    // t14 is the last per-component row before the holdup rows. In the example the
                    // list is now 11, the counter 24 and the total 35. With CONFIG COLUMN, each
                    // figure except the counter is 2 higher.
                    t14.AddchildToVariable(t14, childids, treeviewitem);
                    entire_variableList.Add(t14);
                    foreach (var item in t14.childnode)
                    {
                        if (t14.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t19 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMass, null, null);
                    // From here the pot's holdup rows are plain. Each adds one list entry and no
                    // children, so they raise entire_variableList.Count without changing
                    // countofChildNodes.
                    t19.label_selectedRow.Add(treeviewitem.Header + "." + t19.VariablesName);
                    entire_variableList.Add(t19);
                }
                {
                    // Names such as t2, t3 and t7 are used again below for other rows. Each row
                    // lives in its own brace block, so the earlier variables with those names are
                    // already out of scope.
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMass, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Mass, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t32 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Mass, null, null);
                    t32.label_selectedRow.Add(treeviewitem.Header + "." + t32.VariablesName);
                    entire_variableList.Add(t32);
                }
                {
                    // The mole holdup group follows the mass group, and the volume group comes
                    // after it. The grid shows the rows in this same order.
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoles, null, null);
                    t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                    entire_variableList.Add(t7);
                }
                {
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoles, null, null);
                    t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                    entire_variableList.Add(t8);
                }
                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Moles, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Moles, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    // Liquid volume comes before vapor volume, unlike the mass and mole groups
                    // above, which start with vapor.
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidVolume, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporVolume, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Volume, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
                {
                    // After these twelve holdup rows the example list holds 23 entries.
                    // countof_allVariablesList still says 35 from t14 until a later assignment
                    // brings it up to date.
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Volume, null, null);
                    t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                    entire_variableList.Add(t6);
                }
                // Component generation rates are only offered when the flowsheet defines at least
                // one reaction.
                if (currNode != null)
                {
                    // The reactions lookup builds its own path with the regex below, not with the
                    // "Blocks" search used for the components.
                    CxsCase nodeCase2 = currNode.Case;
                    string path = currNode.Path;
                    // Captures everything up to the second dot, lazily. "Root.Data.Blocks.B1"
                    // gives "Root.Data", so the reactions path becomes
                    // "Root.Data.Reactions.Reactions". The (:?\.) group matches an optional colon
                    // followed by the dot.
                    Regex regex = new Regex(@"(.*?\..*?)(:?\.)");
                    Match match = regex.Match(path);
                    // Only the first capture group is kept. The second group just consumes the dot
                    // that follows it, so the appended text supplies its own leading dot.
                    string path2 = match.Groups[1].Value + ".Reactions.Reactions";
                    // Only whether any reaction ids exist matters here. Their names are never
                    // used.
                    object value2 = nodeCase2.BatchGet(path2, "child_ids");
                    if (value2 != null)
                    {
                        List<string> blid = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        // An empty or whitespace-only child_ids string gives an empty blid, and
                        // then no CGR row is added.
                        if (blid.Count > 0)
                        {
                            // The CGR row is split with the childids that t7's block read earlier.
                            // It lands after the holdup rows and before the CALCPROPS property
                            // rows.
                            Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CGR, null, null);
                            // The generation rate is split per component, using the ids read
                            // earlier in this branch.
                            t11.AddchildToVariable(t11, childids, treeviewitem);
                            entire_variableList.Add(t11);
                            foreach (var item in t11.childnode)
                            {
                                if (t11.childnode.Count > 0)
                                {
                                    countofChildNodes = countofChildNodes + 1;
                                }
                            }
                            // In the running example, CGR with 3 children makes the list 24 and
                            // the counter 27, so the total is 51.
                            countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                        }
                    }
                }
                if (currNode != null)
                {

                    // CALCPROPS is read once into value_calc. The null test comes first, so
                    // Convert.ToBoolean only ever sees a value that BatchGet actually returned.
                    CxsCase nodeCase = currNode.Case;
                    // Physical properties (density, viscosity, surface tension) only exist when
                    // CALCPROPS is set on the block. Convert.ToBoolean decides from the returned
                    // value.
                    string path = currNode.Path + ".Input.CALCPROPS";
                    object value_calc = nodeCase.BatchGet(path, "value");
                    // Convert.ToBoolean returns a boxed bool as it is, turns a nonzero number into
                    // true, and accepts a string only when it reads True or False, in any letter
                    // case.
                    if (value_calc != null && Convert.ToBoolean(value_calc))
                    {
                        {
                            // The five property rows are plain, so they only raise the list count.
                            // In the example with reactions present, CALCPROPS on makes the list
                            // 29 and the final total 56.
                            Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, null, null);
                            t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                            entire_variableList.Add(t5);
                        }
                        {
                            Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, null, null);
                            t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                            entire_variableList.Add(t6);
                        }
                        {
                            Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, null, null);
                            t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                            entire_variableList.Add(t7);
                        }
                        {
                            Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, null, null);
                            t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                            entire_variableList.Add(t8);
                        }
                        {
                            Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, null, null);
                            t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                            entire_variableList.Add(t9);
                        }
                    }
                }
            }

            //CONDENSER:CONDENSER:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == CondenserTVI)
            {
                // Same reset as in the pot: the list and its child counter are cleared together
                // before the condenser rows are built.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The condenser, like the pot, uses no stage, receiver or feed selector.
                IsStagesSectionEnabled = false;
                // The receiver selector is disabled and emptied as in the pot branch, so nothing
                // picked in a receiver section carries over.
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // The condenser opens with temperature, pressure and duty, like the pot, and
                    // then lists flows instead of holdups.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Pressure, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);

                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // Unlike the pot, the condenser has flow rows for mass and mole, liquid and
                    // vapor. It has no boilup, reaction or volume rows.
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);

                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMassFlow, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoleFlow, null, null);
                    t14.label_selectedRow.Add(treeviewitem.Header + "." + t14.VariablesName);
                    entire_variableList.Add(t14);
                }
                {
                    // The liquid 1 and liquid 2 flow rows follow the total flows. Together they
                    // make 11 plain rows before the property check.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                // The CALCPROPS property rows come before the composition rows in the condenser
                // list, which is the reverse of the pot's order. The grid shows rows in insertion
                // order.
                if (currNode != null)
                {

                    // With CALCPROPS on, five more plain rows come ahead of the composition rows.
                    // The composition rows then start after 16 plain rows instead of 11.
                    CxsCase nodeCase = currNode.Case;
                    string path = currNode.Path + ".Input.CALCPROPS";
                    object value_calc = nodeCase.BatchGet(path, "value");
                    if (value_calc != null && Convert.ToBoolean(value_calc))
                    {
                        {
                            Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, null, null);
                            t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                            entire_variableList.Add(t5);
                        }
                        {
                            Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, null, null);
                            t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                            entire_variableList.Add(t6);
                        }
                        {
                            Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, null, null);
                            t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                            entire_variableList.Add(t7);
                        }
                        {
                            Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, null, null);
                            t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                            entire_variableList.Add(t8);
                        }
                        {
                            Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, null, null);
                            t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                            entire_variableList.Add(t9);
                        }
                    }
                }
                {
                    // This block has to run before the other component-resolved variables of the
                    // condenser, because it is the one that fills childids.
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, null, null);
                    // The same component lookup as in the pot. If currNode is null, childids stays
                    // empty and each composition row below calls AddchildToVariable with an empty
                    // list.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        // IndexOf ignores case here, so a lower-case "blocks" in the path is found
                        // too. The first match sets the prefix.
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        }
                    }
                    t7.AddchildToVariable(t7, childids, treeviewitem);
                    entire_variableList.Add(t7);
                    foreach (var item in t7.childnode)
                    {
                        if (t7.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // With CALCPROPS off and 2 children, the list count is 12 and the total 14.
                    // With CALCPROPS on, they are 17 and 19.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The condenser orders its composition rows by phase, mass before mole within
                    // each: L, then V, then L1, then L2.
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                    t8.AddchildToVariable(t8, childids, treeviewitem);
                    entire_variableList.Add(t8);

                    foreach (var item in t8.childnode)
                    {
                        if (t8.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, null, null);
                    t9.AddchildToVariable(t9, childids, treeviewitem);
                    entire_variableList.Add(t9);
                    foreach (var item in t9.childnode)
                    {
                        if (t9.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, null, null);
                    t10.AddchildToVariable(t10, childids, treeviewitem);
                    entire_variableList.Add(t10);

                    foreach (var item in t10.childnode)
                    {
                        if (t10.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // Halfway through the composition rows, with CALCPROPS off and 2 children per
                    // row, four rows give a list of 15 and a counter of 8, a total of 23.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                    t11.AddchildToVariable(t11, childids, treeviewitem);
                    entire_variableList.Add(t11);

                    foreach (var item in t11.childnode)
                    {
                        if (t11.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);
                    t12.AddchildToVariable(t12, childids, treeviewitem);
                    entire_variableList.Add(t12);

                    foreach (var item in t12.childnode)
                    {
                        if (t12.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                    t13.AddchildToVariable(t13, childids, treeviewitem);
                    entire_variableList.Add(t13);

                    foreach (var item in t13.childnode)
                    {
                        if (t13.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                    t14.AddchildToVariable(t14, childids, treeviewitem);
                    entire_variableList.Add(t14);

                    foreach (var item in t14.childnode)
                    {
                        if (t14.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // After the eighth composition row, with CALCPROPS off and 2 children each,
                    // the list holds 19 rows and the counter 16, for 35. No rows follow, so the
                    // final assignment gives the same number.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
            }

            //SECONDCONDENSER:SECOND CONDENSER:VARIABLES TO BE SHOWN IN varibabales tree view
            if (treeviewitem == SecondCondenserTVI)
            {
                // Same reset as in the other sections, before the second condenser's rows are
                // built.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // Same layout as the condenser, except the order of the composition variables
                // differs.
                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // The second condenser's plain rows are the same eleven as the condenser's, in
                    // the same order.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Pressure, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);

                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMassFlow, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoleFlow, null, null);
                    t14.label_selectedRow.Add(treeviewitem.Header + "." + t14.VariablesName);
                    entire_variableList.Add(t14);
                }
                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                // The property check is the same as the condenser's and comes at the same point,
                // between the plain rows and the composition rows.
                if (currNode != null)
                {

                    CxsCase nodeCase = currNode.Case;
                    string path = currNode.Path + ".Input.CALCPROPS";
                    object value_calc = nodeCase.BatchGet(path, "value");
                    if (value_calc != null && Convert.ToBoolean(value_calc))
                    {
                        {
                            Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, null, null);
                            t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                            entire_variableList.Add(t5);
                        }
                        {
                            Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, null, null);
                            t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                            entire_variableList.Add(t6);
                        }
                        {
                            Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, null, null);
                            t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                            entire_variableList.Add(t7);
                        }
                        {
                            Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, null, null);
                            t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                            entire_variableList.Add(t8);
                        }
                        {
                            Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, null, null);
                            t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                            entire_variableList.Add(t9);
                        }
                    }
                }
                {
                    // Fills childids for the second condenser's remaining composition variables.
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, null, null);
                    // The component lookup sits in the first composition row's block, as in the
                    // condenser, so every row after it sees the filled childids.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        }
                    }
                    t7.AddchildToVariable(t7, childids, treeviewitem);
                    entire_variableList.Add(t7);
                    foreach (var item in t7.childnode)
                    {
                        if (t7.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The second condenser lists all mass-fraction rows first (L, L1, L2, V) and
                    // then the mole-fraction rows in the same phase order. The condenser pairs
                    // mass and mole by phase instead.
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                    t8.AddchildToVariable(t8, childids, treeviewitem);
                    entire_variableList.Add(t8);

                    foreach (var item in t8.childnode)
                    {
                        if (t8.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                    t9.AddchildToVariable(t9, childids, treeviewitem);
                    entire_variableList.Add(t9);
                    foreach (var item in t9.childnode)
                    {
                        if (t9.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, null, null);
                    t10.AddchildToVariable(t10, childids, treeviewitem);
                    entire_variableList.Add(t10);
                    foreach (var item in t10.childnode)
                    {
                        if (t10.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The first mole-fraction row. From here the second half mirrors the mass
                    // half, phase for phase.
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                    t11.AddchildToVariable(t11, childids, treeviewitem);
                    entire_variableList.Add(t11);

                    foreach (var item in t11.childnode)
                    {
                        if (t11.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);
                    t12.AddchildToVariable(t12, childids, treeviewitem);
                    entire_variableList.Add(t12);

                    foreach (var item in t12.childnode)
                    {
                        if (t12.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                    t13.AddchildToVariable(t13, childids, treeviewitem);
                    entire_variableList.Add(t13);

                    foreach (var item in t13.childnode)
                    {
                        if (t13.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, null, null);
                    t14.AddchildToVariable(t14, childids, treeviewitem);
                    entire_variableList.Add(t14);
                    foreach (var item in t14.childnode)
                    {
                        if (t14.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // Eight composition rows, as in the condenser, so the totals match: with
                    // CALCPROPS off and 2 children each, 19 list rows and 35 in all.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
            }

            //REFLUXDRUM:REFLUX DRUM:VARIABLES TO BE SHOWN IN varibabales tree view
            if (treeviewitem == RefluxDrumTVI)
            {
                // Reset of the list and the child counter before the reflux drum rows.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The reflux drum has composition, holdup and, when CALCPROPS is set, property
                // rows. It has no vapour holdup rows.
                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Temperature, pressure and duty open the drum's list, as in every vessel
                    // section of this method.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Pressure, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // The drum has only liquid flow rows. Its three mass flows come first, then
                    // its three mole flows, which makes nine plain rows before the component
                    // lookup.
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }
                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    // Fills childids for the reflux drum's composition variables that follow.
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, null, null);
                    // The component lookup runs in LMassF's block, the first composition row of
                    // the drum.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        }
                    }
                    t7.AddchildToVariable(t7, childids, treeviewitem);
                    entire_variableList.Add(t7);
                    foreach (var item in t7.childnode)
                    {
                        if (t7.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The drum has six composition rows: three mass fractions (L, L1, L2), then
                    // three mole fractions. It has no vapor fraction rows.
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                    t8.AddchildToVariable(t8, childids, treeviewitem);
                    entire_variableList.Add(t8);
                    foreach (var item in t8.childnode)
                    {
                        if (t8.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                    t9.AddchildToVariable(t9, childids, treeviewitem);
                    entire_variableList.Add(t9);
                    foreach (var item in t9.childnode)
                    {
                        if (t9.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                    t10.AddchildToVariable(t10, childids, treeviewitem);
                    entire_variableList.Add(t10);

                    foreach (var item in t10.childnode)
                    {
                        if (t10.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);
                    t11.AddchildToVariable(t11, childids, treeviewitem);
                    entire_variableList.Add(t11);

                    foreach (var item in t11.childnode)
                    {
                        if (t11.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                    t12.AddchildToVariable(t12, childids, treeviewitem);
                    entire_variableList.Add(t12);

                    foreach (var item in t12.childnode)
                    {
                        if (t12.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // With 2 children per composition row, the list now holds 15 and the total is
                    // 27.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // Here the holdup rows come after the composition rows, so the last
                    // countof_allVariablesList set inside this branch leaves them out, and only
                    // the assignment before the grid is built counts them. In the example, nine
                    // holdup rows raise the list to 24 and the final total to 36.
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMass, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);

                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Mass, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
                {
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Mass, null, null);
                    t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                    entire_variableList.Add(t6);
                }
                {
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoles, null, null);
                    t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                    entire_variableList.Add(t7);
                }
                {
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Moles, null, null);
                    t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                    entire_variableList.Add(t8);
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Moles, null, null);
                    t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                    entire_variableList.Add(t9);
                }
                {
                    // Only liquid volume rows follow, which fits the drum's liquid-only holdups.
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidVolume, null, null);
                    t10.label_selectedRow.Add(treeviewitem.Header + "." + t10.VariablesName);
                    entire_variableList.Add(t10);
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Volume, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Volume, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                //Parameters to Be added if CALCPROPS is True ---Start
                if (currNode != null)
                {

                    // The property rows come last for the drum. With CALCPROPS on they add 5 to
                    // the list, so the example's final total is 41.
                    CxsCase nodeCase = currNode.Case;
                    string path = currNode.Path + ".Input.CALCPROPS";
                    object value_calc = nodeCase.BatchGet(path, "value");
                    if (value_calc != null && Convert.ToBoolean(value_calc))
                    {
                        {
                            Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, null, null);
                            t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                            entire_variableList.Add(t5);
                        }
                        {
                            Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, null, null);
                            t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                            entire_variableList.Add(t6);
                        }
                        {
                            Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, null, null);
                            t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                            entire_variableList.Add(t7);
                        }
                        {
                            Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, null, null);
                            t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                            entire_variableList.Add(t8);
                        }
                        {
                            Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, null, null);
                            t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                            entire_variableList.Add(t9);
                        }
                    }
                }
                //Parameters to Be added if CALCPROPS is True ---End

            }


            //Stages:Stages:VARIABLES TO BE SHOWN IN "VARIABLES SELECTED" list box

            if (treeviewitem == StageTVI)
            {
                // Reset of the list and the child counter before the stage rows are built.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The stage selector lists stages 2 through nstages - 1 and preselects the last
                // one. With nstages = 10, items 2..9 are added and 9 is selected. With nstages of
                // 2 or less, the list stays empty.
                int nstages = GetNStage();
                // Enabling the stages section is what makes the stage selector usable. Every other
                // branch sets it to false.
                IsStagesSectionEnabled = true;

                // Emptied first, so selecting the stages section again lists each stage once.
                if (CB_Stages.HasItems)
                    CB_Stages.Items.Clear();
                for (int i = 2; i < nstages; i++)
                {
                    CB_Stages.Items.Add(i);
                }
                // The items are boxed ints, and the selector matches the item that equals nstages
                // - 1, so the last stage added is selected. When nstages is 2 or less no item
                // equals it and no stage is selected.
                CB_Stages.SelectedItem = nstages - 1;
                // The receivers and the feed selector are disabled and emptied as in the other
                // non-receiver sections. Only the stage selector stays active.
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Pressure, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // The stage lists its liquid flows grouped mass then mole, followed by the two
                    // vapor flows. That makes 11 plain rows before the component lookup.
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
                {
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow, null, null);
                    t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                    entire_variableList.Add(t6);
                }
                {
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow, null, null);
                    t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                    entire_variableList.Add(t7);
                }
                {
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow, null, null);
                    t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                    entire_variableList.Add(t8);
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow, null, null);
                    t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                    entire_variableList.Add(t9);
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMassFlow, null, null);
                    t10.label_selectedRow.Add(treeviewitem.Header + "." + t10.VariablesName);
                    entire_variableList.Add(t10);
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoleFlow, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                    entire_variableList.Add(t11);
                }
                {
                    // Fills childids for the stage composition variables below.
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, null, null);
                    // Here the lookup sits in t12's block. Only the block's position matters: it
                    // must run before any other composition row of the stage.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        }
                    }
                    t12.AddchildToVariable(t12, childids, treeviewitem);
                    entire_variableList.Add(t12);

                    foreach (var item in t12.childnode)
                    {
                        if (t12.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The stage uses the same composition order as the second condenser: mass
                    // fractions L, L1, L2, V, then mole fractions in the same order.
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                    t13.AddchildToVariable(t13, childids, treeviewitem);
                    entire_variableList.Add(t13);
                    foreach (var item in t13.childnode)
                    {
                        if (t13.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                    t14.AddchildToVariable(t14, childids, treeviewitem);
                    entire_variableList.Add(t14);
                    foreach (var item in t14.childnode)
                    {
                        if (t14.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t15 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, null, null);
                    t15.AddchildToVariable(t15, childids, treeviewitem);
                    entire_variableList.Add(t15);
                    foreach (var item in t15.childnode)
                    {
                        if (t15.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }

                {
                    Variablelist t16 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                    t16.AddchildToVariable(t16, childids, treeviewitem);
                    entire_variableList.Add(t16);
                    foreach (var item in t16.childnode)
                    {
                        if (t16.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t17 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);
                    t17.AddchildToVariable(t17, childids, treeviewitem);
                    entire_variableList.Add(t17);

                    foreach (var item in t17.childnode)
                    {
                        if (t17.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t18 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                    t18.AddchildToVariable(t18, childids, treeviewitem);
                    entire_variableList.Add(t18);
                    foreach (var item in t18.childnode)
                    {
                        if (t18.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t19 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, null, null);
                    t19.AddchildToVariable(t19, childids, treeviewitem);
                    entire_variableList.Add(t19);
                    foreach (var item in t19.childnode)
                    {
                        if (t19.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // After the eighth composition row, with 2 children each, the list holds 19
                    // and the counter 16, so the total is 35.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // The stage carries the same twelve holdup rows as the pot, in the same order.
                    // They raise the list to 31 and leave the counter at 16.
                    Variablelist t23 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMass, null, null);
                    t23.label_selectedRow.Add(treeviewitem.Header + "." + t23.VariablesName);
                    entire_variableList.Add(t23);
                }
                {
                    Variablelist t24 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMass, null, null);
                    t24.label_selectedRow.Add(treeviewitem.Header + "." + t24.VariablesName);
                    entire_variableList.Add(t24);
                }
                {
                    Variablelist t25 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Mass, null, null);
                    t25.label_selectedRow.Add(treeviewitem.Header + "." + t25.VariablesName);
                    entire_variableList.Add(t25);
                }
                {
                    Variablelist t26 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Mass, null, null);
                    t26.label_selectedRow.Add(treeviewitem.Header + "." + t26.VariablesName);
                    entire_variableList.Add(t26);
                }
                {
                    Variablelist t27 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoles, null, null);
                    t27.label_selectedRow.Add(treeviewitem.Header + "." + t27.VariablesName);
                    entire_variableList.Add(t27);
                }
                {
                    Variablelist t28 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoles, null, null);
                    t28.label_selectedRow.Add(treeviewitem.Header + "." + t28.VariablesName);
                    entire_variableList.Add(t28);
                }
                {
                    Variablelist t29 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Moles, null, null);
                    t29.label_selectedRow.Add(treeviewitem.Header + "." + t29.VariablesName);
                    entire_variableList.Add(t29);
                }
                {
                    Variablelist t30 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Moles, null, null);
                    t30.label_selectedRow.Add(treeviewitem.Header + "." + t30.VariablesName);
                    entire_variableList.Add(t30);
                }
                {
                    Variablelist t31 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidVolume, null, null);
                    t31.label_selectedRow.Add(treeviewitem.Header + "." + t31.VariablesName);
                    entire_variableList.Add(t31);
                }
                {
                    Variablelist t32 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporVolume, null, null);
                    t32.label_selectedRow.Add(treeviewitem.Header + "." + t32.VariablesName);
                    entire_variableList.Add(t32);
                }
                {
                    Variablelist t33 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Volume, null, null);
                    t33.label_selectedRow.Add(treeviewitem.Header + "." + t33.VariablesName);
                    entire_variableList.Add(t33);
                }
                {
                    Variablelist t34 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Volume, null, null);
                    t34.label_selectedRow.Add(treeviewitem.Header + "." + t34.VariablesName);
                    entire_variableList.Add(t34);
                }
                //Parameters to Be added if CALCPROPS is True ---Start
                if (currNode != null)
                {

                    // The stage checks CALCPROPS before reactions. This is the reverse of the pot,
                    // so on the stage the property rows come ahead of CGR.
                    CxsCase nodeCase = currNode.Case;
                    string path = currNode.Path + ".Input.CALCPROPS";
                    object value_calc = nodeCase.BatchGet(path, "value");
                    if (value_calc != null && Convert.ToBoolean(value_calc))
                    {
                        {
                            Variablelist t35 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, null, null);
                            t35.label_selectedRow.Add(treeviewitem.Header + "." + t35.VariablesName);
                            entire_variableList.Add(t35);
                        }
                        {
                            Variablelist t36 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, null, null);
                            t36.label_selectedRow.Add(treeviewitem.Header + "." + t36.VariablesName);
                            entire_variableList.Add(t36);
                        }
                        {
                            Variablelist t37 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, null, null);
                            t37.label_selectedRow.Add(treeviewitem.Header + "." + t37.VariablesName);
                            entire_variableList.Add(t37);
                        }
                        {
                            Variablelist t38 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, null, null);
                            t38.label_selectedRow.Add(treeviewitem.Header + "." + t38.VariablesName);
                            entire_variableList.Add(t38);
                        }
                        {
                            Variablelist t39 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, null, null);
                            t39.label_selectedRow.Add(treeviewitem.Header + "." + t39.VariablesName);
                            entire_variableList.Add(t39);
                        }
                    }
                }
                // As for the pot, generation rates are offered only when reactions exist under the
                // flowsheet root.
                if (currNode != null)
                {
                    // The same reaction check as in the pot, with the same regex-derived path.
                    // Only the count of returned ids decides whether CGR is added.
                    CxsCase nodeCase2 = currNode.Case;
                    string path = currNode.Path;
                    Regex regex = new Regex(@"(.*?\..*?)(:?\.)");
                    Match match = regex.Match(path);
                    string path2 = match.Groups[1].Value + ".Reactions.Reactions";
                    object value2 = nodeCase2.BatchGet(path2, "child_ids");
                    if (value2 != null)
                    {
                        List<string> blid = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

                        if (blid.Count > 0)
                        {
                            {
                                Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CGR, null, null);
                                // With 2 children, CGR adds one list row and 2 to the counter. In
                                // the example with CALCPROPS off, the list becomes 32 and the
                                // total 50.
                                t11.AddchildToVariable(t11, childids, treeviewitem);
                                entire_variableList.Add(t11);
                                foreach (var item in t11.childnode)
                                {
                                    if (t11.childnode.Count > 0)
                                    {
                                        countofChildNodes = countofChildNodes + 1;
                                    }
                                }
                                countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                            }
                        }
                    }
                }
                // Downcomer flooding and backup rows appear only when the block has at least one
                // Column Internals subobject.
                if (currNode != null)
                {
                    CxsCase nodeCase2 = currNode.Case;
                    // The "Column Internals" segment contains a space and is used exactly as
                    // written. Only the number of returned ids matters, not their names.
                    string path = currNode.Path + @".Subobjects.Column Internals";
                    object value2 = nodeCase2.BatchGet(path, "child_ids");
                    if (value2 != null)
                    {
                        List<string> blid = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

                        if (blid.Count > 0)
                        {
                            {
                                // Both downcomer rows are plain and come last in the stage list.
                                // In the example they make the final total 52: 34 list rows plus
                                // 18 children.
                                Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_FloodingApproach, null, null);
                                t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                                entire_variableList.Add(t11);
                            }
                            {
                                Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_backup_fraction, null, null);
                                t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                                entire_variableList.Add(t12);
                            }
                        }
                    }
                }
            }

            //DISTRECEIVERS:DISTILLATE RECEIVER:VARIABLES TO BE SHOWN IN "VARIABLES SELECTED" list box

            if (treeviewitem == DistillateReceiversTVI)
            {
                // Reset selected combobox index to top always
                CB_Receiver.IsEnabled = true;
                // The distillate and side-draw receiver selectors share one spot: one is shown and
                // enabled, the other collapsed.
                CB_Receiver.Visibility = Visibility.Visible;
                // Visibility is set only in the two receiver sections. The other sections disable
                // both receiver selectors but leave them as visible or collapsed as the last
                // receiver section set them.
                CB_SideDrawReceiver.IsEnabled = false;
                CB_SideDrawReceiver.Visibility = System.Windows.Visibility.Collapsed;
                // The items are cleared before the receiver numbers are added again, so picking
                // the section twice does not list each number twice.
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The stage section is switched off here, just as the receiver selectors are
                // switched off in the non-receiver sections.
                IsStagesSectionEnabled = false;
                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();


                // Resets the selection to the first receiver each time this section is chosen.
                combobox_receiver = 0;

                // Defaults to one receiver when the node or the NDISTRECV value is unavailable.
                int ndist_recv = 1;
                if (currNode != null)
                {
                    // NDISTRECV is read from the block's input. When it is missing, the default of
                    // one receiver set above stays in place.
                    CxsCase nodeCase = currNode.Case;
                    string path = currNode.Path + ".Input.NDISTRECV";
                    // BatchGet is called once for the null test and a second time for the read.
                    if (nodeCase.BatchGet(path, "value") != null)
                    {
                        // The unboxing cast requires NDISTRECV to come back as a boxed int.
                        ndist_recv = (int)nodeCase.BatchGet(path, "value");
                    }
                }
                // Receivers are numbered from 1. With NDISTRECV = 3, the items are 1, 2 and 3, and
                // index 0 (receiver 1) is selected.
                for (int i = 1; i <= ndist_recv; i++)
                {
                    CB_Receiver.Items.Add(i);
                }
                // combobox_receiver was set to 0 just above, so this selects the first receiver
                // whenever NDISTRECV gives at least one.
                CB_Receiver.SelectedIndex = combobox_receiver;

                {
                    // Fills childids for the receiver composition and component holdup variables.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMassF, null, null);
                    // The component lookup lives in CMassF's block, the first composition row of
                    // the receiver, so the CMoleF, CompMass and CompMoles rows below find childids
                    // filled.
                    if (currNode != null)
                    {
                        CxsCase nodeCase1 = currNode.Case;
                        string path2 = currNode.Path;
                        int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                        string path1 = path2.Substring(0, words_count);
                        path1 = path1 + "Components.Specifications.Input.TYPE";

                        object value2 = nodeCase1.BatchGet(path1, "child_ids");
                        if (value2 != null)
                        {
                            childids = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        }
                    }
                    t1.AddchildToVariable(t1, childids, treeviewitem);
                    entire_variableList.Add(t1);

                    foreach (var item in t1.childnode)
                    {
                        if (t1.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // With 3 children the list is 1 and the total 4, since no plain rows come
                    // before CMassF in this section.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // CMoleF uses the same ids. With 3 children the example reaches a list of 2, a
                    // counter of 6 and a total of 8.
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMoleF, null, null);
                    t2.AddchildToVariable(t2, childids, treeviewitem);
                    entire_variableList.Add(t2);
                    foreach (var item in t2.childnode)
                    {
                        if (t2.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // The two plain rows below add 2 to the list and nothing to the counter. The
                    // next total set in this branch comes after CompMass.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    // Total mass and moles are plain rows. The component mass and moles below are
                    // split per component.
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Mass, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);

                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Moles, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    // CompMass is split per component with the same childids. With 3 children the
                    // list reaches 5 and the counter 9, for a total of 14.
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMass, null, null);
                    t5.AddchildToVariable(t5, childids, treeviewitem);
                    entire_variableList.Add(t5);
                    foreach (var item in t5.childnode)
                    {
                        if (t5.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMoles, null, null);
                    t6.AddchildToVariable(t6, childids, treeviewitem);
                    entire_variableList.Add(t6);
                    foreach (var item in t6.childnode)
                    {
                        if (t6.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // The last row of the receiver. In the example the total is 18, and the final
                    // assignment gives the same, since no plain rows follow.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
            }

            //SIDEDRAWRECEIVERS:SIDE DRAW RECEIVERS:VARIABLES TO BE SHOWN IN "VARIABLES SELECTED" list box
            if (treeviewitem == SideDrawReceiverTVI)
            {
                // Shows the side-draw selector in place of the distillate receiver selector.
                CB_SideDrawReceiver.IsEnabled = true;
                // This mirrors the distillate receiver branch: the side-draw selector is shown and
                // enabled, and the distillate selector is collapsed and disabled.
                CB_SideDrawReceiver.Visibility = Visibility.Visible;
                CB_Receiver.IsEnabled = false;
                CB_Receiver.Visibility = System.Windows.Visibility.Collapsed;
                if (CB_SideDrawReceiver.HasItems)
                {
                    CB_SideDrawReceiver.Items.Clear();
                }

                IsStagesSectionEnabled = false;
                // Side draws use their own component list, childids1, filled once below. The
                // composition variables are then built from it.
                List<string> childids1 = new List<string>();
                // Stays null when the node is missing or the SDRECV_STRM lookup returns nothing.
                // In that case the side-draw selector gets no items.
                List<string> SDRECVStrmValues = null;

                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                // combobox_receiver is reset here as well. The same field sets the side-draw
                // selection below.
                combobox_receiver = 0;
                {
                    if (currNode != null)
                    {
                        CxsCase nodeCase12 = currNode.Case;
                        // The child_ids of SDRECV_STRM give the ids offered in the side-draw
                        // selector. The value of each id under the same path is read in the loop
                        // below.
                        string path2 = currNode.Path + ".Input.SDRECV_STRM";
                        object option_list = nodeCase12.BatchGet(path2, "option_list");
                        {
                            object value2 = nodeCase12.BatchGet(path2, "child_ids");
                            if (value2 != null)
                            {
                                // Split with no arguments splits on any whitespace. The Where then
                                // drops the empty pieces that runs of spaces produce.
                                SDRECVStrmValues = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

                                // The curve list receives every side-draw id, before the ones with
                                // an empty value are dropped below.
                                if (SDRECVStrmValues.Count > 0) { CurveList.IsCheckAll = false; CurveList.SetCurves(SDRECVStrmValues.ToArray()); }
                                // Entries whose value is the empty string are removed. The index
                                // steps back after a removal so that the entry shifted into slot j
                                // is also checked.
                                for (int j = 0; j <= SDRECVStrmValues.Count - 1; j++)
                                {
                                    // A worked trace: with ids S1, S2, S3 and an empty value for
                                    // S2, j=1 removes S2, j drops to 0, the loop's increment
                                    // brings it back to 1, and S3, now at index 1, is checked.
                                    if (nodeCase12.BatchGet(path2 + "." + SDRECVStrmValues[j], "value").ToString() == string.Empty)
                                    {
                                        SDRECVStrmValues.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                        }

                    }
                }

                // The selector is filled from the filtered list, so it can hold fewer entries than
                // the curve list was given.
                if (SDRECVStrmValues != null && SDRECVStrmValues.Count > 0)
                {
                    for (int i = 0; i < SDRECVStrmValues.Count; i++)
                    {
                        // Items are added in filtered order, so index 0 is the first side draw
                        // with a non-empty value.
                        CB_SideDrawReceiver.Items.Add(SDRECVStrmValues[i]);
                    }
                    // Selects the first remaining side draw.
                    CB_SideDrawReceiver.SelectedIndex = combobox_receiver;
                }

                if (currNode != null)
                {

                    // Unlike the other branches, the component lookup here runs once, outside any
                    // row block, and fills childids1. The order of the row blocks below therefore
                    // does not affect it.
                    CxsCase nodeCase1 = currNode.Case;
                    string path2 = currNode.Path;
                    // Same root-prefix lookup as in the other sections: the part of the path
                    // before "Blocks" plus the component specification path.
                    int words_count = path2.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                    string path1 = path2.Substring(0, words_count);
                    path1 = path1 + "Components.Specifications.Input.TYPE";

                    object value2 = nodeCase1.BatchGet(path1, "child_ids");
                    if (value2 != null)
                    {
                        childids1 = value2.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                    }
                }

                {
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMassF, null, null);
                    // All four component-resolved rows of the side draw use childids1. childids
                    // stays empty in this branch.
                    t1.AddchildToVariable(t1, childids1, treeviewitem);
                    entire_variableList.Add(t1);

                    foreach (var item in t1.childnode)
                    {
                        if (t1.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // With 3 children the list is 1 and the total 4, the same figures as the
                    // distillate receiver's first row.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMoleF, null, null);
                    t2.AddchildToVariable(t2, childids1, treeviewitem);
                    entire_variableList.Add(t2);
                    foreach (var item in t2.childnode)
                    {
                        if (t2.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Mass, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);

                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Moles, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMass, null, null);
                    t5.AddchildToVariable(t5, childids1, treeviewitem);
                    entire_variableList.Add(t5);
                    foreach (var item in t5.childnode)
                    {
                        if (t5.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
                {
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMoles, null, null);
                    t6.AddchildToVariable(t6, childids1, treeviewitem);
                    entire_variableList.Add(t6);
                    foreach (var item in t6.childnode)
                    {
                        if (t6.childnode.Count > 0)
                        {
                            countofChildNodes = countofChildNodes + 1;
                        }
                    }
                    // The row layout matches the distillate receiver's: 6 list rows and, with 3
                    // children for each of the four split rows, a total of 18.
                    countof_allVariablesList = entire_variableList.Count + countofChildNodes;
                }
            }


            //JACKETHEATING:JACKET HEATING:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == JacketHeatingTVI)
            {
                // Reset of the list and the child counter before the jacket heating rows.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The heating and cooling medium sections (jacket, coils, exchanger) have only
                // plain rows, with no component children and no selectors.
                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Five plain rows and no simulator reads, so this list is the same for every
                    // case. With no children, the total equals the list count, 5.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // The steam mass flow row appears only in the heating variants of the jacket,
                    // coils and exchanger.
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SteamMassFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_HDuty, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
            }

            //JACKETCOOLING:JACKET COOLING:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == JacketCoolingTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Jacket cooling has four rows: the three medium rows and the cooling duty,
                    // for a total of 4.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // The cooling variants leave out the steam flow row, and the jacket and coils
                    // use a cooling duty row in place of the heating one.
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CDuty, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
            }

            //COILSHEATING:COIL HEATING:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == CoilsHeatingTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Coils heating has the same five rows as jacket heating, in the same order.
                    // Only the section header in the labels differs.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SteamMassFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_HDuty, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
            }


            //COILSCOOLING:COIL COOLING:VARIABLES TO BE SHOWN IN varibabales tree view
            if (treeviewitem == CoilsCoolingTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Coils cooling has the same four rows as jacket cooling, so its total is 4.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CDuty, null, null);
                    t5.label_selectedRow.Add(treeviewitem.Header + "." + t5.VariablesName);
                    entire_variableList.Add(t5);
                }
            }

            //EXCHANGER:HEATING:VARIABLES TO BE SHOWN IN varibabales tree view
            if (treeviewitem == ExchangerHeatingTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Exchanger heating has six rows: the three medium rows, steam flow,
                    // recirculation rate and HCDuty.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    // Steam flow sits before the recirculation row. The cooling exchanger below
                    // has no steam row, so its recirculation row moves up one place.
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SteamMassFlow, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    // The exchanger adds a recirculation rate and uses a combined heating/cooling
                    // duty row.
                    Variablelist t7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate, null, null);
                    t7.label_selectedRow.Add(treeviewitem.Header + "." + t7.VariablesName);
                    entire_variableList.Add(t7);
                }
                {
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_HCDuty, null, null);
                    t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                    entire_variableList.Add(t8);
                }
            }

            //EXCHANGER:COOLING:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == ExchangerCoolingTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // Exchanger cooling has the heating exchanger's rows minus steam flow, five in
                    // all.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, null, null);
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);

                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);
                }
                {
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);
                }
                {
                    Variablelist t4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate, null, null);
                    t4.label_selectedRow.Add(treeviewitem.Header + "." + t4.VariablesName);
                    entire_variableList.Add(t4);
                }
                {
                    Variablelist t6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_HCDuty, null, null);
                    t6.label_selectedRow.Add(treeviewitem.Header + "." + t6.VariablesName);
                    entire_variableList.Add(t6);
                }
            }

            //REFLUXSPLITTER:VARIABLES TO BE SHOWN IN varibabales tree view

            if (treeviewitem == RefluxSplitterTVI)
            {
                // Reset of the list and the child counter before the reflux splitter rows.
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                CB_FeedNames.IsEnabled = false;
                if (CB_FeedNames.HasItems)
                    CB_FeedNames.Items.Clear();

                {
                    // The reflux splitter rows are all plain: total, liquid 1 and liquid 2
                    // distillate flows, reflux ratios and reflux rates.
                    Variablelist t8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LDistMoleFlow, null, null);
                    // Fifteen plain rows and no lookups. The total distillate flows, reflux ratio
                    // and reflux rates come first, followed by their liquid 1 and liquid 2 forms.
                    t8.label_selectedRow.Add(treeviewitem.Header + "." + t8.VariablesName);
                    entire_variableList.Add(t8);
                }
                {
                    Variablelist t9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LDistMassFlow, null, null);
                    t9.label_selectedRow.Add(treeviewitem.Header + "." + t9.VariablesName);
                    entire_variableList.Add(t9);
                }
                {
                    Variablelist t10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_RefluxRatio, null, null);
                    t10.label_selectedRow.Add(treeviewitem.Header + "." + t10.VariablesName);
                    entire_variableList.Add(t10);
                }
                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MoleRefluxRate, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MassRefluxRate, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1DistillateMoleFlow, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }
                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2DistillateMoleFlow, null, null);
                    t14.label_selectedRow.Add(treeviewitem.Header + "." + t14.VariablesName);
                    entire_variableList.Add(t14);
                }

                {
                    // The names t11 to t14 are used twice more in this branch. Each use has its
                    // own braces, so the names do not clash.
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1DistillateMassFlow, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2DistillateMassFlow, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1RefluxRatio, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }

                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2RefluxRatio, null, null);
                    t14.label_selectedRow.Add(treeviewitem.Header + "." + t14.VariablesName);
                    entire_variableList.Add(t14);
                }

                {
                    Variablelist t11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleRefluxRate, null, null);
                    t11.label_selectedRow.Add(treeviewitem.Header + "." + t11.VariablesName);
                    entire_variableList.Add(t11);
                }
                {
                    Variablelist t12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleRefluxRate, null, null);
                    t12.label_selectedRow.Add(treeviewitem.Header + "." + t12.VariablesName);
                    entire_variableList.Add(t12);
                }
                {
                    Variablelist t13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassRefluxRate, null, null);
                    t13.label_selectedRow.Add(treeviewitem.Header + "." + t13.VariablesName);
                    entire_variableList.Add(t13);
                }

                {
                    Variablelist t14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassRefluxRate, null, null);
                    t14.label_selectedRow.Add(treeviewitem.Header + "." + t14.VariablesName);
                    entire_variableList.Add(t14);
                }
            }

            //FEEDS:FEEDS:VARIABLES TO BE SHOWN IN "VARIABLES SELECTED" list box
            if (treeviewitem == FeedsTVI)
            {
                if (entire_variableList.Count > 0)
                {
                    entire_variableList.Clear();
                    countofChildNodes = 0;
                }

                // The stage section and the receiver selectors are switched off before the feed
                // selector is set up.
                IsStagesSectionEnabled = false;
                CB_Receiver.IsEnabled = false;
                if (CB_Receiver.HasItems)
                    CB_Receiver.Items.Clear();

                CB_SideDrawReceiver.IsEnabled = false;
                if (CB_SideDrawReceiver.HasItems)
                    CB_SideDrawReceiver.Items.Clear();

                // The feed selector is enabled and filled only when at least one feed name exists.
                // The first feed is preselected.
                List<string> childids1 = GetListofFeedNames();

                if (childids1.Count > 0)
                {
                    CB_FeedNames.IsEnabled = true;
                }
                // Names are added in the order GetListofFeedNames returns them. With an empty list
                // the selector stays disabled, as set above.
                for (int i = 0; i < childids1.Count; i++)
                {
                    CB_FeedNames.Items.Add(childids1[i]);
                }
                if (childids1.Count > 0)
                {
                    // Setting SelectedItem to the first name selects the first item, since that
                    // item is the same string.
                    CB_FeedNames.SelectedItem = childids1[0];
                }

                {
                    // Feed rows are plain flows. The feed they refer to is chosen in CB_FeedNames.
                    Variablelist t1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MassFlow, null, null);
                    // The labels carry only the section header and the row name. The feed name is
                    // not part of them, so switching feeds leaves the labels unchanged.
                    t1.label_selectedRow.Add(treeviewitem.Header + "." + t1.VariablesName);
                    entire_variableList.Add(t1);
                }
                {
                    Variablelist t2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MoleFlow, null, null);
                    t2.label_selectedRow.Add(treeviewitem.Header + "." + t2.VariablesName);
                    entire_variableList.Add(t2);

                }
                {
                    // The feeds list has three plain rows, so its total is 3.
                    Variablelist t3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VolumeFlow, null, null);
                    t3.label_selectedRow.Add(treeviewitem.Header + "." + t3.VariablesName);
                    entire_variableList.Add(t3);

                }
            }

            //Creates New Gridview Columns according to the categories available in the Datalist.
            // The row count is taken again here, so rows added after a branch's last
            // per-component variable count as well.
            countof_allVariablesList = entire_variableList.Count + countofChildNodes;
            // CreateGridControl_Variables receives the list and the row total. Assigning the
            // result replaces the previous data source, so no rows from the earlier section
            // remain.
            gcVariables.DataSource = CreateGridControl_Variables(entire_variableList, countof_allVariablesList);
            // for freezing the column in GridControl
            gcVariables.FreezeColumn(gcVariables.DataSource.Columns.First());
            // Runs on every call, after the data source is rebuilt and the first column frozen;
            // the handler is removed first so that it stays attached once.
            gcVariables.CellValueQueried -= new EventHandler<AspenTech.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs>(this.gcVariables_CellValueQueried);
            // Removing a handler that is not attached does nothing, so the first call is handled
            // the same way as later ones.
            gcVariables.CellValueQueried += new EventHandler<AspenTech.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs>(this.gcVariables_CellValueQueried);
        }

    }
}
