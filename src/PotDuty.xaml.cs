/*
 * A WPF user control that plugs into a plot-wizard ribbon as a pot-duty time plot for a batch
 * separation block. The host supplies a CXS node through the CxsNode property and a wizard plot
 * through Context. GetConfigData then reads the stage count and block ID from that node and builds
 * a configuration string that requests QNET(*) as a time plot, with title and Y-axis text taken
 * from resources. The field-data members offer and record duty and time units; the duty unit list
 * and current unit come from a dynamic control context when one is set. SetConfigData stores a
 * string, but the next GetConfigData rebuilds it.
 */
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using WpfPlotwizard;

using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace WpfPLBatchSep
{
	/// <summary>
	/// Interaction logic for PotDuty.xaml
	/// </summary>
    [ProgId("WpfPLBatchSep.PotDuty")]
    public partial class PotDuty : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {
        #region Data members    
        /// <summary>
        /// Supplies the help file name and help ID reported through the ribbon interface.
        /// </summary>
        private PlotwizardHelper _help = new PlotwizardHelper();
        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        /// <summary>
        /// Declared dynamic, so Pot.Q and its ValidValues and Units calls are bound only at
        /// runtime, and a missing member fails then.
        /// </summary>
        private dynamic _mvarControlContext;

        private string _plotName;
        /// <summary>
        /// Set through the CxsNode property. GetNStage and GetBlockID return 0 and "" when it is
        /// null or not a CxsNode.
        /// </summary>
        private object _nodeCxs;
        private System.Drawing.Image _imgBitmap;
        private bool _bHasInputDialog;

        /// <summary>
        /// These two hold the units chosen through SetFieldData, one per field ID.
        /// </summary>
        private string _currentDutyUnit = string.Empty;
        private string _currentTimeUnit = string.Empty;
        private string[] _VarNames;
        
        /// <summary>
        /// Written both by GetConfigString and by SetConfigData, so the last writer wins.
        /// </summary>
        private string _currentConfigValue = string.Empty;

        private bool _bCheckDataOnly;

        string sTimePlot = "TimePlot";
        string _sTitle = string.Empty;
        string _sYAxisName = string.Empty;

        /// <summary>
        /// Default tag ID from resources, which the TagID setter can replace.
        /// </summary>
        string _uniqueId = WpfPLBatchSepResources.PotDuty_ID;

        /// <summary>
        /// Field names from the host are matched against these with string.CompareTo, which is a
        /// culture-sensitive comparison rather than an ordinal one.
        /// </summary>
        private readonly string _dutyUnitFieldId = WpfPLBatchSepResources.Duty;
        private readonly string _timeUnitFieldId = WpfPLBatchSepResources.Time;
        #endregion

        #region Constructor
        public PotDuty()
        {
            InitializeComponent();
            _bHasInputDialog = false;
            _currentConfigValue = string.Empty;

            SetVariables();
            
            if (_imgBitmap == null)
            {
                Assembly assemblyInstance = Assembly.GetExecutingAssembly();
                // The resource name must match an embedded resource exactly. Otherwise the stream
                // is null and the Bitmap constructor throws, so the control fails to construct.
                // GDI+ needs the stream to stay open while the Bitmap is in use.
                System.IO.Stream stream = assemblyInstance.GetManifestResourceStream("WpfPLBatchSep.Images.Duty.ico");
                _imgBitmap = new Bitmap(stream);

            }
        }

        #endregion


        /// <summary>
        /// Summary : Input/Output implementation of IRibbonPlotWizardType
        /// </summary> 
        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.PotDuty;
        }


        /// <summary>
        /// Default and minimum sizes are the same (380 by 300), so the host cannot shrink the
        /// control below its default size.
        /// </summary>
        public void SetDefaultHeight(ref double defaultHeight)
        {
            defaultHeight = 380d;
        }

        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 300d;
        }

        public void SetMinHeight(ref double minHeight)
        {
            minHeight = 380d;
        }

        public void SetMinWidth(ref double minWidth)
        {
            minWidth = 300d;
        }

        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_PotDuty; }
        }

        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotDuty; }
        }

        string IRibbonPlotWizardType.TagID { get { return _uniqueId; } set { _uniqueId = value; } }
        string IRibbonPlotWizardType.Name { get { return _plotName; } set { _plotName = value; } }
        /// <summary>
        /// A value of any other type becomes null through the as cast, with no error.
        /// </summary>
        object IRibbonPlotWizardType.WizardPlot { get { return _wizardPlot; } set { _wizardPlot = value as IHWizardPlot; } }
        object IRibbonPlotWizardType.CxsNode { get { return _nodeCxs; } set { _nodeCxs = value; } }
        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
            get { return _imgBitmap; }
        }
        bool IRibbonPlotWizardType.HasInputDialog
        {
            get { return _bHasInputDialog; }
        }
       

        string IRibbonPlotWizardType.HelpFile
        {
            get
            {
                return _help.GetHelpFileName();
            }
        }

        long IRibbonPlotWizardType.HelpID
        {
            get
            {
                return _help.GetHelpID();
            }
        }

        /// <summary>
        /// Each call returns a new empty list.
        /// </summary>
        System.Collections.Generic.List<string> IRibbonPlotWizardType.SupportedDataFields { get { return new System.Collections.Generic.List<string>(); } }
        System.Collections.Generic.List<string> IRibbonPlotWizardType.SupportedStyleFields { get { return new System.Collections.Generic.List<string>(); } }
        System.Collections.Generic.List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            // Only the field whose ID matches _dutyUnitFieldId (the Duty resource) offers choices,
            // which are the pot Q units. Every other field, and this field with no control
            // context, returns null rather than an empty list.
            if (sFieldName.CompareTo(_dutyUnitFieldId) == 0)
            {

                System.Collections.Generic.List<string> fieldData = new System.Collections.Generic.List<string>();
                if (_mvarControlContext != null)
                {
                    foreach (string unit in _mvarControlContext.Pot.Q.ValidValues("units"))
                    {
                        fieldData.Add(unit);
                    }

                    return fieldData;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the duty field is answered. For any other field the ref argument keeps the caller's
        /// value.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_dutyUnitFieldId) == 0)
            {
                if (_mvarControlContext != null)
                    sCurrentVal = _mvarControlContext.Pot.Q.Units("CurrentUnits");
                else
                    sCurrentVal = "";

            }
        }

        /// <summary>
        /// Field names matching neither ID are ignored.
        /// </summary>
        void  IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            if (sFieldName.CompareTo(_dutyUnitFieldId) == 0)
            {
                _currentDutyUnit = sValue;
            }
            else if (sFieldName.CompareTo(_timeUnitFieldId) == 0)
            {
                _currentTimeUnit = sValue;
            }
        }

        /// <summary>
        /// Reads the block's Input.NSTAGE value and returns 0 when the node is missing or BatchGet
        /// returns null. The unboxing cast requires the stored value to be a boxed int.
        /// </summary>
        private int GetNStage()
        {
            int nStage = 0;
            string path;
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase cxcase = node.Case;
                // For example, node path "Top.appModelV8.Blocks.B1" gives
                // "Top.appModelV8.Blocks.B1.Input.NSTAGE".
                path = node.Path + ".Input.NSTAGE";
                if (cxcase.BatchGet(path, "value") != null)
                    nStage = (int)cxcase.BatchGet(path, "value");
            }
            return nStage;

        }

        private string GetBlockID()
        {
            string blockID = "";
            string path;
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase cxcase = node.Case;
                path = node.Path;
                // Trailing dots are dropped after the prefixes are removed, so
                // "Top.appModelV8.Blocks.B1." gives "B1".
                try
                {
                    var remove_list = new System.Collections.Generic.List<string>();
                    remove_list.Add("Top.appModelV8.");
                    remove_list.Add("Blocks.");
                    remove_list.Add("Data.");
                    remove_list.Add("Controllers.");
                    // Replace removes every occurrence, not just a leading one. Applied in order,
                    // "Top.appModelV8.Blocks.B1" becomes "Blocks.B1" and then "B1".
                    foreach (var rm in remove_list)
                    {
                        path = path.Replace(rm,"");
                    }
                    blockID = path.TrimEnd(new char[] { '.' });
                }
                catch { }

            }
            return blockID;

        }
        void IRibbonPlotWizardType.ShowInputDialog() { }

        AspenTech.AspenPlus.Infrastructure.RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            return RibbonControlType.ComboBox;
        }

        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal) { }
        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue) { }

        /// <summary>
        /// Builds "Key:$value" pairs joined by "!". With nStage 3, the string starts
        /// "Type:$TimePlot!VarPaths:$QNET(*)!nStage:$3".
        /// </summary>
        void GetConfigString()
        {
            int nStage = GetNStage();
            string blockID = GetBlockID();
            _sYAxisName = WpfPLBatchSepResources.PotDuty;
            _sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotDuty;
            // The %ID% placeholder in the combined resource title is replaced by the block ID, so
            // that ID appears in the tab title.
            _sTitle = _sTitle.Replace("%ID%", blockID);
            var titles = _sTitle;

            // When there is no colon, IndexOf gives -1 and Substring(0) keeps the whole title.
            // Otherwise only the text after the first colon is kept, so "B1: X" becomes " X" with
            // its leading space.
            var idx = titles.IndexOf(':');
            titles = titles.Substring(idx + 1);
            string configurationValue = "";

            configurationValue += "Type:$" + sTimePlot;
            configurationValue += "!VarPaths:$QNET(*)";
            configurationValue += "!nStage:$" + nStage.ToString();
            configurationValue += "!PlotTitle:$" + titles;
            configurationValue += "!YAxisNames:$" + _sYAxisName;
            configurationValue += "!BlockPath:$" + blockID;
             configurationValue += "!TabTitle:$" + _sTitle;
            // Plot settings are embedded as XML text that enables multiple Y axes and the title
            // and hides the legend.
            configurationValue += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n" +
					"\t                    <OtherSettings>\r\n" +
					"\t\t                    <ShowTitle>true</ShowTitle>\r\n" +
					"\t\t                    <ShowLegend>false</ShowLegend>\r\n" +
					"\t                    </OtherSettings>\r\n" +
					"                    </Scpc>";

            _currentConfigValue = configurationValue;

        }

        /// <summary>
        /// The string is rebuilt on every call, which discards any value stored earlier by
        /// SetConfigData.
        /// </summary>
        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            GetConfigString();
            sConfigValue = _currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            _currentConfigValue = sValue;
        }

        /// <summary>
        /// Stores the flag as given.
        /// </summary>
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

        /// <summary>
        /// If either argument is null, ierror becomes 1 and the earlier context is kept. On success
        /// ierror is left as passed, not reset to 0. Arguments of the wrong type are stored as null
        /// by the as casts.
        /// </summary>
        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }

            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;
            _bHasInputDialog = false;

        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void UpdateWizardData()
        { }


        private void SetVariables()
        {
            // Holds the same QNET variable name used in the VarPaths entry of the configuration
            // string.
            _VarNames = new string[] { "QNET" };
        }
    }
}
