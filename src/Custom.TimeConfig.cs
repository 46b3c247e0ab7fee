/*
 * Builds the configuration string for a time plot from the rows of SelectedVariablesDataGrid.
 * GetTimeConfig first reads the component IDs of the node's case. It then reduces each selected
 * path to a bare variable name in s_datagridList and matches those names against a table of
 * display names and result codes. For each match it appends a "$"-prefixed path piece to _sVarPath
 * and an axis name to _sYaxisName. The result packs these lists, a stage number, the block ID, a
 * title and fixed plot settings into one "!"-separated string; GetNStage and GetBlockID supply the
 * stage and block, and the fields _sTitle, _sTimeConfig and s_datagridList are written along the
 * way.
 */
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.Engineering.GridControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace WpfPLBatchSep
{
    public partial class Custom : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate, INotifyPropertyChanged
    {
        #region Timeplot ConfigLoad
        /// <summary>
        /// Returns String.Empty when no selected row matches a vars_map key, including when the
        /// grid is empty. Otherwise it returns the config built for the last match, which already
        /// holds every match's path piece and axis name because those lists accumulate across the
        /// loops.
        /// </summary>
        private string GetTimeConfig()
        {
            // s_datagridList is read by grid-row index in the matching loop below, so entries from
            // an earlier call are removed before it is refilled.
            s_datagridList.Clear();
            String _sConfig = String.Empty;
            string _sVarPath = string.Empty;
            string _sYaxisName = string.Empty;
            String _sTimeName = String.Empty;
            String _sCount = "";                   //To count dot in selected variable
            // Computed once up front. It is used only for rows whose path names neither a
            // condenser nor a reflux drum when the config string is assembled.
            int _nStage = GetNStage();
            String _sBlock = GetBlockID();
            // _sTitle is reset here and not set again in this method, so the TabTitle field
            // written below comes out empty.
            _sTitle = string.Empty;
            CxsNode cxsNode = _nodeCxs as CxsNode;
            List<string> sComponentsList = new List<string>();
            String sComponentString = string.Empty;
            // When _nodeCxs is not a CxsNode, the component list stays empty, so no per-component
            // piece can be built for rows with more than one dot.
            if (cxsNode != null)
            {
                CxsCase cxsCase = cxsNode.Case;
                string blockPath = cxsNode.Path;
                // The component spec is addressed relative to the part of the node path before
                // "Blocks", matched case-insensitively. If the node path were
                // "Root.Data.Blocks.B1", the lookup path would become
                // "Root.Data.Components.Specifications.Input.TYPE". A path without "Blocks" gives
                // -1 here, and Substring then throws ArgumentOutOfRangeException.
                int index1 = blockPath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
                string componentNodePath = blockPath.Substring(0, index1);
                componentNodePath += "Components.Specifications.Input.TYPE";
                // The child IDs of that node are the component IDs. A null result leaves the list
                // empty.
                object childID = cxsCase.BatchGet(componentNodePath, "child_ids");
                if (childID != null)
                {
                    // An empty separator array makes Split break on whitespace, and the Where
                    // drops empty pieces, so "A  B C" yields A, B and C.
                    sComponentsList = childID.ToString().Split(new char[] { }).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                }
            }
            // This is a list of pairs, not a dictionary, because codes repeat: boilup and vapor
            // flow rates share "FMVOUT" and "FVOUT". A selection whose name matches more than one
            // entry is emitted once per match.
            List<KeyValuePair<String, String>> vars_map = new List<KeyValuePair<String, String>>();
            // Keys are localized resource strings compared with the bare names taken from the
            // grid. Values are the result codes that end up in VarPaths.
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Temperature, "T"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Pressure, "P"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Duty, "QNET"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MassBoilupRate, "FMVOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MoleBoilupRate, "FVOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LMassF, "XM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1MassF, "XM1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2MassF, "XM2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VMassF, "YM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LMoleF, "X"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleF, "X1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleF, "X2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VMoleF, "Y"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporMass, "MMV"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMass, "MML"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Mass, "MML1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Mass, "MML2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoles, "MV"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoles, "ML"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Moles, "ML1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Moles, "ML2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidVolume, "VL"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporVolume, "VV"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1Volume, "VL1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2Volume, "VL2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CGR, "RATE"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMassFlow, "FMLOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MassFlow, "FML1OUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MassFlow, "FML2OUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidMoleFlow, "FLOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid1MoleFlow, "FL1OUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Liquid2MoleFlow, "FL2OUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporMassFlow, "FMVOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporMoleFlow, "FVOUT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidDensity, "RHOML"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporDensity, "RHOMV"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LiquidViscosity, "VISCL"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VaporViscosity, "VISCV"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_SurfaceTension, "SURFL"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_FloodingApproach, "FLOODFAC"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Downcomer_backup_fraction, "DCBACKUPFRAC"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CMassF, "ZM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CMoleF, "Z"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Mass, "MM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_Moles, "M"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CompMass, "MMC"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CompMoles, "MC"));
            // The POT_HEATTRANSFER codes get jacket, coils or exchanger suffixes added in the
            // matching loop.
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MediumTemperature, "POT_HEATTRANSFER_TMED"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MediumMassFlowRate, "POT_HEATTRANSFER_FMMED"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MediumInletTemperature, "POT_HEATTRANSFER_TMEDIN"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_SteamMassFlow, "POT_HEATTRANSFER_FMSTEAM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate, "POT_HEATTRANSFER_FMEXTHX"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_HCDuty, "POT_HEATTRANSFER_Q"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_HDuty, "POT_HEATTRANSFER_QHEAT"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_CDuty, "POT_HEATTRANSFER_QCOOL"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LDistMoleFlow, "FDIST"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_LDistMassFlow, "FMDIST"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_RefluxRatio, "REFLUXRATIOC"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MoleRefluxRate, "FREFLUX"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MassRefluxRate, "FMREFLUX"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1DistillateMoleFlow, "FDIST1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1DistillateMassFlow, "FMDIST1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2DistillateMoleFlow, "FDIST2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2DistillateMassFlow, "FMDIST2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1RefluxRatio, "REFLUXRATIO1C"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2RefluxRatio, "REFLUXRATIO2C"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1MoleRefluxRate, "FREFLUX1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2MoleRefluxRate, "FREFLUX2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L1MassRefluxRate, "FMREFLUX1"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_L2MassRefluxRate, "FMREFLUX2"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MassFlow, "FM"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_MoleFlow, "F"));
            vars_map.Add(new KeyValuePair<string, string>(WpfPLBatchSepResources.CustomPlot_Vars_VolumeFlow, "FV"));
            // This pass turns each selected path into the bare variable name used for lookup in
            // vars_map. s_datagridList was emptied at the start, so its entries follow the grid's
            // rows from index 0.
            for (int i = 0; i < SelectedVariablesDataGrid.Items.Count; i++)
            {
                // The full path text of this grid row, which is split on dots below.
                string sTempSelectedVariables = ((Selected_variablelist)SelectedVariablesDataGrid.Items[i]).SelectedVariables;
                string sPowerStr = string.Empty;
                // The row tag is compared against the three duty names wrapped in parentheses,
                // such as "(" + _strHDuty + ")". Any other tag leaves sPowerStr empty.
                String dataGridRowTag = ((Selected_variablelist)SelectedVariablesDataGrid.Items[i]).dataGridrowTag.ToString();

                // For a duty row, every occurrence of _strDuty in the path is replaced by the
                // tag's duty name. The name later compared with vars_map keys is then that
                // specific duty rather than _strDuty.
                if (dataGridRowTag.Equals("(" + _strHCDuty + ")"))
                {
                    sPowerStr = sTempSelectedVariables.Replace(_strDuty, _strHCDuty);
                }
                else if (dataGridRowTag.Equals("(" + _strHDuty + ")"))
                {
                    sPowerStr = sTempSelectedVariables.Replace(_strDuty, _strHDuty);
                }
                else if (dataGridRowTag.Equals("(" + _strCDuty + ")"))
                {
                    sPowerStr = sTempSelectedVariables.Replace(_strDuty, _strCDuty);
                }
                #region For splitting selected Variable
                // Dots are counted as a string. "1" takes the single-dot branch and any larger
                // count takes the middle-segment branch. A path with no dot takes neither and adds
                // nothing to s_datagridList.
                _sCount = sTempSelectedVariables.Count(cdot => cdot == '.').ToString();
                if (_sCount == "1")
                {
                    int dotIndex = sTempSelectedVariables.IndexOf(".");
                    // For "A.B", dotIndex is 1 and the kept name is "B".
                    sTempSelectedVariables = sTempSelectedVariables.Substring(dotIndex + 1);

                    if (dataGridRowTag.Equals("(" + _strHCDuty + ")") || dataGridRowTag.Equals("(" + _strHDuty + ")") || dataGridRowTag.Equals("(" + _strCDuty + ")"))
                    {
                        // dotIndex was found in the original text. The duty swap happens after the
                        // dot, so the same offset still cuts off the unit prefix.
                        sPowerStr = sPowerStr.Substring(dotIndex + 1);
                        s_datagridList.Add(sPowerStr);
                    }
                    else
                    {
                        s_datagridList.Add(sTempSelectedVariables);
                    }
                }
                else if (Convert.ToInt32(_sCount) > 1)
                {
                    // With two or more dots, the name is the text between the first and the last
                    // dot. For "A.B.C", index1 is 2, index2 is 3, the length is 1 and the name is
                    // "B". For "A.B.C.D" it is "B.C".
                    int index1 = sTempSelectedVariables.IndexOf(".") + 1;
                    int index2 = sTempSelectedVariables.LastIndexOf(".");
                    int indexLen = index2 - index1;
                    sTempSelectedVariables = sTempSelectedVariables.Substring(index1, indexLen);
                    s_datagridList.Add(sTempSelectedVariables);
                }
                #endregion
            }
            // Matching runs only when there are rows. s_datagridList[k] is read with the same
            // index k as the grid row.
            if (SelectedVariablesDataGrid.Items.Count > 0)
            {
                // vars_map is the outer loop, so path pieces and axis names come out in vars_map
                // order, not grid order. If a Pressure row is first in the grid and a Temperature
                // row second, Temperature still comes first because its pair comes first in
                // vars_map. Rows with the same name keep their grid order among themselves.
                for (int j = 0; j < vars_map.Count; j++)
                {
                    for (int k = 0; k < SelectedVariablesDataGrid.Items.Count; k++)
                    {
                        // Exact, case-sensitive equality between the row's bare name and the
                        // display-name key.
                        if (s_datagridList[k] == vars_map[j].Key)
                        {
                            List<String> selectedAxisName = new List<string>();
                            string selectedPath = ((Selected_variablelist)SelectedVariablesDataGrid.Items[k]).SelectedVariables;
                            string sId = null;
                            // This is the text before the first dot. The condenser branches
                            // compare it for equality, while the later branches search the whole
                            // path with Contains.
                            string unitOperationType = selectedPath.Split('.')[0];
                            selectedAxisName.Add(selectedPath);
                            // sComponentString takes the text between the first "(" and the next
                            // ")", for example "3" from "X(3).Y". It is declared outside the
                            // loops, so a path without "(" keeps the value from the last path that
                            // had one.
                            if (selectedPath.Contains("("))
                            {
                                sComponentString = selectedPath.Split(new char[] { '(', ')' })[1];
                            }
                            // _sTimeConfig restarts from _sTimePlot on each match and then gets
                            // "!" plus the code below. After the loops it reflects only the last
                            // match, and it is not part of the returned string.
                            _sTimeConfig = _sTimePlot;
                            string varName = "";
                            int countdot = -1;
                            countdot = selectedPath.Count(cdot => cdot == '.');
                            // More than one dot marks a per-component selection. sId is the text
                            // after the last dot, for example "C" from "A.B.C".
                            if (countdot > 1)
                            {
                                sId = selectedPath.Substring(selectedPath.LastIndexOf('.') + 1);
                            }
                            // selectedAxisName holds only selectedPath, so this loop body runs
                            // once per match.
                            for (int t = 0; t < selectedAxisName.Count; t++)
                            {
                                // varName is the code side of the matched pair, for example "T"
                                // for the temperature entry.
                                varName = vars_map[j].Value;
                                if (countdot > 1)
                                {
                                    // sId is looked up among the component IDs read at the start.
                                    // The first equal ID builds one path piece and breaks. If no
                                    // ID is equal, no piece is added for this match, though the
                                    // axis name below still is.
                                    for (int f = 0; f < sComponentsList.Count; f++)
                                    {
                                        if (sId.Equals(sComponentsList[f]))
                                        {
                                            // The first true test wins, in this order. A condenser
                                            // puts stage 1 and the component in the index, a
                                            // second condenser puts -1, and a reflux drum puts 0.
                                            // With code X and component C, a condenser gives
                                            // "$X(1,C)".
                                            if (unitOperationType.Equals(WpfPLBatchSepResources.Condenser))
                                            {
                                                _sVarPath = _sVarPath + "$" + varName + "(1," + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else if (unitOperationType.Equals(WpfPLBatchSepResources.SecondCondenser))
                                            {
                                                _sVarPath = _sVarPath + "$" + varName + "(-1," + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else if (selectedPath.Contains(WpfPLBatchSepResources.RefluxDrum))
                                            {
                                                _sVarPath = _sVarPath + "$" + varName + "(0," + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else if (selectedPath.Contains(WpfPLBatchSepResources.Stage))
                                            {
                                                // For a stage, the parenthesized text from the path
                                                // becomes the stage index. With "3", code X and
                                                // component C, the piece is "$X(3,C)".
                                                _sVarPath = _sVarPath + "$" + varName + "(" + sComponentString + "," + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else if (selectedPath.Contains(WpfPLBatchSepResources.DistillateReceiver))
                                            {
                                                // Receivers use a prefixed name with the receiver
                                                // index taken from the parentheses, for example
                                                // "$DISTRECV(2)_X(C)".
                                                _sVarPath = _sVarPath + "$" + "DISTRECV" + "(" + sComponentString + ")" + "_" + varName + "(" + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else if (selectedPath.Contains(WpfPLBatchSepResources.SideDrawReceiver))
                                            {
                                                _sVarPath = _sVarPath + "$" + "SDRECEIVERS" + "(" + sComponentString + ")" + "_" + varName + "(" + sComponentsList[f] + ")";
                                                break;
                                            }
                                            else
                                            {
                                                // Any other unit uses "*" for the stage, for example
                                                // "$X(*,C)".
                                                _sVarPath = _sVarPath + "$" + varName + "(*," + sComponentsList[f] + ")";
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (unitOperationType.Equals(WpfPLBatchSepResources.Condenser))
                                {
                                    // Scalar selections (at most one dot) follow the same unit
                                    // order without a component: "$T(1)" for a condenser, "$T(-1)"
                                    // for a second condenser and "$T(0)" for a reflux drum.
                                    _sVarPath = _sVarPath + "$" + varName + "(1)";
                                }
                                else if (unitOperationType.Equals(WpfPLBatchSepResources.SecondCondenser))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "(-1)";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.RefluxDrum))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "(0)";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.Stage))
                                {
                                    // With "3" in the parentheses and code T, this gives "$T(3)".
                                    _sVarPath = _sVarPath + "$" + varName + "(" + sComponentString + ")";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.DistillateReceiver))
                                {
                                    _sVarPath = _sVarPath + "$" + "DISTRECV" + "(" + sComponentString + ")" + "_" + varName;
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.SideDrawReceiver))
                                {
                                    _sVarPath = _sVarPath + "$" + "SDRECEIVERS" + "(" + sComponentString + ")" + "_" + varName;
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.JacketHeating + "." + WpfPLBatchSepResources.Duty) || selectedPath.Contains(WpfPLBatchSepResources.JacketCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    // Duty rows of a jacket, coils or external exchanger append a
                                    // suffix to the code. If the matched code is
                                    // POT_HEATTRANSFER_Q, the piece is
                                    // "$POT_HEATTRANSFER_QJACKET". These tests run before the
                                    // _CALC tests below, so a path matching both takes the duty
                                    // suffix.
                                    _sVarPath = _sVarPath + "$" + varName + "JACKET";

                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.CoilsHeating + "." + WpfPLBatchSepResources.Duty) || selectedPath.Contains(WpfPLBatchSepResources.CoilsCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "COILS";

                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.ExchangerHeating + "." + WpfPLBatchSepResources.Duty) || selectedPath.Contains(WpfPLBatchSepResources.ExchangerCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "EXTHX";

                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.JacketHeating) && !selectedPath.Contains(WpfPLBatchSepResources.JacketHeating + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    // Other jacket, coils and exchanger variables get a heating or
                                    // cooling _CALC suffix. For example, the code
                                    // POT_HEATTRANSFER_TMED gives
                                    // "$POT_HEATTRANSFER_TMEDHEATJACKET_CALC".
                                    _sVarPath = _sVarPath + "$" + varName + "HEATJACKET_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.JacketCooling) && !selectedPath.Contains(WpfPLBatchSepResources.JacketCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "COOLJACKET_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.CoilsHeating) && !selectedPath.Contains(WpfPLBatchSepResources.CoilsHeating + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "HEATCOILS_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.CoilsCooling) && !selectedPath.Contains(WpfPLBatchSepResources.CoilsCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_Duty))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "COOLCOILS_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.ExchangerHeating) && !selectedPath.Contains(WpfPLBatchSepResources.ExchangerHeating + "." + WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "HEATEXTHX_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.ExchangerHeating + "." + WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate))
                                {
                                    // A recirculation-rate path on the exchanger gets only
                                    // "_CALC", for example "$POT_HEATTRANSFER_FMEXTHX_CALC".
                                    _sVarPath = _sVarPath + "$" + varName + "_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.ExchangerCooling) && !selectedPath.Contains(WpfPLBatchSepResources.ExchangerCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "COOLEXTHX_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.ExchangerCooling + "." + WpfPLBatchSepResources.CustomPlot_Vars_RecirculationRate))
                                {
                                    _sVarPath = _sVarPath + "$" + varName + "_CALC";
                                }
                                else if (selectedPath.Contains(WpfPLBatchSepResources.RefluxSplitter))
                                {
                                    // Reflux splitter values use a SPLIT prefix, for example
                                    // "$SPLIT_X".
                                    _sVarPath = _sVarPath + "$" + "SPLIT" + "_" + varName;
                                }
                                else if(selectedPath.Contains(WpfPLBatchSepResources.Feeds))
                                {
                                    // Feed values use the parenthesized text as the index inside
                                    // CHARGE(...), for example "$CHARGE(1)_X".
                                    _sVarPath = _sVarPath + "$" + "CHARGE"+ "("+ sComponentString + ")"+"_"+varName;
                                }
                                else
                                {
                                    // Every other scalar falls back to all stages, for example
                                    // "$T(*)".
                                    _sVarPath = _sVarPath + "$" + varName + "(*)";
                                }
                                // These three updates run whether or not a path piece was added
                                // above.
                                _sTimeConfig = _sTimeConfig + "!" + varName;
                                _sTimeName = WpfPLBatchSepResources.CustomTimePlot_WindowTitle;
                                // _sYaxisName gains "$" plus the full selected path, so after two
                                // matches it reads "$path1$path2", alongside the pieces in
                                // _sVarPath.
                                _sYaxisName = _sYaxisName + "$" + selectedAxisName[t];
                            }
                            // The condenser and the second condenser both get nStage 1. These
                            // checks use the same resource strings as the path branches above.
                            if (selectedPath.Contains(WpfPLBatchSepResources.Condenser) || selectedPath.Contains(WpfPLBatchSepResources.SecondCondenser))
                            {
                                // The config is a set of name:value fields separated by "!", each
                                // value starting with "$", such as
                                // "Type:$TimePlot!VarPaths:$T(1)!nStage:$1!...". VarPaths and
                                // YAxisNames already carry their own leading "$".
                                _sConfig = ("Type:$TimePlot!VarPaths:" + _sVarPath + "!nStage:$" + ("1") + "!PlotTitle:$" + _sTimeName + 
                                    "!YAxisNames:" + _sYaxisName + "!BlockPath:$" + (_sBlock) + "!TabTitle:$" + _sTitle);
                            }
                            else if (selectedPath.Contains(WpfPLBatchSepResources.RefluxDrum))
                            {
                                // A reflux drum row reports stage 0. The condenser test comes
                                // first, so a path matching both gets 1.
                                _sConfig = ("Type:$TimePlot!VarPaths:" + _sVarPath + "!nStage:$" + ("0") + "!PlotTitle:$" + _sTimeName + 
                                    "!YAxisNames:" + _sYaxisName + "!BlockPath:$" + (_sBlock) + "!TabTitle:$" + _sTitle);
                            }
                            else
                            {
                                // All other rows use the value from GetNStage.
                                _sConfig = ("Type:$TimePlot!VarPaths:" + _sVarPath + "!nStage:$" + (_nStage) + "!PlotTitle:$" + _sTimeName + "!YAxisNames:" 
                                    + _sYaxisName + "!BlockPath:$" + (_sBlock) + "!TabTitle:$" + _sTitle);

                            }
                            // _sConfig is rebuilt on every match, so the returned nStage comes
                            // from the last matched row in vars_map order, while VarPaths and
                            // YAxisNames hold every match so far. The appended PlotSettings XML
                            // turns on multiple y-axes, the title and the legend.
                            _sConfig = (_sConfig + "!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n" +
                                     "                                     <OtherSettings>\r\n" +
                                     "                                      <ShowTitle>true</ShowTitle>\r\n" +
                                     "                                      <ShowLegend>true</ShowLegend>\r\n" +
                                     "                                     </OtherSettings>\r\n" +
                                     "                                        </Scpc>");
                        }
                    }
                }
            }
            // Still String.Empty if no row matched a key.
            return _sConfig;
        }
        #endregion
    }
}
