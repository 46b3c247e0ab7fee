/*
 * Implements a plot wizard in which the user picks a phase, a mole or mass basis and a set of
 * components, and turns that choice into a time-plot configuration string for the host. The host
 * sets CxsNode and calls Context, which enables and preselects radio buttons. It then calls
 * ShowInputDialog, which loads component names and valid phases from the case and hosts this
 * control in a modal PlotWizardTemplate window. On OK, UpdateWizardData maps the checked buttons
 * to a variable name and copies the selected curves, GetTimeConfig builds the string, and the host
 * reads it back through GetConfigData. The fields _VarName, _selectedCurves, _sTitle and _sTitleID
 * carry state from UpdateWizardData to GetTimeConfig, so the two must run in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Localization;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenPlus.Infrastructure;
using System.Runtime.InteropServices;
using System.Reflection;
using WpfPlotwizard;
using Microsoft.Practices.Composite.Logging;
using AspenTech.AspenPlus.MMControls;


namespace WpfPLBatchSep
{
	/// <summary>
	/// Interaction logic for PotComposition.xaml
	/// </summary>
    [ProgId("WpfPLBatchSep.PotComposition")]
    public partial class PotComposition : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
	{
		#region "Private Data Members"

        /// <summary>
        /// Supplies the help file name and help ID that are reported to the host and set on the
        /// dialog window, and closes the form on OK or Cancel.
        /// </summary>
        private readonly PlotwizardHelper _help = new PlotwizardHelper(@"plotwiz.chm", 11);
        private AspenTech.AspenPlus.Happ.IHNode _context;
        private AspenTech.AspenPlus.Happ.IHWizardPlot _wizardPlot;
        /// <summary>
        /// Config string returned by GetConfigData. It is cleared when the dialog opens and on
        /// Cancel, and OK sets it to the result of GetTimeConfig, which is empty when the input is
        /// incomplete.
        /// </summary>
        private string _currentConfigValue = string.Empty;
        private string _plotName;
        /// <summary>
        /// Case node the host assigns through CxsNode; every case read casts it to CxsNode and does
        /// nothing when the cast fails.
        /// </summary>
        private object _nodeCxs;
        private System.Drawing.Image _imgBitmap;
        /// <summary>
        /// Set true in the constructor and reported through HasInputDialog.
        /// </summary>
        bool _bHasInputDialog;
       
        /// <summary>
        /// Plot type name, written as the Type entry of the config string.
        /// </summary>
        private string _sTimePlot = "TimePlot";
        private string _sTimeConfig = string.Empty;
        private string _VarName = string.Empty;
        private string _sTitle = string.Empty;
        private string _sTitleID = string.Empty;
        /// <summary>
        /// Variable names indexed [basis, phase]. Row 0 is mole and row 1 mass; the columns follow
        /// the phase button order Vapor, Liquid, first liquid, second liquid.
        /// </summary>
        private string[,] _varNames;
        /// <summary>
        /// Title texts per phase, in the same order as _phaseRadBtnList; GetTimeConfig replaces any
        /// %ID% and %TID% in the chosen one.
        /// </summary>
        private string[] _strTitle;
        /// <summary>
        /// Basis labels for mole and mass, in the same order as _basisRadBtnList; the chosen one
        /// replaces %TID% in the title.
        /// </summary>
        private string[] _strTBasis;
        /// <summary>
        /// Phase buttons in index order 0 Vapor, 1 Liquid, 2 first liquid, 3 second liquid; the
        /// switches and the _varNames columns rely on this order.
        /// </summary>
        private List<RadioButton> _phaseRadBtnList;
        private List<RadioButton> _basisRadBtnList;
        /// <summary>
        /// Component names joined with '!' by GetTimeConfig, for example "C1!C2".
        /// </summary>
        string _sYAxisName = string.Empty;
        /// <summary>
        /// Components copied from CurveList by UpdateWizardData and read by GetTimeConfig.
        /// </summary>
        List<string> _selectedCurves = new List<string>();
        bool _bCheckDataOnly;

        string _uniqueId = WpfPLBatchSepResources.PotComposition_ID;
        /// <summary>
        /// Maps the block's VALIDPHASES code to the phase name the switches test; "L" maps to the
        /// name that enables only Liquid.
        /// </summary>
        private Dictionary<string, string> sDicValidPhases = new Dictionary<string, string>()
        {
            {"VL","Vapor-Liquid"}
            ,{"VLL","Vapor-Liquid-Liquid"}
            ,{"VLWC","Vapor-Liquid-FreeWaterCondenser"}
            ,{"VLW","Vapor-Liquid-FreeWater"}
            ,{"VLLC","Vapor-Liquid-LiquidCondenser"}
            , {"L","NVapor-Liquid"}
        };
        /// <summary>
        /// Maps each _varNames entry to the prefix used in YAxisNames. It has a key for all eight
        /// names, so the lookup in GetTimeConfig finds every variable that UpdateWizardData can
        /// choose.
        /// </summary>
        private Dictionary<string, string> sDicVarNameToPrefix = new Dictionary<string, string>()
        {
            {"Y","y_mole"}
            ,{"X","x_mole"}
            ,{"X1","x1_mole"}
            ,{"X2","x2_mole"}
            ,{"YM","y_mass"}
            ,{"XM","x_mass"}
            ,{"XM1","x1_mass"}
            ,{"XM2","x2_mass"}
        };

        /// <summary>
        /// Static routed commands bound in the constructor; OK is enabled only while at least one
        /// curve is selected.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

		#endregion

		#region "Constructor Functions"

		/// <summary>
		/// SetVariables and SetControls must run here, because the command handlers, Context and
		/// the dialog code index into the tables and button lists they fill.
		/// </summary>
		public PotComposition()
		{
			InitializeComponent();
			SetVariables();
            SetControls();

			_bHasInputDialog=true;
            if (_imgBitmap == null)
            {
                // The icon is read from an embedded resource and reported through ImageIcon.
                Assembly assembly = Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream(@"WpfPLBatchSep.Images.composition.ico");
                _imgBitmap = System.Drawing.Image.FromStream(stream);
            }		
			
			// Binding the commands on this control lets OK and Cancel work while it is the content
			// of the dialog window.
			CommandBinding OKBinding = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
			CommandBinding CancelBinding = new CommandBinding(CancelCommand, ExecuteCancelCommand, null);
			this.CommandBindings.Add(OKBinding);
			this.CommandBindings.Add(CancelBinding);
            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }
		#endregion
		
		#region "IPlotWizardTemplate Implementation"

        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.PotComposition_WindowTitle;
        }

        /// <summary>
        /// These sizes are offered to the host for the wizard window; ShowInputDialog also sets its
        /// own window's MinWidth to 400.
        /// </summary>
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

		#region "IRibbonPlotWizardType Implementation"
        //This property returns the message that is displayed on tooltip of the ribbon item
        public string TooltipContentForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipContentForRibbonItem_PotComposition;
            }
        }
        //This property returns the heading that is displayed on tooltip of the ribbon item
        public string TooltipHeaderForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotComposition;
            }
        }

		/// <summary>
		/// Starts as the PotComposition resource ID and can be replaced by the host.
		/// </summary>
		string IRibbonPlotWizardType.TagID
		{
			get { return _uniqueId; }
			set { _uniqueId=value; }
		}

		string IRibbonPlotWizardType.Name
		{
			get { return _plotName; }
			set { _plotName=value; }
		}

        object IRibbonPlotWizardType.WizardPlot
        {
			get	{ return _wizardPlot; }
            // Any object that is not an IHWizardPlot is stored as null.
            set { _wizardPlot = value as AspenTech.AspenPlus.Happ.IHWizardPlot; }
        }

        object IRibbonPlotWizardType.CxsNode
        {
			get	{ return _nodeCxs; }
            set { _nodeCxs = value; }
        }

        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
			get	{ return _imgBitmap; }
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
        /// <summary>
        /// No data or style fields are supported. Each call returns a new empty list, and the field
        /// getters and setters below do nothing.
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
        }
        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
 
        }

        #region "Radio Button States"
        /// <summary>
        /// Disables every button, then enables the valid phases' buttons, so none stays enabled
        /// from a block shown earlier.
        /// </summary>
        private void SetPhaseRadBtns(string ValidPhases)
        {
            _phaseRadBtnList.ForEach(radBtn => radBtn.IsEnabled = false);
            // Example: the code "VLW" maps to "Vapor-Liquid-FreeWater", which enables Vapor,
            // Liquid and first liquid and leaves the second liquid disabled.
            switch (ValidPhases)
            {
                case "NVapor-Liquid":
                    _phaseRadBtnList[0].IsEnabled = false;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid":
                case "Vapor-Liquid-LiquidCondenser":
                case "Vapor-Liquid-FreeWaterCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    _phaseRadBtnList[3].IsEnabled = true;
                    break;
                case "Vapor-Liquid-FreeWater":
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
        #endregion

        #region "Gets data for creating curves"
        /// <summary>
        /// Returns the block's NSTAGE input, or 0 when the node is missing or the value is null;
        /// GetTimeConfig treats 0 as not ready and returns an empty config.
        /// </summary>
        private int GetNStage()
        {
            int iNStage = 0;
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxscase = nodeCxs.Case;
                string path = nodeCxs.Path + @".Input.NSTAGE";

                if (cxscase.BatchGet(path, "value") != null)
                {
                    iNStage = (int)cxscase.BatchGet(path, "value");
                }
            }
            return iNStage;
        }
        /// <summary>
        /// Gives the block ID used for the %ID% placeholder and the BlockPath entry; returns ""
        /// when the node is missing or an exception is caught.
        /// </summary>
        private string GetBlockID()
        {
            string sID = "";
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxsCase = nodeCxs.Case;
                string sPath = nodeCxs.Path;
                // The path is reduced to the block ID by removing the fixed tree prefixes and then
                // trimming a trailing dot. The replacements run in list order, and each one removes
                // every occurrence of its prefix.
                try
                {
                    List<string> sRep = new List<string>();
                    sRep.Add(@"Top.appModelV8.");
                    sRep.Add(@"Blocks.");
                    sRep.Add(@"Data.");
                    sRep.Add(@"Controllers.");
                    foreach (string sR in sRep)
                    {
                        sPath = sPath.Replace(sR, "");
                    }
                    // Example: "Top.appModelV8.Blocks.B1." becomes "B1." after the replacements
                    // and "B1" after the trim.
                    sID = sPath.TrimEnd('.');
                }
                catch 
                {                   
                }
            }
            return sID;
        }
        #endregion

        #region "Init Dialog with Case data"

        /// <summary>
        /// Loads the case's component IDs into CurveList as the selectable curves, with none
        /// checked; if the case returns no IDs, the list is left as it was.
        /// </summary>
        private void InitCurveList()
        {
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxscase = nodeCxs.Case;
                string path = nodeCxs.Path;

                // The components table sits beside the Blocks branch, so the path is cut just
                // before "Blocks" and the components path is appended; "Top.appModelV8.Blocks.B1"
                // gives "Top.appModelV8.Components.Specifications.Input.TYPE".
                int iPos = path.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
                string sPath = path.Substring(0,iPos);
                sPath += @"Components.Specifications.Input.TYPE";
                object childIds = cxscase.BatchGet(sPath, "child_ids");
                if (childIds != null)
                {
                    // child_ids is read as one string. Split() with no arguments splits on
                    // whitespace, and the filter drops the empty pieces left by repeated
                    // separators.
                    List<string> sCompList = childIds.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList<string>();
                    if (sCompList.Count > 0)
                    {
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(sCompList.ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// Enables phase buttons from the block's VALIDPHASES; when that value is null, the buttons
        /// keep their current state.
        /// </summary>
        private void InitDialogSettings()
        {
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                string sValidPhases;
                CxsCase cxscase = nodeCxs.Case;
                string path = nodeCxs.Path + @".Input.VALIDPHASES";
                if (cxscase.BatchGet(path, "value") != null)
                {
                    sValidPhases= (string)cxscase.BatchGet(path, "value");
                    string sVSupported="";

                    // A code not found in sDicValidPhases maps to "", which falls to the default
                    // branch in SetPhaseRadBtns and enables Vapor and Liquid.
                    if (sDicValidPhases.ContainsKey(sValidPhases))
                    {
                        sVSupported = sDicValidPhases[sValidPhases];
                    }

                    SetPhaseRadBtns(sVSupported);
                }

            }
        }
        #endregion

        /// <summary>
        /// The curve list and phase buttons are filled from the case before the window opens, and
        /// Liquid is checked after them, so it is the default phase each time the dialog is shown.
        /// </summary>
        void IRibbonPlotWizardType.ShowInputDialog()
        {
            InitCurveList();
            InitDialogSettings();
            // Cleared so that closing the window without OK leaves GetConfigData returning an
            // empty string.
            _currentConfigValue = string.Empty;
            
            PlotWizardTemplate w = new PlotWizardTemplate();
            w.MinWidth = 400;

            w.Content = this;
            
            MMHelp.SetHelpFile(w, _help.GetHelpFileName());
            MMHelp.SetHelpId(w, (int)_help.GetHelpID());
           
            w.Cursor = Cursors.Arrow;
             radBtnLiquid.IsChecked = true;
             try
             {
                 // Blocks until the window closes.
                 w.ShowDialog();
             }             
             catch (Exception e)
             {
                 // An exception from the dialog is logged and shown when a debug log file exists,
                 // and the window is closed, so the exception does not reach the host.
                 LogAndDisplayErrorMessage(e, true);
                 w.Close();
             }
             // A WPF element can have only one parent, so the control is detached from the window
             // and can be shown again by a later call.
             w.Content = null;
        }

        /// <summary>
        /// Writes the message, source and stack trace to the system logger at high priority. The
        /// message box, which names the log file path, appears only when requested and when the
        /// logger is a DebugLogger with a file path.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // {1} is the newline placed between the parts.
            var logMessage = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                e.Message,
                Environment.NewLine,
                e.Source,
                e.StackTrace);
            SystemEnvironment.Logger.Log(logMessage, Category.Exception, Priority.High);

            var debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;

            if (bDisplayMessageOnException && debugLogger != null && debugLogger.FilePath != null)
            {
                MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, debugLogger.FilePath),
                    ApwnResources.AspenPlus,
                    MMMessageBoxButton.OK,
                    MMMessageBoxImage.Error,
                    false,
                    1,
                    "apwn.chm",
                    -1);
            }
        }



        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            // Every field reports a combo box control type.
            return RibbonControlType.ComboBox;
        }

        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {          
        }

        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {

        }

        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            // Returns the last config string, which stays empty until OK is pressed with complete
            // input.
            sConfigValue = _currentConfigValue;
        }

		void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            _currentConfigValue= sValue;
        }

        public bool CheckDataOnly
        {
            get { return _bCheckDataOnly; }
            set { _bCheckDataOnly = value; }
        }

        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
		{         
            // Both arguments are required; if either is null, ierror is set to 1 and nothing else
            // changes.
            if (HWizardPlot == null || HNode == null)
			{
				ierror=1;				
				return;
			}
			
            _context = HNode as AspenTech.AspenPlus.Happ.IHNode;
			_wizardPlot = HWizardPlot as AspenTech.AspenPlus.Happ.IHWizardPlot;
            
            #region "Radio buttons states"
            int iNStage;
            string sValidPhases;
            iNStage = GetNStage();
            string sID = GetBlockID();
            sValidPhases = "";
           
            // sValidPhases is set to "" just above, so this switch runs its default branch and
            // enables Vapor and Liquid; the other buttons keep the state they already had.
            switch (sValidPhases)
            {
                case "Vapor-Liquid":
                case "Vapor-Liquid-LiquidCondenser":
                case "Vapor-Liquid-FreeWaterCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    _phaseRadBtnList[3].IsEnabled = true;
                    break;
                case "Vapor-Liquid-FreeWater":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    break;
                case "NVapor-Liquid":
                    _phaseRadBtnList[0].IsEnabled = false;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
            }
            // Defaults apply only when no config is stored: Mole basis, the first enabled phase
            // button (Vapor after the switch above), and no curves checked.
            if (string.IsNullOrEmpty(_currentConfigValue))
            {
                _basisRadBtnList[0].IsChecked = true;
                for (int k = 0; k < _phaseRadBtnList.Count(); ++k)
                {
                    if (_phaseRadBtnList[k].IsEnabled == true)
                    {
                        _phaseRadBtnList[k].IsChecked = true;
                        break;
                    }
                }
	        		CurveList.IsCheckAll = false;
            }
            #endregion
        }

        /// <summary>
        /// Reads the checked phase and basis buttons and puts their title texts in _sTitle and
        /// _sTitleID. When the variable name is not empty, it stores the name in _VarName and
        /// copies the selected curves for GetTimeConfig.
        /// </summary>
        public void UpdateWizardData()
        {

            #region ""
            int iPhase=-1;
            string sPhase= string.Empty;
            for (int k = 0; k < _phaseRadBtnList.Count; ++k)
            {
                if (_phaseRadBtnList[k].IsChecked==true)
                {
                    iPhase=k;
                    sPhase = _strTitle[k];
                    break;
                }
            }
            _sTitle = sPhase;
            
            int iBase = -1;
            string sBase = string.Empty;
            for (int k = 0; k < _basisRadBtnList.Count; ++k)
            {
                if (_basisRadBtnList[k].IsChecked == true)
                {
                    iBase = k;
                    sBase = _strTBasis[k];
                    break;
                }
            }
            _sTitleID = sBase;

            // Example: Mass basis (row 1) with the Liquid phase (column 1) gives "XM".
            string sVName = _varNames[iBase, iPhase];

            if (sVName != "")
            {
                List<string> sCurList = new List<string>(CurveList.GetSelectedCurves());
                int iC = sCurList.Count;

                _VarName = sVName;

                // The list is replaced rather than appended to, so a second OK does not keep
                // curves from the first.
                _selectedCurves.Clear();
                for (int j = 0; j < iC; ++j)
                {
                    _selectedCurves.Add(sCurList[j]);
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds a config of Name:$value entries separated by '!'. It returns "" unless there is
        /// at least one curve, a variable, a stage count above 0 and a block ID.
        /// </summary>
        private string GetTimeConfig()
        {
            string sTimeConfig = string.Empty;
            string sVarPaths = string.Empty;
            string sVariables = string.Empty;
            _sTimeConfig = string.Empty;
            _sYAxisName = string.Empty;

            int iC = _selectedCurves.Count;
            int iNS = GetNStage();
            string sID = GetBlockID();
            if (iC > 0 && !string.IsNullOrEmpty(_VarName) && iNS > 0 && !string.IsNullOrEmpty(sID))
            {
                _sTimeConfig = _sTimePlot;
                for (int j = 0; j < iC; ++j)
                {
                    string sCur= _selectedCurves[j];
                    // Example: variable "X" with curves "C1" and "C2" gives VarPaths
                    // "$X(*,C1)$X(*,C2)", YAxisNames "$x_mole(C1)$x_mole(C2)" and a _sYAxisName of
                    // "!C1!C2".
                    string sVarPath = _VarName +  "(*," + sCur + ")";
                    sVarPaths += "$" + sVarPath;
                    _sTimeConfig += "!" + sVarPath;
                    sVariables += "$" + sDicVarNameToPrefix[_VarName] + "(" + sCur + ")";
                    _sYAxisName += "!" + sCur;
                }
                // Drops the leading '!', so "!C1!C2" becomes "C1!C2"; the loop ran at least once,
                // so the string is not empty here.
                _sYAxisName = _sYAxisName.Remove(0, 1);

                // The placeholders are filled in _sTitle itself, which is used whole as the tab
                // title.
                _sTitle = _sTitle.Replace("%ID%", sID);
                _sTitle = _sTitle.Replace("%TID%", _sTitleID);
                string sTitle;
                sTitle = _sTitle;
                // The plot title is the text after the first ':'; with no colon, IndexOf gives -1
                // and the whole title is kept.
                int iIndex = sTitle.IndexOf(':');
                sTitle = sTitle.Substring(iIndex + 1);



                // Entries are written in the order Type, VarPaths, nStage, PlotTitle, YAxisNames,
                // BlockPath, TabTitle and PlotSettings. The last one carries XML that turns the
                // title and legend on and multiple Y axes off.
                sTimeConfig += "Type:$" + _sTimePlot;
                sTimeConfig += "!VarPaths:" + sVarPaths;
                sTimeConfig += "!nStage:$" + iNS.ToString();
                sTimeConfig += "!PlotTitle:$" + sTitle;
                sTimeConfig += "!YAxisNames:" + sVariables;
                sTimeConfig += "!BlockPath:$" + sID;
                sTimeConfig += "!TabTitle:$" + _sTitle;
                sTimeConfig += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"false\">\r\n\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    <ShowLegend>true</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";
                // Replaces the intermediate TimePlot list of paths built in the loop with the full
                // config.
                _sTimeConfig = sTimeConfig;
            }

            return _sTimeConfig;
        }

        /// <summary>
        /// UpdateWizardData must run first, because GetTimeConfig reads the fields it sets.
        /// </summary>
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();

            _help.CloseForm(this, true);
        }

        /// <summary>
        /// Also keeps CurveList's check-all flag in step: true when every curve is selected,
        /// otherwise false.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            int iOut = CurveList.GetSelectedCurves().Count();
            if (iOut == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else 
            {
                // The selection is read before the flag is cleared and is set again afterwards, so
                // the checked curves are what remains after the change.
                string[] sSCurves = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(sSCurves);
            }


            // Example: 2 of 5 curves checked enables OK; 0 checked disables it.
            e.CanExecute = iOut != 0;
        }

        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Clearing the config before closing makes GetConfigData report an empty string.
            _currentConfigValue = string.Empty;
            _sYAxisName = string.Empty;
            _sTitle = string.Empty;
            _help.CloseForm(this, false);
        }

        /// <summary>
        /// Filled once in the constructor; all three arrays follow the button orders set in
        /// SetControls.
        /// </summary>
        private void SetVariables()
        {
            _varNames = new string[2, 4]{{"Y","X","X1","X2"},
                                  {"YM","XM","XM1","XM2"}
                                  };
            _strTitle = new string[4] {WpfPLBatchSepResources.PotComposition_Title_Vapor
                                       ,WpfPLBatchSepResources.PotComposition_Title_Liquid 
                                       ,WpfPLBatchSepResources.PotComposition_Title_1stLiquid 
                                       ,WpfPLBatchSepResources.PotComposition_Title_2ndLiquid };
            _strTBasis = new string[2] { WpfPLBatchSepResources.Mole
                                       , WpfPLBatchSepResources.Mass };
        }

        /// <summary>
        /// Phase buttons start disabled and unchecked until Context or the dialog setup enables
        /// them.
        /// </summary>
        private void SetControls()
        {
            _phaseRadBtnList = new List<RadioButton>();
            _phaseRadBtnList.Add(radBtnVapor);
            _phaseRadBtnList.Add(radBtnLiquid);
            _phaseRadBtnList.Add(radBtn1stLiquid);
            _phaseRadBtnList.Add(radBtn2ndLiquid);
            for (int i = 0; i < _phaseRadBtnList.Count(); ++i)
            {
                _phaseRadBtnList[i].IsEnabled = false;
                _phaseRadBtnList[i].IsChecked = false;
            }
            _basisRadBtnList = new List<RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);
        }
        #endregion

	}
}
