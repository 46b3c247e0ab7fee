/*
 * Rebuilds the variable grid of a custom time plot from the item selected in the category tree.
 * One list of Variablelist entries is filled for the stage, distillate receiver, side-draw
 * receiver or feed item, then passed with a row count to CreateGridControl_Variables and bound to
 * gcVariables. Scalar entries each get one label made of the tree item's header, a dot and the
 * variable name. Per-component entries get their rows from AddchildToVariable, using component IDs
 * read through BatchGet on the case of the current _nodeCxs node. The same case also decides the
 * optional stage rows: calculated properties, a reaction row and column-internals rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.IO;
using System.Windows.Threading;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.Engineering.GridControls.EventArgs;

using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Custom time plot: the variable grid rebuilt for the stage, receiver or feed picked.
    /// </summary>
    public partial class Custom : UserControl, IRibbonPlotWizardType
    {
        /// <summary>
        /// This function builds a grid with available results for selected block
        /// </summary>
        private void gc_ReloadVariables()
        {
            // A new list is created on every call, so no entries carry over from an earlier
            // selection. Entries reach the grid in the order they are added below, and that order
            // is the row order the user sees.
            List<Variablelist> Variables = new List<Variablelist>();
            // i accumulates child rows across every per-component entry of the branch that runs.
            // Each counting loop below adds that entry's childnode count, so four children on each
            // of two entries give i = 8.
            int i = 0;
            // rowscount is the number of grid rows to allocate: top-level entries plus child
            // entries, taken again once all entries are added.
            int rowscount = 0;


            // The as-cast yields null when the selected item is not a TreeViewItem. When no branch
            // below matches, Variables stays empty and rowscount comes out 0, but the grid is
            // still rebuilt.
            TreeViewItem treeSelecteditem = CategoriesTreeView.SelectedItem as TreeViewItem;
            // This check sits before any case query, so without a grid nothing is read from the
            // case and nothing is built.
            if (gcVariables == null)
                return;

            // n is null when _nodeCxs is null or is not a CxsNode. Every case lookup is then
            // skipped, listsubname stays empty, and the optional rows that depend on the case are
            // left out.
            var n = _nodeCxs as CxsNode;
            // Holds the component IDs. It stays empty unless the TYPE lookup returns a value, and
            // the branch that runs shares it with every one of its per-component entries.
            List<string> listsubname = new List<string>();

            // The stage branch adds fixed scalar rows, then per-component fraction rows, then
            // optional rows for calculated properties, reactions and column internals.
            if (treeSelecteditem == StageTVI) // the stage item of the category tree
            {
                if (Variables.Count > 0)
                    Variables.Clear();
                
                // Scalar rows all follow one pattern: a Variablelist is built with only a name,
                // and its label_selectedRow gets one entry made of the tree item's Header, a dot
                // and VariablesName. A header "H" and a name "T" give the label "H.T".
                Variablelist tempRow0 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, 
                                            null, null);
                tempRow0.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow0.VariablesName);
                Variables.Add(tempRow0);

                Variablelist tempRow1 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Pressure,
                                             null, null);
                tempRow1.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow1.VariablesName);
                Variables.Add(tempRow1);

                Variablelist tempRow2 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Duty, // the name of the variable whose results are shown
                                            null, null);
                tempRow2.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow2.VariablesName);
                Variables.Add(tempRow2);                

                Variablelist tempRow3 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow,
                                             null, null);
                tempRow3.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow3.VariablesName);
                Variables.Add(tempRow3);

                Variablelist tempRow4 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow,
                                             null, null);
                tempRow4.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow4.VariablesName);
                Variables.Add(tempRow4);
                Variablelist tempRow5 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow,
                                             null, null);
                tempRow5.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow5.VariablesName);
                Variables.Add(tempRow5);
                Variablelist tempRow6 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow,
                                             null, null);
                tempRow6.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow6.VariablesName);
                Variables.Add(tempRow6);

                Variablelist tempRow7 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow,
                                             null, null);
                tempRow7.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow7.VariablesName);
                Variables.Add(tempRow7);
                Variablelist tempRow8 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow,
                                             null, null);
                tempRow8.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow8.VariablesName);
                Variables.Add(tempRow8);
                Variablelist tempRow9 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMassFlow,
                                             null, null);
                tempRow9.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow9.VariablesName);
                Variables.Add(tempRow9);
                Variablelist tempRow10 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoleFlow,
                                             null, null);
                tempRow10.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow10.VariablesName);
                Variables.Add(tempRow10);

                // tempRow11 and the seven entries after it are per-component. No label is added
                // for them here; their rows come from AddchildToVariable using listsubname.
                Variablelist tempRow11 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMassF,null, null);
                
                // The component list is read once, here, and then reused for tempRow12 to
                // tempRow18 and for the reaction row. This lookup must therefore run before the
                // first AddchildToVariable call.
                if (n != null)
                {
                    CxsCase newActiveCase = n.Case;
                    // The paths of the lookups below are all derived from this node path.
                    string nodePath = n.Path;

                    //Find the first value position of "Blocks" in CxsCase.
                    int iBlocks = nodePath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                    // Keeps the path up to the first "Blocks", matched without regard to case, so
                    // the component TYPE node is addressed from the same root as the block. For
                    // example, "A.B.Blocks.C1" gives "A.B." and then
                    // "A.B.Components.Specifications.Input.TYPE". If the path has no "Blocks",
                    // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                    string sBlocks = nodePath.Substring(0, iBlocks);
                    sBlocks += "Components.Specifications.Input.TYPE";
                    // The reply is turned into text and split into IDs below. A null reply leaves
                    // listsubname empty, and the per-component entries then get an empty list.
                    object types = newActiveCase.BatchGet(sBlocks, "child_ids");
                    if (types != null)
                    {
                        // Split() with no arguments breaks on any whitespace and yields empty
                        // strings between repeated separators. The Where filter drops those, so "A
                        // B" gives the list [A, B].
                        listsubname = types.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    }
                }
                // The call receives the entry itself, the component IDs and the selected tree
                // item. The childnode list counted next is read after this call returns.
                tempRow11.AddchildToVariable(tempRow11, listsubname, treeSelecteditem);

                Variables.Add(tempRow11);
                // The inner test is true on every pass of the loop, so the loop adds exactly
                // childnode.Count to i. Three children add 3; with no children the loop adds
                // nothing.
                foreach (string item in tempRow11.childnode)
                {
                    if (tempRow11.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // Running total: tempRow0 to tempRow11 make 12 entries, so with 3 children i is 3
                // and rowscount is 15.
                rowscount = Variables.Count + i;

                Variablelist tempRow12 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, null, null);
                tempRow12.AddchildToVariable(tempRow12, listsubname, treeSelecteditem);
                Variables.Add(tempRow12);
                foreach (string item in tempRow12.childnode)
                {
                    if (tempRow12.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // Each per-component block repeats the same steps: build the entry, attach
                // children, add it, count its children, refresh rowscount. With 3 children each,
                // this point gives 13 entries plus i = 6, so rowscount is 19.
                rowscount = Variables.Count + i;

                Variablelist tempRow13 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, null, null);
                tempRow13.AddchildToVariable(tempRow13, listsubname, treeSelecteditem);
                Variables.Add(tempRow13);
                foreach (string item in tempRow13.childnode)
                {
                    if (tempRow13.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow14 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, null, null);
                tempRow14.AddchildToVariable(tempRow14, listsubname, treeSelecteditem);
                Variables.Add(tempRow14);
                foreach (string item in tempRow14.childnode)
                {
                    if (tempRow14.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow15 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, null, null);
                tempRow15.AddchildToVariable(tempRow15, listsubname, treeSelecteditem);
                Variables.Add(tempRow15);
                foreach (string item in tempRow15.childnode)
                {
                    if (tempRow15.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow16 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, null, null);// variable name, variable id, node name
                tempRow16.AddchildToVariable(tempRow16, listsubname, treeSelecteditem);
                Variables.Add(tempRow16);
                foreach (string item in tempRow16.childnode)
                {
                    if (tempRow16.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow17 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, null, null);
                tempRow17.AddchildToVariable(tempRow17, listsubname, treeSelecteditem);
                Variables.Add(tempRow17);
                foreach (string item in tempRow17.childnode)
                {
                    if (tempRow17.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow18 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, null, null);
                tempRow18.AddchildToVariable(tempRow18, listsubname, treeSelecteditem);
                Variables.Add(tempRow18);
                foreach (string item in tempRow18.childnode)
                {
                    if (tempRow18.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // With 3 children on each of the eight per-component entries, this point has 19
                // entries and i = 24, giving rowscount 43.
                rowscount = Variables.Count + i;

                // Scalar rows resume here with the vapor and liquid mass, moles and volume rows,
                // each labelled Header.name.
                Variablelist tempRow19 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMass,
                                             null, null);
                tempRow19.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow19.VariablesName);
                Variables.Add(tempRow19);
                Variablelist tempRow20 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMass,
                                             null, null);
                tempRow20.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow20.VariablesName);
                Variables.Add(tempRow20);
                Variablelist tempRow21 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Mass,
                                             null, null);
                tempRow21.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow21.VariablesName);
                Variables.Add(tempRow21);
                Variablelist tempRow22 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Mass,
                                             null, null);
                tempRow22.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow22.VariablesName);
                Variables.Add(tempRow22);
                Variablelist tempRow23 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoles,
                                             null, null);
                tempRow23.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow23.VariablesName);
                Variables.Add(tempRow23);
                Variablelist tempRow24 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoles,
                                             null, null);
                tempRow24.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow24.VariablesName);
                Variables.Add(tempRow24);
                Variablelist tempRow25 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Moles,
                                             null, null);
                tempRow25.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow25.VariablesName);
                Variables.Add(tempRow25);
                Variablelist tempRow26 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Moles,
                                             null, null);
                tempRow26.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow26.VariablesName);
                Variables.Add(tempRow26);

                Variablelist tempRow27 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidVolume,
                                             null, null);
                tempRow27.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow27.VariablesName);
                Variables.Add(tempRow27);
                Variablelist tempRow28 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporVolume,
                                            null, null);
                tempRow28.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow28.VariablesName);
                Variables.Add(tempRow28);
                Variablelist tempRow29 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Volume,
                                            null, null);
                tempRow29.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow29.VariablesName);
                Variables.Add(tempRow29);
                Variablelist tempRow30 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Volume,
                                            null, null);
                tempRow30.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow30.VariablesName);
                Variables.Add(tempRow30);

                // The five property rows appear only when the block's Input.CALCPROPS value exists
                // and converts to true. If the setting is off, the reaction and internals rows
                // move up in the grid.
                if (n != null)
                {
                    CxsCase newActiveCase = n.Case;
                    // For example, node path "A.B.Blocks.C1" gives
                    // "A.B.Blocks.C1.Input.CALCPROPS".
                    string calcpropsPath = n.Path + ".Input.CALCPROPS";
                    object result = newActiveCase.BatchGet(calcpropsPath, "value");
                    // Convert.ToBoolean accepts a bool, a number (nonzero is true) or the text
                    // "True"/"False" in any case. Any other text throws FormatException before a
                    // row is added.
                    if (result != null && Convert.ToBoolean(result))
                    {
                        Variablelist tempRow31 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity,
                                    null, null);
                        tempRow31.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow31.VariablesName);
                        Variables.Add(tempRow31);
                        Variablelist tempRow32 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity,
                                    null, null);
                        tempRow32.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow32.VariablesName);
                        Variables.Add(tempRow32);
                        Variablelist tempRow33 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity,
                                    null, null);
                        tempRow33.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow33.VariablesName);
                        Variables.Add(tempRow33);
                        Variablelist tempRow34 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity,
                                    null, null);
                        tempRow34.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow34.VariablesName);
                        Variables.Add(tempRow34);
                        Variablelist tempRow35 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension,
                                    null, null);
                        tempRow35.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow35.VariablesName);
                        Variables.Add(tempRow35);
                    }
                }
                if (n != null)
                {
                    CxsCase newActiveCase = n.Case;
                    var nodePath = n.Path;
                    // The lazy pattern captures the shortest prefix that holds one dot and ends
                    // just before the next dot; an optional colon may precede that dot. "A.B.C.D"
                    // gives group 1 "A.B", so the reactions path is "A.B.Reactions.Reactions".
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*?\..*?)(:?\.)");
                    System.Text.RegularExpressions.Match match = regex.Match(nodePath);
                    string reactionsPath = match.Groups[1].Value + ".Reactions.Reactions";
                    object types = newActiveCase.BatchGet(reactionsPath, "child_ids");
                    if (types != null)
                    {
                        var reactions = types.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                        // The CGR row is added only when at least one reaction ID exists. Its
                        // children still come from the component list, not from the reaction IDs.
                        if (reactions.Count > 0)
                        {
                            Variablelist tempRow36 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CGR, null, null);
                            // Children of the CGR row are counted into i the same way as the
                            // earlier per-component entries, so they are included in rowscount.
                            tempRow36.AddchildToVariable(tempRow36, listsubname, treeSelecteditem);
                            Variables.Add(tempRow36);
                            foreach (string item in tempRow36.childnode)
                            {
                                if (tempRow36.childnode.Count > 0)
                                {
                                    i++;
                                }
                            }
                            rowscount = Variables.Count + i;
                        }
                    }
                }

                if (n != null)
                {
                    CxsCase newActiveCase = n.Case;
                    var nodePath = n.Path;
                    // Any child ID under Subobjects.Column Internals enables the two downcomer
                    // rows. A null reply, or one with only whitespace, adds neither row.
                    var responseList = newActiveCase.BatchGet(nodePath + ".Subobjects.Column Internals", "child_ids");
                    if (responseList != null)
                    {
                        var list = responseList.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                        if (list.Count > 0)
                        {
                            Variablelist tempRow37 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_FloodingApproach, null, null);
                            tempRow37.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow37.VariablesName);
                            Variables.Add(tempRow37);
                            Variablelist tempRow38 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_backup_fraction, null, null);
                            tempRow38.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow38.VariablesName);
                            Variables.Add(tempRow38);
                        }
                    }
                }
            }
            // The distillate receivers branch adds component mass and mole fraction rows with
            // children, then total mass and moles as scalars, then component mass and moles with
            // children. It has no optional rows that depend on the case.
            if (treeSelecteditem == DistillateReceiversTVI)
            {
                if (Variables.Count > 0)
                    Variables.Clear();
                // The component lookup is repeated here because listsubname is filled only inside
                // the branch that runs.
                Variablelist tempRow39 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMassF, null, null);

                if (n != null) // a node with no name does not get here
                {
                    CxsCase newActiveCase = n.Case;
                    string nodePath = n.Path;

                    //Find the first value position of "Blocks" in CxsCase.
                    int iBlocks = nodePath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                    string sBlocks = nodePath.Substring(0, iBlocks);
                    sBlocks += "Components.Specifications.Input.TYPE";
                    object types = newActiveCase.BatchGet(sBlocks, "child_ids");
                    if (types != null)
                    {
                        listsubname = types.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    }
                }
                // The entry receives the same component list as the stage entries, so both
                // branches show the same component children.
                tempRow39.AddchildToVariable(tempRow39, listsubname, treeSelecteditem);
                Variables.Add(tempRow39);
                foreach (string item in tempRow39.childnode)
                {
                    if (tempRow39.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // With 3 children this gives 1 entry plus i = 3, so rowscount is 4.
                rowscount = Variables.Count + i;


                Variablelist tempRow40 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMoleF, null, null);
                tempRow40.AddchildToVariable(tempRow40, listsubname, treeSelecteditem);
                Variables.Add(tempRow40);
                foreach (string item in tempRow40.childnode)
                {
                    if (tempRow40.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // After tempRow40, 3 children each give 2 entries and i = 6, so rowscount is 8.
                rowscount = Variables.Count + i;


                Variablelist tempRow41 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Mass,
                                             null, null);
                tempRow41.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow41.VariablesName);
                Variables.Add(tempRow41);
                Variablelist tempRow42 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Moles,
                                             null, null);
                tempRow42.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow42.VariablesName);
                Variables.Add(tempRow42);
                Variablelist tempRow43 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMass, null, null);
                tempRow43.AddchildToVariable(tempRow43, listsubname, treeSelecteditem);
                Variables.Add(tempRow43);
                foreach (string item in tempRow43.childnode)
                {
                    if (tempRow43.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // The two scalar rows add entries but no children. This point has 5 entries and i
                // = 9 with 3 children each.
                rowscount = Variables.Count + i;

                Variablelist tempRow44 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMoles, null, null);
                tempRow44.AddchildToVariable(tempRow44, listsubname, treeSelecteditem);
                Variables.Add(tempRow44);
                foreach (string item in tempRow44.childnode)
                {
                    if (tempRow44.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                // Final distillate total with 3 children on each per-component entry: 6 entries
                // plus i = 12, so rowscount is 18.
                rowscount = Variables.Count + i;
            }
            // Side-draw receivers get the same six entries, lookup and counting as distillate
            // receivers, so a change to one block usually has to be made in the other as well.
            if (treeSelecteditem == SideDrawReceiverTVI)
            {
                if (Variables.Count > 0)
                    Variables.Clear();
                // The local names repeat those of the distillate branch; each if block is its own
                // scope, so the names do not clash.
                Variablelist tempRow39 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMassF, null, null);

                if (n != null) // a node with no name does not get here
                {
                    CxsCase newActiveCase = n.Case;
                    string nodePath = n.Path;

                    //Find the first value position of "Blocks" in CxsCase.
                    int iBlocks = nodePath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);

                    string sBlocks = nodePath.Substring(0, iBlocks);
                    sBlocks += "Components.Specifications.Input.TYPE";
                    object types = newActiveCase.BatchGet(sBlocks, "child_ids");
                    if (types != null)
                    {
                        listsubname = types.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    }
                }
                tempRow39.AddchildToVariable(tempRow39, listsubname, treeSelecteditem);
                Variables.Add(tempRow39);
                foreach (string item in tempRow39.childnode)
                {
                    if (tempRow39.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;


                Variablelist tempRow40 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CMoleF, null, null);
                tempRow40.AddchildToVariable(tempRow40, listsubname, treeSelecteditem);
                Variables.Add(tempRow40);
                foreach (string item in tempRow40.childnode)
                {
                    if (tempRow40.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;


                Variablelist tempRow41 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Mass,
                                             null, null);
                tempRow41.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow41.VariablesName);
                Variables.Add(tempRow41);
                Variablelist tempRow42 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_Moles,
                                             null, null);
                tempRow42.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow42.VariablesName);
                Variables.Add(tempRow42);
                Variablelist tempRow43 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMass, null, null);
                tempRow43.AddchildToVariable(tempRow43, listsubname, treeSelecteditem);
                Variables.Add(tempRow43);
                foreach (string item in tempRow43.childnode)
                {
                    if (tempRow43.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;

                Variablelist tempRow44 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_CompMoles, null, null);
                tempRow44.AddchildToVariable(tempRow44, listsubname, treeSelecteditem);
                Variables.Add(tempRow44);
                foreach (string item in tempRow44.childnode)
                {
                    if (tempRow44.childnode.Count > 0)
                    {
                        i++;
                    }
                }
                rowscount = Variables.Count + i;
            }
            // Feeds have only scalar flow rows, so rowscount is just their count.
            if (treeSelecteditem == FeedsTVI)
            {
                // No case lookup runs for feeds, so a null n does not change the three rows added
                // here.
                Variablelist tempRow45 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MassFlow,
                                             null, null);
                tempRow45.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow45.VariablesName);
                Variables.Add(tempRow45);
                Variablelist tempRow46 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_MoleFlow,
                                             null, null);
                tempRow46.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow46.VariablesName);
                Variables.Add(tempRow46);
                Variablelist tempRow47 = new Variablelist(WpfPLBatchSepResources.CustomPlot_Vars_VolumeFlow,
                                             null, null);
                tempRow47.label_selectedRow.Add(treeSelecteditem.Header + "." + tempRow47.VariablesName);
                Variables.Add(tempRow47);
            }
            // CreateGridControl_Variables receives both the entries and the row count, including
            // child rows and the rows added after the last per-component entry.
            rowscount = Variables.Count + i;
            // The list and the count go in together. Under any other method of counting rows, the
            // count would no longer match the entries and their children.
            gcVariables.DataSource = CreateGridControl_Variables(Variables, rowscount);
            // Freezing is redone on each reload because the data source has just been replaced. If
            // the source has no columns, LINQ's First throws InvalidOperationException.
            gcVariables.FreezeColumn(gcVariables.DataSource.Columns.First());
            // The handler is removed before it is added, so each reload leaves it attached once.
            gcVariables.CellValueQueried -= new System.EventHandler<CellValueQueriedEventArgs>(this.gcVariables_CellValueQueried);
            gcVariables.CellValueQueried += new System.EventHandler<CellValueQueriedEventArgs>(this.gcVariables_CellValueQueried);
        }
    }
}
