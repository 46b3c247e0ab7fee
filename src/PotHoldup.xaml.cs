/*
 * Provides a WPF dialog that lets the user plot a batch separation block's pot holdup over time by
 * choosing a phase and a basis (mole, mass or volume). The constructor fills the lookup tables and
 * radio button lists, loads the icon and binds the OK and Cancel commands. The host sets the
 * CxsNode and calls Context and ShowInputDialog, which enable phase buttons from the block's
 * VALIDPHASES and show the control inside a modal PlotWizardTemplate. On OK, UpdateWizardData and
 * then GetTimeConfig turn the checked buttons into a "!"-separated "Key:$value" string, which the
 * host reads back through GetConfigData. Cancel clears that string, so an empty config means no
 * plot.
 */
#region Using declarations
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;

using AspenTech.AspenPlus.Infrastructure;
// engine references
using AspenTech.AspenPlus.Happ;
using System.IO;
using System.Reflection;

using System.Linq;
using WpfPlotwizard;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Localization;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenPlus.MMControls;

#endregion

namespace WpfPLBatchSep
{
    #region Class "PotHoldup"

    /// <summary>
    /// Plot Wizard to show the pot holdup over time
    /// </summary>
    [ProgId("WpfPLBatchSep.PotHoldup")]
    public partial class PotHoldup : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {
        #region Private member variables
        /// <summary>
        /// Supplies the help file name and help ID reported to the host and attached to the dialog
        /// template, and also closes the form from the command handlers.
        /// </summary>
        PlotwizardHelper _help = new PlotwizardHelper("plotwiz.chm", 11);
        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        private string _plotName;
        private object _nodeCxs;
        /// <summary>
        /// Loaded once in the constructor from an embedded resource and exposed read-only as the
        /// ribbon icon.
        /// </summary>
        private System.Drawing.Image _imgBitmap;
        private bool _bHasInputDialog;
        /// <summary>
        /// Result of the dialog: filled by OK with the time plot configuration, and emptied on
        /// open, on Cancel, or when the checked buttons yield no variable, block or stage count.
        /// </summary>
        private string _currentConfigValue = string.Empty;
        /// <summary>
        /// Indexed [basis, phase], with rows and columns in the same order as _basisRadBtnList and
        /// _phaseRadBtnList.
        /// </summary>
        private string[,] _varNames;
        private string[] _strTitle;
        private string[] _strYAxisTitle;
        private string _sTimePlot = "TimePlot";
        private string _sTimeConfig = string.Empty;
        private string _VarName = string.Empty;
        private string _sTitle = string.Empty;
        private string _sYAxisName = string.Empty;

        /// <summary>
        /// Holds the phase buttons in order vapor, liquid, 1st liquid, 2nd liquid; code elsewhere
        /// uses these indices as columns of _varNames and indexes of _strTitle.
        /// </summary>
        List<RadioButton> _phaseRadBtnList;
        List<RadioButton> _basisRadBtnList;
        private string _uniqueId = WpfPLBatchSepResources.PotHoldup_ID;
        #endregion
        #region Public Member variables
        /// <summary>
        /// Maps the engine's VALIDPHASES code to the phase names that SetPhaseRadBtns switches on.
        /// </summary>
        private Dictionary<string, string> sDicValidPhases = new Dictionary<string, string>()
                            { { "VL","Vapor-Liquid"},
                            {"VLL","Vapor-Liquid-Liquid"},{"VLWC","Vapor-Liquid-FreeWaterCondenser"},
                            {"VLW","Vapor-Liquid-FreeWater"},{"VLLC","Vapor-Liquid-LiquidCondenser"}};

        /// <summary>
        /// Static and shared by every instance; each instance binds its own handlers to these
        /// commands in the constructor.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();
        
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor method
        /// </summary>
        public PotHoldup()
        {
            // Must run before SetControls, which reads the named radio buttons that
            // InitializeComponent creates from the XAML.
            InitializeComponent();
            SetVariables();
            SetControls();
            _bHasInputDialog = true;
            _currentConfigValue = string.Empty;
            if (_imgBitmap == null)
            {
                Stream imgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"WpfPLBatchSep.Images.Holdup.ico");
                _imgBitmap = System.Drawing.Image.FromStream(imgStream);
            }
            #region CommandBindings
            CommandBinding okCommandBinding = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            CommandBinding cancelCommandBinding = new CommandBinding(CancelCommand, ExecuteCancelCommand);
            CommandBindings.Add(okCommandBinding);
            CommandBindings.Add(cancelCommandBinding);
            #endregion
        }
        #endregion

        #region IRibbonPlotWizardType interface SetImplementation
        /// <summary>
        /// The window caption, default size and minimum size are fixed values handed back to the
        /// host through ref parameters; the default and minimum sizes are equal, 380 high by 300
        /// wide.
        /// </summary>
        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.PotHoldup_WindowTitle;
        }

        public void SetDefaultHeight(ref double defaultHeight)
        {
            defaultHeight = 380;
        }

        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 300;
        }

        public void SetMinHeight(ref double minHeight)
        {
            minHeight = 380;
        }

        public void SetMinWidth(ref double minWidth)
        {
            minWidth = 300;
        }

        #endregion

        #region IRibbonPlotWizardType interface Get Implementation

        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_PotHoldup; }
        }

        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotHoldup; }
        }
        #endregion

        #region IRibbonPlotWizardType interface Get,Set Implementation

        /// <summary>
        /// Starts as the resource ID, and the host may replace it.
        /// </summary>
        string IRibbonPlotWizardType.TagID
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
            }
        }

        string IRibbonPlotWizardType.Name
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

        /// <summary>
        /// A value that is not an IHWizardPlot is stored as null.
        /// </summary>
        object IRibbonPlotWizardType.WizardPlot
        {
            get
            {
                return _wizardPlot;
            }
            set
            {
                _wizardPlot = value as IHWizardPlot;
            }
        }

        object IRibbonPlotWizardType.CxsNode
        {
            get { return _nodeCxs; }
            set { _nodeCxs = value; }
        }

        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
            get { return _imgBitmap; }
        }

        bool IRibbonPlotWizardType.HasInputDialog
        {
            get { return _bHasInputDialog; }
        }

        /// <summary>
        /// Indicates which help file to use for the plot wizard
        /// </summary>
        string IRibbonPlotWizardType.HelpFile
        {
            get
            {
                return _help.GetHelpFileName();
            }
        }

        /// <summary>
        /// Sets the help ID for the plot wizard 
        /// </summary>
        long IRibbonPlotWizardType.HelpID
        {
            get
            {
                return _help.GetHelpID();
            }
        }
        #endregion

        #region Not used

        /// <summary>
        /// These members of the interface only return empty lists or do nothing, because this
        /// wizard keeps its settings in the config string instead.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get { return new List<string>(); }
        }
        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get { return new List<string>(); }
        }

        List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            return new List<string>();
        }
        void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
            #region not used
            #endregion
        }

        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            #region not used

            #endregion
        }
        #endregion

        /// <summary>
        /// Returns 0 when no CxsNode is set or NSTAGE has no value, and GetTimeConfig then produces
        /// an empty configuration; the boxed value is unboxed directly to int.
        /// </summary>
        private int GetNStage()
        {
            int NStage = 0;
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                if (nodeCxs.Case.BatchGet(nodeCxs.Path + ".Input.NSTAGE", "value") != null)
                {
                    NStage = (int)nodeCxs.Case.BatchGet(nodeCxs.Path + ".Input.NSTAGE", "value");
                }
            }
            
            return NStage;
        }

        /// <summary>
        /// Works on the node path by plain string replacement. For example
        /// "Top.appModelV8.Blocks.B1" becomes "B1". Any exception is swallowed and leaves the empty
        /// result.
        /// </summary>
        private string GetBlockID()
        {
            string sID = "";
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                var _case = nodeCxs.Case;
                string NPath = nodeCxs.Path;
                // The trailing dot is trimmed after the prefix stripping below, so a path ending in
                // "Data." still leaves a bare block name. Each prefix is removed wherever it occurs, not only at the start of
                // the path.
                try
                {
                    List<string> sListVarNames= new List<string>();
                    sListVarNames.Add("Top.appModelV8.");
                    sListVarNames.Add("Blocks.");
                    sListVarNames.Add("Data.");
                    sListVarNames.Add("Controllers.");
                    foreach (string sVarName in sListVarNames)
                    {
                        NPath= NPath.Replace(sVarName, "");
                    }
                    sID = NPath.TrimEnd('.');
                }
                catch
                {
                }
            }
            return sID;
        }

        #region UI methods 
        /// <summary>
        /// set the Input Data radio buttons enable property.
        /// </summary>
        /// <param name="ValidPhases"></param>
        private void SetPhaseRadBtns(string ValidPhases)
        {
            // Every button is disabled first, so none stays enabled from a block shown earlier.
            _phaseRadBtnList.ForEach(radBtn => radBtn.IsEnabled = false);
            // Button indices follow SetControls: 0 vapor, 1 liquid, 2 1st liquid, 3 2nd liquid. A
            // two-liquid system enables all four, free water adds only the first liquid, and every
            // other case, including the empty string for an unmapped code, enables vapor and
            // liquid.
            switch (ValidPhases)
            {
                case @"Vapor-Liquid":
                case @"Vapor-Liquid-LiquidCondenser":
                case @"Vapor-Liquid-FreeWaterCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case @"Vapor-Liquid-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true; 
                    _phaseRadBtnList[2].IsEnabled = true;
                    _phaseRadBtnList[3].IsEnabled = true;
                    break;
                case @"Vapor-Liquid-FreeWater":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true; 
                    _phaseRadBtnList[2].IsEnabled = true;
                    break;
                default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
            }
        }


        /// <summary>
        /// Reads the engine's VALIDPHASES code and maps it to a phase name. An unknown code passes
        /// "" and so reaches the default branch. When the value is null or no node is set, the
        /// buttons keep their current enabled state.
        /// </summary>
        private void InitDialogSettings()
        {
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                string validPhase= "";
                string path = $@"{nodeCxs.Path}.Input.VALIDPHASES";
                if (nodeCxs.Case.BatchGet(path, "value") != null)
                {
                    validPhase = (string)nodeCxs.Case.BatchGet(path, "value");
                    string sValidPhases = "";

                    if (sDicValidPhases.ContainsKey(validPhase))
                    {
                        sValidPhases = sDicValidPhases[validPhase];
                    }
                    SetPhaseRadBtns(sValidPhases);
                }
            }
        }

        /// <summary>
        /// Shows input dialog.
        /// </summary>
        void IRibbonPlotWizardType.ShowInputDialog()
        {
            // Runs before the dialog opens so the enabled phases match the current block's
            // VALIDPHASES.
            InitDialogSettings();
            // Cleared so that closing the dialog without OK leaves no configuration behind.
            _currentConfigValue = string.Empty;
            PlotWizardTemplate template = new PlotWizardTemplate();
            template.MinWidth = 400;

            // The control itself becomes the template content, and it is detached again at the end
            // so the same instance can be hosted by a later dialog.
            template.Content = this;
            MMHelp.SetHelpFile(template, _help.GetHelpFileName());
            MMHelp.SetHelpId(template, (int)_help.GetHelpID());
            template.Cursor = System.Windows.Input.Cursors.Arrow;
            // Preselects liquid each time the dialog opens, overriding the phase chosen in
            // Context.
            radBtnLiquid.IsChecked = true;
            try
            {
                template.ShowDialog();
            }
            catch (Exception ex)
            {
                // A failure while the dialog runs is logged and possibly reported, then the
                // template is closed, so the exception does not reach the host.
                LogAndDisplayErrorMessage(ex, true);
                template.Close();
            }
            template.Content = null;
        }

        /// <summary>
        /// Always writes the exception text to the system logger. The message box naming the log
        /// file appears only when display is requested and the logger is a DebugLogger with a file
        /// path.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception ex, bool bDisplayMessageOnException)
        {
            string s = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}", ex.Message, Environment.NewLine, ex.Source, ex.StackTrace);
            SystemEnvironment.Logger.Log(s, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
            var logger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            if (bDisplayMessageOnException && logger != null && logger.FilePath != null)
            {
                MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, logger.FilePath), ApwnResources.AspenPlus, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
            }
        }

        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            #region not used
            return RibbonControlType.BXML;
            #endregion
        }

        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {
            #region not used
            #endregion
        }

        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {
            #region not used
            #endregion
        }

        /// <summary>
        /// The host reads back the string that OK built, or the empty string after Cancel.
        /// </summary>
        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            sConfigValue = _currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            _currentConfigValue = sValue;
        }

        private bool _bCheckDataOnly;
        public bool CheckDataOnly
        {
            set { _bCheckDataOnly = value; }
            get { return _bCheckDataOnly; }
        }


        /// <summary>
        /// Sets ierror to 1 and returns early when either argument is null; otherwise it stores
        /// both as engine interfaces.
        /// </summary>
        void AspenTech.AspenPlus.Infrastructure.IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;
            string sValidPhases = "";
            int nStages = GetNStage();
            string sBlockId = GetBlockID();

            // sValidPhases is still empty at this point, so the default branch runs and enables
            // vapor and liquid.
            switch (sValidPhases)
            {
                case @"Vapor-Liquid":
                case @"Vapor-Liquid-LiquidCondenser":
                case @"Vapor-Liquid-FreeWaterCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case @"Vapor-Liquid-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    _phaseRadBtnList[3].IsEnabled = true;
                    break;
                case @"Vapor-Liquid-FreeWater":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    break;
                default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
            }

            // Defaults apply only when no configuration has been set yet: mole basis, and the
            // first enabled phase button, which is vapor whenever vapor is enabled.
            if (string.IsNullOrEmpty(_currentConfigValue))
            {
                _basisRadBtnList[0].IsChecked = true;
                for (int ii = 0; ii < _phaseRadBtnList.Count(); ii++)
                {
                    if (_phaseRadBtnList[ii].IsEnabled)
                    {
                        _phaseRadBtnList[ii].IsChecked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the checked buttons into _VarName, _sTitle and _sYAxisName for GetTimeConfig and
        /// expects one button checked in each group. For example, mass basis (row 1) with 1st
        /// liquid (column 2) selects "MML1" from _varNames, title _strTitle[2] and axis name
        /// _strYAxisTitle[1].
        /// </summary>
        public void UpdateWizardData()
        {
            //phase
            int iPhase = -1;
            string sTitle = string.Empty;
            for (int ii = 0; ii < _phaseRadBtnList.Count; ii++)
            {
                if (_phaseRadBtnList[ii].IsChecked == true)
                {
                    iPhase = ii;
                    sTitle = _strTitle[ii];
                    break;
                }
            }
            _sTitle = sTitle;
            //basis
            int iBasis = -1;
            string sYAxisName = string.Empty;
            for (int jj = 0; jj < _basisRadBtnList.Count; jj++)
            {
                if (_basisRadBtnList[jj].IsChecked == true)
                {
                    iBasis = jj;
                    sYAxisName = _strYAxisTitle[jj];
                    break;
                }
            }
            _sYAxisName = sYAxisName;
            string sVarName = _varNames[iBasis, iPhase];
            _VarName = string.Empty;
            if (sVarName != "")
            {
                _VarName = sVarName;
            }  
        }

        /// <summary>
        /// Produces the configuration only when a variable, a positive stage count and a block ID
        /// are all present, and returns "" otherwise. With _VarName "ML", 10 stages and block "B1",
        /// the string begins "Type:$TimePlot!VarPaths:$ML(*)!nStage:$10" and then gives the title,
        /// axis names, "!BlockPath:$B1", the tab title and the plot settings XML.
        /// </summary>
        private string GetTimeConfig()
        {
            string strBuilder = string.Empty;
            string sPhaseName = "";
            int iPhase = 0;
            _sTimeConfig = string.Empty;
            int nStages = GetNStage();
            string sBlockId = GetBlockID();

            if (!string.IsNullOrEmpty(_VarName) && nStages > 0 && !string.IsNullOrEmpty(sBlockId))
            {
                _sTimeConfig = _sTimePlot;
                // The "(*)" suffix stands for the variable's full index set.
                string sVarPath = _VarName + "(*)";
                _sTimeConfig = _sTimeConfig + "!" + sVarPath;
                // The title template's %ID% and %TID% placeholders are filled with the block ID
                // and the basis name. _sTitle is rewritten in place, which is why UpdateWizardData
                // has to run again before each call.
                _sTitle = _sTitle.Replace("%ID%", sBlockId);
                _sTitle = _sTitle.Replace("%TID%", _sYAxisName);
                sPhaseName = _sTitle;
                // Keeps the text after the first colon; with no colon, IndexOf returns -1 and
                // Substring(0) keeps the whole title. The result, without "Holdup ", serves as
                // both the plot title and the Y axis name.
                iPhase = sPhaseName.IndexOf(':');
                sPhaseName = sPhaseName.Substring(iPhase + 1);
                sPhaseName = sPhaseName.Replace(@"Holdup ", "");
                strBuilder = strBuilder + @"Type:$" + _sTimePlot;
                strBuilder = strBuilder + @"!VarPaths:$" + sVarPath;
                strBuilder = strBuilder + @"!nStage:$" + nStages.ToString();
                strBuilder = strBuilder + @"!PlotTitle:$" + sPhaseName;
                strBuilder = strBuilder + @"!YAxisNames:$" + sPhaseName;
                strBuilder = strBuilder + @"!BlockPath:$" + sBlockId;

                // The tab title keeps the full substituted title, only without "Holdup ".
                _sTitle = _sTitle.Replace("Holdup ", "");
                strBuilder = strBuilder + @"!TabTitle:$" + _sTitle;
                // The embedded XML asks for multiple Y axes and a visible title, with the legend
                // hidden.
                strBuilder = strBuilder + "!PlotSettings:$" + @"<Scpc ShowMultipleYAxes=""true"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
		                    <ShowLegend>false</ShowLegend>
	                    </OtherSettings>
                    </Scpc>";
                _sTimeConfig = strBuilder;
            }
            return _sTimeConfig;
        }
        #endregion
        #region Command Event Handlers
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Order matters: GetTimeConfig reads the fields that UpdateWizardData has just set.
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();
            // The true flag accompanies a confirmed close, against false on Cancel.
            _help.CloseForm(this, true);
        }

        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // OK is always available, so the config may still come out empty when the block data
            // is incomplete.
            e.CanExecute = true;
        }

        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            _sTitle = string.Empty;
            _sYAxisName = string.Empty;
            _currentConfigValue = string.Empty;
            _help.CloseForm(this, false);
        }

        private void SetVariables()
        {
            // Rows are basis (mole, mass, volume) and columns are phase (vapor, liquid, 1st
            // liquid, 2nd liquid).
            _varNames= new string [3, 4]
            {
                { "MV", "ML", "ML1", "ML2" },
                { "MMV", "MML", "MML1", "MML2" },
                { "VV", "VL", "VL1", "VL2" },
            };
            _strTitle = new string[]
            {
                WpfPLBatchSepResources.PotHoldup_Title_Vapor,
                WpfPLBatchSepResources.PotHoldup_Title_Liquid,
                WpfPLBatchSepResources.PotHoldup_Title_1stLiquid,
                WpfPLBatchSepResources.PotHoldup_Title_2ndLiquid
            };

            _strYAxisTitle = new string[]
            {
                WpfPLBatchSepResources.Moles,
                WpfPLBatchSepResources.Mass,
                WpfPLBatchSepResources.Volume
            };
        }

        /// <summary>
        /// Phase buttons start disabled and unchecked until a phase code enables them; the basis
        /// buttons keep their XAML state, and the list order fixes the row index into _varNames.
        /// </summary>
        private void SetControls()
        {
            //phase
            _phaseRadBtnList = new List<RadioButton>();
            _phaseRadBtnList.Add(radBtnVapor);
            _phaseRadBtnList.Add(radBtnLiquid);
            _phaseRadBtnList.Add(radBtn1stLiquid);
            _phaseRadBtnList.Add(radBtn2ndLiquid);
            for (int ii=0; ii < _phaseRadBtnList.Count;ii++)
            {
                _phaseRadBtnList[ii].IsEnabled = false;
                _phaseRadBtnList[ii].IsChecked = false;
            }
            //basis
            _basisRadBtnList = new List<RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);
            _basisRadBtnList.Add(radBtnVol);
        }
        #endregion

    }
    #endregion
}
