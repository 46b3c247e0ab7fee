/*
 * Provides a ribbon plot wizard that draws a temperature profile over a block's condenser, stages
 * and pot. The host first calls Context with a tree node and a wizard plot. This sets the control
 * context, which supplies temperature units and values. The ribbon then reads and writes the
 * temperature unit and two axis styles through the field methods. GetConfigData builds a
 * profile-plot configuration string from the stage count and block id, both read through the
 * CxsNode. UpdateWizardData reads every stage temperature in the chosen unit and writes the points
 * into the plot, using the unit kept in _currentTempUnit since SetFieldData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using WpfPlotwizard;
using Image = System.Drawing.Image;


namespace WpfPLBatchSep
{
    [System.Runtime.InteropServices.ProgId("WpfPLBatchSep.Temperature")]
    public partial class Temperature : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {

        /// <summary>
        /// The tree node given to Context; UpdateWizardData reaches the application tree through
        /// it, so Context must run before any update.
        /// </summary>
        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        /// <summary>
        /// Dynamic object taken from the Data node; while it is null, unit lists are null, the
        /// current unit reads as empty and all temperatures stay 0.0.
        /// </summary>
        private object _mvarControlContext;
        private string _plotName;

        private PlotwizardHelper _help = new PlotwizardHelper();

        /// <summary>
        /// Unit picked in the ribbon; empty means UpdateWizardData fills it with the pot
        /// temperature's current units.
        /// </summary>
        private string _currentTempUnit = string.Empty;
        /// <summary>
        /// Rebuilt on every GetConfigData call and replaced outright by SetConfigData.
        /// </summary>
        private string _currentConfigValue = string.Empty;

        /// <summary>
        /// Used only when it holds a CxsNode; any other value gives a stage count of 0 and an empty
        /// block id.
        /// </summary>
        private object _nodeCxs;
        Image _imgBitmap = null;
        private bool _bHasInputDialog = false;
        /// <summary>
        /// Filled by SetVariables in the constructor with the pot temperature path.
        /// </summary>
        private string[] _VarNames;
        private bool _bCheckDataOnly = false;

        /// <summary>
        /// Written as the Type entry at the start of the config string.
        /// </summary>
        string sProfilePlot = "ProfilePlot";

        string _sTitle = string.Empty;
        string _sYAxisName = string.Empty;

        /// <summary>
        /// The resource name must match the embedded icon's manifest name exactly, because
        /// GetManifestResourceStream returns null for an unknown name and the Bitmap cannot then be
        /// built.
        /// </summary>
        public Temperature()
        {
            this.InitializeComponent();

            _currentConfigValue = string.Empty;
            _bHasInputDialog = false;

            if (_imgBitmap == null)
            {
                Assembly oAssemblyExecute = Assembly.GetExecutingAssembly();
                Stream oStream = oAssemblyExecute.GetManifestResourceStream(
                        "WpfPLBatchSep.Images.temp.ico");
                _imgBitmap = new Bitmap(oStream);
            }

            SetVariables();
        }
        public void SetCaption(ref String caption)
        {
            caption = WpfPLBatchSepResources.Temperature;
        }
        /// <summary>
        /// Default and minimum sizes are equal, so the wizard opens at 300 by 380, the smallest
        /// size it allows.
        /// </summary>
        public void SetDefaultHeight(ref Double defaultHeight)
        {
            defaultHeight = 380;
        }
        public void SetDefaultWidth(ref Double defaultWidth)
        {
            defaultWidth = 300;
        }
        public void SetMinHeight(ref Double minHeight)
        {
            minHeight = 380;
        }
        public void SetMinWidth(ref Double minWidth)
        {
            minWidth = 300;
        }
        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_Temperature; }
        }
        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_Temperature; }
        }


        #region "Custom Wizard (plot wizard) "

        /// <summary>
        /// Tag id reported to the ribbon, which can replace it through the TagID setter.
        /// </summary>
        private string _uniqueId =
            WpfPLBatchSepResources.Temperature_ID;
        /// <summary>
        /// Field ids are localized resource strings, and every field method routes on an exact
        /// CompareTo match with them; the temperature field id is the same resource as the caption.
        /// </summary>
        private readonly string _tempUnitFieldId =
            WpfPLBatchSepResources.Temperature;
        private readonly string _stageOnFieldId =
            WpfPLBatchSepResources.Stage_number_on;
        private readonly string _stageOrderFieldId =
            WpfPLBatchSepResources.Stage_numbering_order;
        private readonly string _yAxis =
            WpfPLBatchSepResources.Y_axis;
        private readonly string _xAxis =
            WpfPLBatchSepResources.X_axis;
        private readonly string _ascending =
            WpfPLBatchSepResources.Ascending;
        private readonly string _descending =
            WpfPLBatchSepResources.Descending;

        string IRibbonPlotWizardType.TagID
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        string IRibbonPlotWizardType.Name
        {
            get { return _plotName; }
            set { _plotName = value; }
        }

        object IRibbonPlotWizardType.WizardPlot
        {
            get { return _wizardPlot; }
            // The as cast turns any value that is not an IHWizardPlot into null.
            set { _wizardPlot = value as IHWizardPlot; }
        }

        object IRibbonPlotWizardType.CxsNode
        {
            get { return _nodeCxs; }
            set { _nodeCxs = value; }
        }

        Image IRibbonPlotWizardType.ImageIcon
        {
            get { return _imgBitmap; }
        }

        bool IRibbonPlotWizardType.HasInputDialog
        {
            get { return _bHasInputDialog; }
        }

        string IRibbonPlotWizardType.HelpFile
        {
            get { return _help.GetHelpFileName(); }
        }

        long IRibbonPlotWizardType.HelpID
        {
            get { return _help.GetHelpID(); }
        }

        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            // Only the temperature unit is a data field; stage order and stage axis are handled as
            // style fields.
            get { return new List<string> { _tempUnitFieldId }; }
        }

        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get { return new List<string>
            { _stageOrderFieldId, _stageOnFieldId }; }
        }

        /// <summary>
        /// Returns the valid units for the temperature field, the two order choices or the two axis
        /// choices, and null for an unknown field or when there is no control context.
        /// </summary>
        List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            if (sFieldName.CompareTo(_tempUnitFieldId) == 0)
            {
                var lstUnit = new List<string>();

                if (_mvarControlContext != null)
                {
                    dynamic dynHead = _mvarControlContext;
                    // The units allowed for the pot temperature serve as the choices for every
                    // temperature in the plot.
                    dynamic dynVal = dynHead.Pot.T.ValidValues("units");
                    foreach (var unit in dynVal)
                    {
                        lstUnit.Add((string)unit);
                    }
                    return lstUnit;
                }
                else
                {
                    return null;
                }
            }
            else if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                return new List<string> { _ascending, _descending };
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                return new List<string> { _xAxis, _yAxis };
            }
            return null;
        }

        /// <summary>
        /// Reports the pot temperature's current units, or an empty string without a context; other
        /// field names leave sCurrentVal as passed in.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldData(string sFieldName,
                ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_tempUnitFieldId) == 0)
            {
                if (_mvarControlContext != null)
                {
                    dynamic dynHead = _mvarControlContext;
                    dynamic dynVal = dynHead.Pot;
                    sCurrentVal = dynVal.T.Units("CurrentUnits");
                }
                else
                {
                    sCurrentVal = "";
                }
            }
        }

        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            // The unit is only stored here; the plot changes when UpdateWizardData next runs.
            if (sFieldName.CompareTo(_tempUnitFieldId) == 0)
            {
                _currentTempUnit = sValue;
            }
        }

        /// <summary>
        /// Reads Input.NSTAGE under the node's path, calling BatchGet once for the null test and
        /// again for the value; the stored value must unbox as an int.
        /// </summary>
        private int GetNStage()
        {
            int nStage = 0;
            if (_nodeCxs is CxsNode cxsNode)
            {
                CxsCase cxsCase = cxsNode.Case;
                string path = cxsNode.Path + ".Input.NSTAGE";
                if (cxsCase.BatchGet(path, "value") != null)
                {
                    nStage = (int)cxsCase.BatchGet(path, "value");
                }
            }
            return nStage;
        }

        private string GetBlockID()
        {
            string id = "";
            if (_nodeCxs is CxsNode cxsNode)
            {
                CxsCase cxsCase = cxsNode.Case;
                string path = cxsNode.Path;
                // Strips the known path prefixes and then the trailing dot to leave the block id.
                // For example, "Top.appModelV8.Blocks.B1." becomes "B1". Each prefix is removed
                // wherever it occurs, not only at the start.
                try
                {
                    var list = new List<string>();
                    list.Add("Top.appModelV8.");
                    list.Add("Blocks.");
                    list.Add("Data.");
                    list.Add("Controllers.");
                    foreach (var item in list)
                    {
                        path = path.Replace(item, "");
                    }
                    id = path.TrimEnd(new char[] { '.' });
                }
                catch
                {
                }
            }
            return id;
        }

        /// <summary>
        /// Does nothing, which matches HasInputDialog being false.
        /// </summary>
        void IRibbonPlotWizardType.ShowInputDialog()
        {
        }

        /// <summary>
        /// The three known fields get a combo box and any other name a text box.
        /// </summary>
        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            if (sField.CompareTo(_tempUnitFieldId) == 0 ||
                    sField.CompareTo(_stageOrderFieldId) == 0 ||
                    sField.CompareTo(_stageOnFieldId) == 0)
            {
                return RibbonControlType.ComboBox;
            }
            return RibbonControlType.TextBox;
        }

        /// <summary>
        /// Maps plot flags to choices: ReverseXAxis true shows descending, and SwapAxises true
        /// shows stage numbers on the Y axis; this needs _wizardPlot set by Context.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName,
                ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                if (_wizardPlot.PlotVal.ReverseXAxis)
                    sCurrentVal = _descending;
                else
                    sCurrentVal = _ascending;
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                if (_wizardPlot.PlotVal.SwapAxises)
                    sCurrentVal = _yAxis;
                else
                    sCurrentVal = _xAxis;
            }
        }

        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                // Any value other than the ascending string is taken as descending.
                if (sValue.CompareTo(_ascending) == 0)
                    _wizardPlot.PlotVal.ReverseXAxis = false;
                else
                    _wizardPlot.PlotVal.ReverseXAxis = true;
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                // Any value other than the Y axis string puts stage numbers on the X axis.
                if (sValue.CompareTo(_yAxis) == 0)
                    _wizardPlot.PlotVal.SwapAxises = true;
                else
                    _wizardPlot.PlotVal.SwapAxises = false;
            }
        }

        /// <summary>
        /// Builds the profile configuration as "Key:$value" entries joined by "!"; it needs the
        /// CxsNode for the stage count and block id.
        /// </summary>
        private void GetConfigString()
        {
            int nStage = GetNStage();
            string id = GetBlockID();

            _currentConfigValue = string.Empty;

            _sYAxisName = WpfPLBatchSepResources.Temperature;
            _sTitle =
                WpfPLBatchSepResources.BlockTitle
                             + WpfPLBatchSepResources.TemperatureProfile;
            // The %ID% placeholder in the title resource becomes the block id, for example "B1".
            _sTitle = _sTitle.Replace("%ID%", id);

            string title = _sTitle;
            // PlotTitle keeps only the text after the first colon, so a title like "Block B1:
            // Profile" gives " Profile" with its leading space; with no colon IndexOf returns -1
            // and Substring(0) keeps the whole title.
            int idx = title.IndexOf(':');
            title = title.Substring(idx + 1);

            string configString = "";
            configString += "Type:$" + sProfilePlot;
            configString += "!VarPaths:$T(*)";
            configString += "!nStage:$" + nStage.ToString();
            configString += "!PlotTitle:$" + title;
            configString += "!YAxisNames:$" + _sYAxisName;
            configString += "!BlockPath:$" + id;
            configString += "!TabTitle:$" + _sTitle;
            // Settings markup that turns on multiple Y axes and the title and hides the legend.
            configString += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n" +
                                "\t                    <OtherSettings>\r\n" +
                                 "\t\t                    <ShowTitle>true</ShowTitle>\r\n" +
                                 "\t\t                    <ShowLegend>false</ShowLegend>\r\n" +
                                 "\t                    </OtherSettings>\r\n" +
                                 "                    </Scpc>";

            _currentConfigValue = configString;
        }

        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            // The string is rebuilt on each call, so a value stored by SetConfigData never comes
            // back from here.
            GetConfigString();
            sConfigValue = _currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            _currentConfigValue = sValue;
        }

        /// <summary>
        /// To control whether to get data only
        /// </summary>
        public bool CheckDataOnly
        {
            get { return _bCheckDataOnly; }
            set { _bCheckDataOnly = value; }
        }

        /// <summary>
        /// Sets ierror to 1 and stores nothing when either argument is null; on success ierror is
        /// left as the caller passed it.
        /// </summary>
        void IRibbonPlotWizardType.Context(object HNode,
                ref object HWizardPlot, ref int ierror)
        {
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }
            _context = HNode as IHNode;
            // The "Data" node's first attribute value is the control context, which holds the
            // block's units and per-stage values.
            _mvarControlContext = _context.FindNode("Data").AttributeValue[0];
            _wizardPlot = HWizardPlot as IHWizardPlot;

            bool bValid = false;
            _bHasInputDialog = false;
            bValid = true;

            if (_mvarControlContext != null)
            {
                dynamic dynHead = _mvarControlContext;
                dynamic dynVal = dynHead.Pot;
                string sUnit = dynVal.T.Units("CurrentUnits");
            }

            if (!bValid)
            {
                ierror = 1;
                return;
            }

            // Clears any dependent variables, so the plot stays empty until UpdateWizardData fills
            // it.
            _wizardPlot.RemoveAllDependentVariable();
        }

        /// <summary>
        /// Fills the plot with nStage points. Index 0 is the condenser, indices 1 to nStage-2 are
        /// stage(2) to stage(nStage-1), and the last index is the pot. For example, with nStage = 5
        /// the points are condenser, stage 2, 3, 4, then pot. If nStage is 0, the plot has no
        /// points.
        /// </summary>
        public void UpdateWizardData()
        {
            int nStage = GetNStage();
            // Sized by the stage count, so a count of 0 gives an empty array and no points.
            double[] Temperature = new double[nStage];
            for (int i = 0; i < nStage; i++)
            {
                Temperature[i] = 0.0;
            }

            // The pot's current units are used only when no unit was picked, and the result is
            // kept for later updates.
            if (_currentTempUnit == "" && _mvarControlContext != null)
            {
                dynamic dynHead = _mvarControlContext;
                dynamic dynVal = dynHead.Pot;
                _currentTempUnit = dynVal.T.Units("CurrentUnits");
            }

            // With no control context, every point stays at 0.0 but the plot is still sized and
            // filled. With no stages there is no point to read.
            if (_mvarControlContext != null && nStage > 0)
            {
                dynamic dynHead = _mvarControlContext;
                Temperature[0] = dynHead.Condenser.T.value(_currentTempUnit);
                // Covers only the middle stages, so with nStage 1 or 2 the loop body does not run;
                // with nStage 1 the pot value at index 0 overwrites the condenser value.
                for (int i = 1; i < (nStage - 1); i++)
                {
                    // Array index i maps to stage(i + 1) because index 0 holds the condenser.
                    dynamic dynStageResult = dynHead.stage(i + 1);
                    Temperature[i] = dynStageResult.T.value(_currentTempUnit);
                }
                dynamic dynReb = dynHead.Pot;
                Temperature[nStage - 1] = dynReb.T.value(_currentTempUnit);
            }

            _wizardPlot.RemoveAllDependentVariable();
            // One Y variable against one X variable, with one point per stage.
            _wizardPlot.PlotVal.NVariables = 1;
            _wizardPlot.PlotVal.NXVariables = 1;
            _wizardPlot.PlotVal.NPoints = nStage;
            // With a unit of "C" the label and axis title read "Temperature  C", with two spaces.
            string yAxisTitle = string.Concat("Temperature", "  ", _currentTempUnit);
            _wizardPlot.PlotVal.Label[0] = yAxisTitle;
            _wizardPlot.PlotVal.YAxisTitle = yAxisTitle;

            for (int i = 0; i < nStage; i++)
            {
                // X values are 1-based stage numbers, so the condenser is at 1 and the pot at
                // nStage.
                double stageNumber = i + 1;
                _wizardPlot.PlotVal.XData[0, i, 0] = stageNumber;
                _wizardPlot.PlotVal.YData[0, i, 0] = Temperature[i];
            }

            // Hands the unit used for this data to the helper, together with the application tree
            // reached through _context.
            _help.SaveUnitsComboText(_context.Application.Tree, _wizardPlot, _currentTempUnit);
        }

        private void SetVariables()
        {
            _VarNames = new string[] { "Pot.T" };
        }

        #endregion "Custom Wizard (plot wizard) "
    }
}
