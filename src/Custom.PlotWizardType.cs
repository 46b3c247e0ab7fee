/*
 * Reads block inputs of the current CxsNode through its case's BatchGet and uses them to drive a
 * plot wizard control. Jacket heating and cooling option texts decide which rows of a variables
 * grid are collapsed, the case's component ids fill the curve list, and the block's feed ids are
 * read from its feed-stage input. The IRibbonPlotWizardType members translate ribbon field values
 * to and from the axis flags of _wizardPlot, hold an opaque config string, and, in Context, bind
 * the node and plot before setting default radio buttons. _nodeCxs, _wizardPlot,
 * _currentConfigValue and the radio button lists are the state these members share.
 */
namespace WpfPLBatchSep
{
    using AspenTech.AspenCxs;
    using AspenTech.AspenPlus.Happ;
    using AspenTech.AspenPlus.Infrastructure;
    using static AspenTech.AspenPlus.Infrastructure.SystemEnvironment;
    using AspenTech.AspenPlus.Localization;
    using AspenTech.AspenPlus.MMControls;
    using AspenTech.Engineering.GridControls;
    using Microsoft.Practices.Composite.Logging;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using MessageBox = System.Windows.MessageBox;

    public partial class Custom : UserControl, IRibbonPlotWizardType
    {
        #region CollapseRows_gcJHOptions using getJacketHeatingOption

        /// <summary>
        /// Hides grid rows whose Tag text names a jacket heating input that does not apply to
        /// heatingOption, matching rows by Tag.ToString(), so each row needs a non-null Tag. The
        /// named options only collapse rows and leave other rows' Visibility as it was; an unlisted
        /// option string, including an empty one, takes the default branch and makes every row
        /// visible. Example: "LMTD" collapses only the "(Medium temperature)" and "(Steam mass
        /// flow)" rows.
        /// </summary>
        private void CollapseRows_gcJHOptions(string heatingOption, DataTable allVariables_table)
        {                       
            // numrows is the last index, which is why the loops use <=; an empty table gives -1
            // and no loop body runs.
            int numrows = allVariables_table.Rows.Count - 1;
            switch (heatingOption)
            {
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "LMTD":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "STEAM HEATING":
                    // Steam heating depends on a second input, the steam limit value at the
                    // block's Input.JH_STEAMLIMT path, and this branch requires _nodeCxs to be a
                    // CxsNode.
                    CxsNode currentNode = _nodeCxs as CxsNode;
                    String steamStringVal = null;
                    CxsCase cxsCase = currentNode.Case;
                    string sPath = currentNode.Path + ".Input.JH_STEAMLIMT";
                    // BatchGet is called once to test for null and again to read the value, which
                    // is then cast to string.
                    if (cxsCase.BatchGet(sPath, "value") != null)
                        steamStringVal = (string)cxsCase.BatchGet(sPath,
                            "value");
                    // "HEAT" hides the three medium rows but does not collapse "(Steam mass
                    // flow)"; "DUTY" hides those three and steam mass flow as well; any other
                    // value, or a null one, collapses nothing.
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (steamStringVal == "HEAT")
                        {
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                                allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                                allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                                continue;
                            }
                        }
                        else if (steamStringVal == "DUTY")
                        {
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                                allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                                allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                                allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    break;
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                // The mass boilup, mole boilup and fraction vaporized options share one branch,
                // which also hides the "(Recirculation rate)" row.
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= numrows; i++)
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
                    break;
                default:
                    // Like the other cases, this loop runs to numrows, so every row is made visible.
                    for (int i = 0; i <= numrows; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        #endregion

        #region get Jacket Cooling Option and CollapseRows
        /// <summary>
        /// Reads the jacket cooling option code from the block's Input.JC_OPT, turns it into option
        /// text through strDic_JktCooling_options and passes that text to CollapseRows_gcJCOptions.
        /// Nothing changes when there is no CxsNode or the value is null; a code missing from the
        /// dictionary leaves coolingOption empty, which reaches the default branch and shows every
        /// row.
        /// </summary>
        private void getJacketCoolingOption(DataTable allVariables_table)
        {
            String coolingOptionCode = null;
            CxsNode currentNode = _nodeCxs as CxsNode;
            string coolingOption = "";
            if (currentNode != null)
            {
                CxsCase cxsCase = currentNode.Case;
                string sPath = currentNode.Path + ".Input.JC_OPT";
                if (cxsCase.BatchGet(sPath, "value") != null)
                {
                    coolingOptionCode = (string)cxsCase.BatchGet(sPath,
                        "value");
                    if (strDic_JktCooling_options.ContainsKey(coolingOptionCode))
                        coolingOption = strDic_JktCooling_options[coolingOptionCode];
                    CollapseRows_gcJCOptions(coolingOption, allVariables_table);
                }
            }
        }
        /// <summary>
        /// Cooling counterpart of CollapseRows_gcJHOptions with the same Tag matching,
        /// collapse-only behavior and default branch. The lists are shorter than for heating:
        /// SPECIFIED MEDIUM TEMPERATURE and SPECIFIED DUTY do not collapse "(Steam mass flow)", and
        /// LMTD collapses only "(Medium temperature)".
        /// </summary>
        private void CollapseRows_gcJCOptions(string coolingOption, DataTable allVariables_table)
        {
            int numrows = allVariables_table.Rows.Count - 1;
            switch (coolingOption)
            {
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "LMTD":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= numrows; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" ||
                            allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= numrows; i++)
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
                    break;
                default:
                    // Like the other cases, this loop runs to numrows, so every row is made visible.
                    for (int i = 0; i <= numrows; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Fills CurveList with the case's component ids, read as the child ids of
        /// Components.Specifications.Input.TYPE under the same root as the block's path; with no
        /// CxsNode or no value it returns without touching the list.
        /// </summary>
        private void InitCurveList()
        {
            var nodeCxsCurrent = _nodeCxs as CxsNode;
            if (nodeCxsCurrent == null)
            {
                return;
            }

            var cxsCase = nodeCxsCurrent.Case;
            var sNodePath = nodeCxsCurrent.Path;
            // The root is the part of the node path before "Blocks": for a path "Data.Blocks.B1"
            // startpos is 5, the substring is "Data." and sTypepath becomes
            // "Data.Components.Specifications.Input.TYPE".
            var startpos = sNodePath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
            var sTypepath = sNodePath.Substring(0, startpos);
            sTypepath += "Components.Specifications.Input.TYPE";
            object vType = cxsCase.BatchGet(sTypepath, "child_ids");
            if (vType == null)
            {
                return;
            }
            // child_ids come back as one string; Split() with no arguments splits on whitespace
            // and the filter drops the empty pieces, so "A  B" yields the two ids "A" and "B".
            var childIds = (from x in (vType.ToString()).Split()
                            where !String.IsNullOrWhiteSpace(x)
                            select x).ToList();
            // An empty id list leaves the curve list as it was; otherwise check-all is cleared
            // first and the ids are then handed to SetCurves as the curves.
            if (childIds.Count > 0)
            {
                CurveList.IsCheckAll = false;
                CurveList.SetCurves(childIds.ToArray());
            }
        }

        /// <summary>
        /// The ids of the block's feeds, read like the component ids in InitCurveList; empty when
        /// there is no CxsNode or the block has no feed.
        /// </summary>
        private List<string> GetListofFeedNames()
        {
            var feedNames = new List<string>();
            var nodeCxsCurrent = _nodeCxs as CxsNode;
            if (nodeCxsCurrent == null)
            {
                return feedNames;
            }
            // Stores the feed-stage path in _pathTofeedStages as a side effect, so after any call
            // that passes the node check the field holds this block's path.
            _pathTofeedStages = nodeCxsCurrent.Path + ".Input.FEED_STAGE";
            object vFeeds = nodeCxsCurrent.Case.BatchGet(_pathTofeedStages, "child_ids");
            if (vFeeds != null)
            {
                feedNames = vFeeds.ToString().Split().Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
            }
            return feedNames;
        }

        /// <summary>
        /// Writes the exception's message, source and stack trace to SystemEnvironment.Logger under
        /// the Exception category at High priority, and, when bDisplayMessageOnException is set,
        /// shows an error box that names the log file.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // {1} inserts a newline between the parts, and the invariant culture keeps the logged
            // text the same whatever the user's locale.
            var error = string.Format(CultureInfo.InvariantCulture, "Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}", new object[] { e.Message, System.Environment.NewLine, e.Source, e.StackTrace });
            SystemEnvironment.Logger.Log(error, Category.Exception, Priority.High);
            var logger = SystemEnvironment.Logger as DebugLogger;
            // The box appears only when the logger is a DebugLogger with a FilePath, because that
            // path is what the message shows; in every other case the error is only logged.
            if (bDisplayMessageOnException && logger != null && logger.FilePath != null)
            {
                var sMsg = string.Format(CultureInfo.CurrentCulture, ApwnResources.PlotUnhandledException, logger.FilePath);
                MMMessageBox.Show(sMsg, ApwnResources.AspenPlus, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
            }
        }

        #region IRibbonPlotWizardType Members

        /// <summary>
        /// The stage order and stage-on fields are shown as combo boxes and every other field name
        /// gets a plain control; CompareTo returns 0 only for equal strings.
        /// </summary>
        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            if (sField.CompareTo(_stageOrderFieldId) == 0 || sField.CompareTo(_stageOnFieldId) == 0)
            {
                return RibbonControlType.ComboBox;
            }
            return RibbonControlType.Control;
        }

        /// <summary>
        /// Reports a ribbon field's current value from the plot: stage order comes from
        /// ReverseXAxis (descending when reversed) and stage-on from SwapAxises (y axis when
        /// swapped). Other field names leave sCurrentVal unchanged. Reads _wizardPlot, which
        /// Context assigns.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                var reverse = _wizardPlot.PlotVal.ReverseXAxis;
                sCurrentVal = reverse ? _descending : _ascending;
                return;
            }
            if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                var swapaxises = _wizardPlot.PlotVal.SwapAxises;
                sCurrentVal = swapaxises ? _yAxis : _xAxis;
                return;
            }
        }

        /// <summary>
        /// Inverse of GetFieldStyle: only the exact _ascending text clears ReverseXAxis and only
        /// the exact _yAxis text sets SwapAxises, so any other value means descending order or the
        /// x axis respectively. Other field names change nothing.
        /// </summary>
        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                if (sValue.CompareTo(_ascending) == 0)
                {
                    _wizardPlot.PlotVal.ReverseXAxis = false;
                }
                else
                {
                    _wizardPlot.PlotVal.ReverseXAxis = true;
                }
                return;
            }
            if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                if (sValue.CompareTo(_yAxis) == 0)
                {
                    _wizardPlot.PlotVal.SwapAxises = true;
                }
                else
                {
                    _wizardPlot.PlotVal.SwapAxises = false;
                }
            }
        }

        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            sConfigValue = this._currentConfigValue;
        }

        /// <summary>
        /// The config string is kept as given; Context checks whether it is empty to decide whether
        /// default radio button choices are applied.
        /// </summary>
        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            this._currentConfigValue = sValue;
        }

        public bool CheckDataOnly { get { return _bCheckDataOnly; } set { _bCheckDataOnly = value; } }

        /// <summary>
        /// Binds the control to a node and a wizard plot, then prepares the phase and basis radio
        /// buttons. A null node or plot sets ierror to 1 and returns before any field changes;
        /// otherwise both are cast with as, so an object of another type leaves the matching field
        /// null.
        /// </summary>
        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }

            this._context = HNode as IHNode;
            this._wizardPlot = HWizardPlot as IHWizardPlot;

            string templateVal = "";

            GetNStage();

            GetBlockID();

            // The phase template decides how many phase buttons are enabled, counting from index
            // 0: four for Vapor-Liquid-Liquid, three for Vapor-Liquid-FreeWater and two for every
            // other case. Buttons are only enabled here, never disabled, and _phaseRadBtnList
            // needs at least as many entries as the chosen case touches.
            switch (templateVal)
            {
                case "Vapor-Liquid":
                case "Vapor-Liquid-LiquidCondenser":
                case "Vapor-Liquid-FreeWaterCondenser":

                    this._phaseRadBtnList[0].IsEnabled = true;
                    this._phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid-Liquid":
                    this._phaseRadBtnList[0].IsEnabled = true;
                    this._phaseRadBtnList[1].IsEnabled = true;
                    this._phaseRadBtnList[2].IsEnabled = true;
                    this._phaseRadBtnList[3].IsEnabled = true;
                    break;
                case "Vapor-Liquid-FreeWater":
                    this._phaseRadBtnList[0].IsEnabled = true;
                    this._phaseRadBtnList[1].IsEnabled = true;
                    this._phaseRadBtnList[2].IsEnabled = true;
                    break;
                default:
                    this._phaseRadBtnList[0].IsEnabled = true;
                    this._phaseRadBtnList[1].IsEnabled = true;
                    break;
            }
            // Defaults apply only while no config string has been set: the first basis button is
            // checked, and so is the first enabled phase button in list order, after which the
            // loop stops.
            if (String.IsNullOrEmpty(this._currentConfigValue))
            {
                this._basisRadBtnList[0].IsChecked = true;

                for (int i = 0; i < this._phaseRadBtnList.Count(); i++)
                {
                    if (this._phaseRadBtnList[i].IsEnabled)
                    {
                        this._phaseRadBtnList[i].IsChecked = true;
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
