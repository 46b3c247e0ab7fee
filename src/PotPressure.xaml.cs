/*
 * A WPF user control that plugs a pot-pressure time plot into the host's ribbon plot wizard by
 * implementing two host interfaces. The host hands it a tree node through the CxsNode property and
 * a wizard plot through Context. From the node's path it reads the stage count and derives a block
 * ID, then builds a "!"-separated list of "Key:$Value" pairs that describes the plot.
 * GetConfigData rebuilds that string on each call, while SetConfigData only stores the string the
 * host passes in. Pressure-unit queries go to a late-bound context object, and every member shares
 * the instance fields, so CxsNode must be set before any config is built or the stage count is 0
 * and the block ID is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows;
using AspenTech.AspenPlus.Infrastructure;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
using WpfPlotwizard;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenCxs;

namespace WpfPLBatchSep
{
    [ProgId("WpfPLBatchSep.PotPressure")]
    public partial class PotPressure : UserControl, AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType, AspenTech.AspenPlus.Infrastructure.IPlotWizardTemplate
    {
        #region Constructor
        public PotPressure()
        {
            InitializeComponent();

            // The control offers no input dialog, which matches the empty ShowInputDialog below.
            _bHasInputDialog = false;
            _currentConfigValue = string.Empty;

            // Fills _VarNames with the single variable name "P" before anything else runs.
            SetVariables();

            //If IRibbonPlotWizardType.ImageIcon is to be used
            if (_imgBitmap == null)
            {
                // A manifest resource name is the assembly's default namespace, then the folder,
                // then the file name, all joined by dots, so moving or renaming the icon changes
                // this string.
                System.IO.Stream imageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(@"WpfPLBatchSep.Images.pres.ico");
                _imgBitmap = new System.Drawing.Bitmap(imageStream);
            }
        }
        #endregion

        #region IRibbonPlotWizard_Template block (Template Version 2.2.0)
        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.PotPressure;
        }

        public void SetDefaultHeight(ref double defaultHeight)
        {
            // Sizes are in device-independent pixels; the minimum equals the default, so the pane
            // cannot shrink below the size it opens at.
            defaultHeight = 380; // DPU
        }

        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 300; // DPU
        }

        public void SetMinHeight(ref double minHeight)
        {
            minHeight = 380; // DPU
        }

        public void SetMinWidth(ref double minWidth)
        {
            minWidth = 300; // DPU
        }

        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_PotPressure; }
        }

        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotPressure; }
        }

        #region Public Interface Implementation
        string AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.TagID
        {
            get
            {
                // Starts as the resource ID set on the field below; the host may overwrite it
                // through the setter.
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
            }
        }
        string AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.Name
        {
            get
            {
                return _plotName;
            }
            set
            {
                _plotName = value;
            }
        }
        #endregion
        #endregion
        #region IRibbonPlotWizardType members

        object AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.WizardPlot
        {
            get { return _wizardPlot; }
            // The "as" cast stores null for any value that is not an IHWizardPlot, and it does so
            // without throwing.
            set { _wizardPlot = value as IHWizardPlot; }
        }

        object AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.CxsNode
        {
            get { return _nodeCxs; }
            set { _nodeCxs = value; }
        }

        System.Drawing.Image AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.ImageIcon
        {
            get { return _imgBitmap; }
        }

        bool AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.HasInputDialog
        {
            get { return _bHasInputDialog; }
        }

        string AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.HelpFile
        {
            get { return _help.GetHelpFileName(); }
        }

        long AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.HelpID
        {
            get
            {
                return _help.GetHelpID();
            }
        }

        List<string> AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.SupportedDataFields
        {
            // A new empty list is returned on each read, so no data fields are advertised through
            // this property.
            get { return new List<string>(); }
        }

        List<string> AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.SupportedStyleFields
        {
            get { return new List<string>(); }
        }
        private string _currentPresUnit = string.Empty;
        private string _currentTimeUnit = string.Empty;
        private string _currentConfigValue = string.Empty;

        List<string> AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            // CompareTo returns 0 when the strings compare equal under the current culture; a null
            // field name throws here.
            if (sFieldName.CompareTo(_presUnitFieldId) == 0)
            {
                List<string> valueList = new List<string>();
                if (_mvarControlContext != null)
                {
                    // The call is resolved at run time, and each item in the result is cast to
                    // string by the foreach.
                    dynamic validValues = _mvarControlContext.Pot.P.ValidValues("units");
                    foreach (string item in validValues)
                    {
                        valueList.Add(item);
                    }
                    return valueList;
                }
            }
            // Null comes back for every field other than pressure, and also when no control
            // context is present.
            return null;
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_presUnitFieldId) == 0)
            {
                if (_mvarControlContext != null)
                {
                    // Any field other than pressure leaves sCurrentVal unchanged.
                    sCurrentVal = _mvarControlContext.Pot.P.Units("CurrentUnits");
                }
                else
                {
                    sCurrentVal = "";
                }
            }
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            // Only the pressure and time field IDs are stored; any other name is ignored.
            if (sFieldName.CompareTo(_presUnitFieldId) == 0)
            {
                _currentPresUnit = sValue;
            }
            else if (sFieldName.CompareTo(_timeUnitFieldId) == 0)
            {
                _currentTimeUnit = sValue;
            }
        }

        private int GetNStage()
        {
            int nStage = 0;
            // Gives 0 when the node is not set or is not a CxsNode.
            CxsNode nCXS = _nodeCxs as CxsNode;
            if (nCXS != null)
            {
                CxsCase caseObj = nCXS.Case;
                string path = nCXS.Path + ".Input.NSTAGE";
                // BatchGet is called twice: once to test for null and once to read the value,
                // which is unboxed to int.
                if (caseObj.BatchGet(path, "value") != null)
                    nStage = (int)caseObj.BatchGet(path, "value");
            }

            return nStage;
        }

        private string GetBlockID()
        {
            string id = "";
            CxsNode nCXS = _nodeCxs as CxsNode;
            if (nCXS != null)
            {
                CxsCase caseObj = nCXS.Case;
                string path = nCXS.Path;
                try
                {
                    // Replace removes every occurrence of each segment, not just a leading one.
                    // For example, "Top.appModelV8.Blocks.B1." becomes "B1.", and TrimEnd then
                    // gives "B1".
                    List<string> removeItems = new List<string> { "Top.appModelV8.", "Blocks.", "Data.", "Controllers." };
                    foreach (string item in removeItems)
                    {
                        path = path.Replace(item, "");
                    }

                    id = path.TrimEnd('.');
                }
                catch { }
            }

            return id;
        }


        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.ShowInputDialog()
        {

        }

        RibbonControlType AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            return default(RibbonControlType);
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {
        }

        private void GetConfigString()
        {
            // Both lookups depend on _nodeCxs, so the CxsNode setter must have run before this
            // method.
            int nStage = GetNStage();
            string id = GetBlockID();
            _sYAxisName = WpfPLBatchSepResources.PotPressure;
            _sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotPressure;
            _sTitle = _sTitle.Replace("%ID%", id);
            // Keeps the text after the first colon. If the title resource produced "Block B1: Pot
            // pressure", this keeps " Pot pressure" with its leading space; with no colon, IndexOf
            // gives -1, so the start is 0 and the whole title is kept.
            string title = _sTitle.Substring(_sTitle.IndexOf(':') + 1);
            string sConfig = "";
            // Each pair is "Key:$Value", and "!" separates the pairs. With 3 stages and block B1,
            // the string begins "Type:$TimePlot!VarPaths:$P(*)!nStage:$3!".
            sConfig = sConfig + "Type:$" + sTimePlot;
            sConfig = sConfig + "!" + "VarPaths:$P(*)";
            sConfig = sConfig + "!" + "nStage:$" + nStage;
            sConfig = sConfig + "!" + "PlotTitle:$" + title;
            sConfig = sConfig + "!" + "YAxisNames:$" + _sYAxisName;
            sConfig = sConfig + "!" + "BlockPath:$" + id;
            sConfig = sConfig + "!" + "TabTitle:$" + _sTitle;
            // The embedded plot settings turn on multiple Y axes, show the title and hide the
            // legend.
            sConfig = sConfig + "!" + "PlotSettings:$" + "<Scpc ShowMultipleYAxes=\"true\">\r\n\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    <ShowLegend>false</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";

            _currentConfigValue = sConfig;
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            // The string is rebuilt on each call, so a value stored earlier by SetConfigData is
            // overwritten here.
            GetConfigString();
            sConfigValue = _currentConfigValue;
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            // The value is stored as given, with no parsing.
            _currentConfigValue = sValue;
        }
        #endregion

        private bool _bCheckDataOnly;
        public bool CheckDataOnly
        {
            get
            {
                return _bCheckDataOnly;
            }
            set
            {
                _bCheckDataOnly = value;
            }
        }

        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            // A null node or a null wizard plot reports error 1; on the other paths ierror is left
            // as the caller set it.
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }
            // A node that is not an IHNode is stored as null without an error.
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;

            bool bSuccess = false;

            _bHasInputDialog = false;
            bSuccess = true;
            int nStage = GetNStage();
            string id = GetBlockID();
            _currentConfigValue = sTimePlot + "!" + id + "_P(" + nStage + ")";
            _sYAxisName = WpfPLBatchSepResources.PotPressure;
            _sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotPressure;
            _sTitle = _sTitle.Replace("%ID%", id);

            string sConfig = "";
            sConfig = sConfig + "Type:$" + sTimePlot;
            sConfig = sConfig + "!" + "VarPaths:$P(*)";
            sConfig = sConfig + "!" + "nStage:$" + nStage;
            // Unlike GetConfigString, PlotTitle here is the plain resource text rather than the
            // part of the title after the colon.
            sConfig = sConfig + "!" + "PlotTitle:$" + WpfPLBatchSepResources.PotPressure;
            sConfig = sConfig + "!" + "YAxisNames:$" + _sYAxisName;
            sConfig = sConfig + "!" + "BlockPath:$" + id;
            sConfig = sConfig + "!" + "TabTitle:$" + _sTitle;
            sConfig = sConfig + "!" + "PlotSettings:$" + "<Scpc ShowMultipleYAxes=\"true\">\r\n\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    <ShowLegend>false</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";
            _currentConfigValue = sConfig;

            if (!bSuccess)
            {
                ierror = 1;
                return;
            }
        }

        public void UpdateWizardData()
        {
        }

        #region Variables and Defaults
        /// <summary>
        /// Supplies the help file name and help ID returned by the HelpFile and HelpID properties.
        /// </summary>
        private WpfPlotwizard.PlotwizardHelper _help = new WpfPlotwizard.PlotwizardHelper() ;
        private IHWizardPlot _wizardPlot;
        private IHNode _context;
        /// <summary>
        /// Late-bound object whose Pot.P member answers the pressure-unit queries; while it is null
        /// those queries return null or an empty string.
        /// </summary>
        private dynamic _mvarControlContext;
        private string _plotName;
        /// <summary>
        /// Held as object and cast to CxsNode when read, so a value of any other type gives 0
        /// stages and an empty block ID.
        /// </summary>
        private object _nodeCxs;
        private string _uniqueId = WpfPLBatchSepResources.PotPressure_ID;
        private System.Drawing.Image _imgBitmap;
        private bool _bHasInputDialog;
        private string[] _VarNames;
        /// <summary>
        /// The field IDs come from localized resources, so a host field name matches only when it
        /// equals the resource text.
        /// </summary>
        readonly private string _presUnitFieldId = WpfPLBatchSepResources.Pressure;
        readonly private string _timeUnitFieldId = WpfPLBatchSepResources.Time;
        /// <summary>
        /// Written as the Type value in the config string.
        /// </summary>
        private string sTimePlot = "TimePlot";
        private string _sTitle = string.Empty;
        private string _sYAxisName = string.Empty;
        #endregion

        #region Helper Methods
        private void SetVariables()
        {
            _VarNames = new string[] { "P" };
        }
        #endregion
    }
}
