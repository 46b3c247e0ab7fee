/*
 * Provides the dialog and ribbon hooks for a plot wizard that draws a per-stage composition
 * profile of the selected components of a block in a case tree. The host supplies the tree node
 * and plot object through the interface members and calls Context. ShowInputDialog then loads the
 * component list and the valid phases from the case, presets the radio buttons and shows this
 * control inside a PlotWizardTemplate. On OK, UpdateWizardData fills the plot with one curve per
 * selected component, with values ordered condenser, inner stages, pot. GetTimeConfig then
 * replaces the stored configuration with a "!"-separated profile description. That string is
 * shared state: the host reads and writes it through GetConfigData and SetConfigData, Context
 * applies default selections only while it is empty, and Cancel clears it.
 */
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.MMControls;
using WpfPlotwizard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using Image = System.Drawing.Image;


namespace WpfPLBatchSep
{
    [ProgId("WpfPLBatchSep.Composition")]
    public partial class Composition : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {
        /// <summary>
        /// Routed commands bound in the constructor to the OK and Cancel handlers; being static,
        /// one instance serves every Composition control.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

        /// <summary>
        /// Supplies the help file name and help ID reported to the host and set on the dialog, and
        /// closes the dialog form on OK or Cancel.
        /// </summary>
        PlotwizardHelper _help = new PlotwizardHelper("plotwiz.chm", 11);
		/// <summary>
		/// Configuration string exchanged with the host. Empty means no saved selection, which
		/// makes Context apply default radio-button choices. It is written on OK and cleared by
		/// Cancel and by each ShowInputDialog.
		/// </summary>
		string _currentConfigValue = string.Empty;

        #region Variables
        private IHNode _context = null;
        private IHWizardPlot _wizardPlot = null;
        /// <summary>
        /// Dynamic object queried for condenser, stage and pot values in UpdateWizardData; while it
        /// is null no plot points are written.
        /// </summary>
        private dynamic _mvarControlContext = null;
        private string _plotName = null;
        private object _nodeCxs = null;
        private Image _imgBitmap = null;
        private bool _bHasInputDialog = false;

        #endregion
		
		/// <summary>
		/// Type name written at the head of the profile configuration built by GetTimeConfig.
		/// </summary>
		string sProfilePlot = "ProfilePlot";
        string _sProfileConfig = string.Empty;
        /// <summary>
        /// Variable code chosen on the last OK (for example "X"); GetTimeConfig uses it as the key
        /// into sDicVarNameToPrefix.
        /// </summary>
        string _VarName = string.Empty;
        string _sTitle = string.Empty;
        /// <summary>
        /// Basis word (mole or mass) that replaces %TID% in the title.
        /// </summary>
        string _sTitleID = string.Empty;
        string _sYAxisName = string.Empty;
        /// <summary>
        /// Component names copied from the curve list on OK; GetTimeConfig builds a configuration
        /// only when this list is non-empty.
        /// </summary>
        List<string> _selectedCurves = new List<string>();

        private string _uniqueId = WpfPLBatchSepResources.Composition_ID;
        private readonly string _stageOnFieldId = WpfPLBatchSepResources.Stage_number_on;
        private readonly string _stageOrderFieldId = WpfPLBatchSepResources.Stage_numbering_order;
        private readonly string _yAxis = WpfPLBatchSepResources.Y_axis;
        private readonly string _xAxis = WpfPLBatchSepResources.X_axis;
        private readonly string _ascending = WpfPLBatchSepResources.Ascending;
        private readonly string _descending = WpfPLBatchSepResources.Descending;
		
		/// <summary>
		/// Maps the short valid-phase code read from the block's VALIDPHASES input to the long name
		/// that SetPhaseRadBtns switches on. Codes not listed here map to an empty string and fall
		/// into its default case.
		/// </summary>
		Dictionary<string, string> sDicValidPhases = new Dictionary<string, string>()
		{
			{ "VL", "Vapor-Liquid" },
			{ "VLL", "Vapor-Liquid-Liquid" },
			{ "VLWC", "Vapor-Liquid-FreeWaterCondenser" },
			{ "VLW", "Vapor-Liquid-FreeWater" },
			{ "VLLC", "Vapor-Liquid-LiquidCondenser" }
		};		
		
        /// <summary>
        /// Maps each variable code in _varNames to the prefix written into the YAxisNames entry;
        /// for example "XM" with component A becomes "x_mass(A)". Every code in _varNames has an
        /// entry, so the lookup in GetTimeConfig succeeds for any phase and basis pair.
        /// </summary>
        Dictionary<string, string> sDicVarNameToPrefix = new Dictionary<string, string>()
		{
			{ "Y", "y_mole" },
			{ "X", "x_mole" },
			{ "X1", "x1_mole" },
			{ "X2", "x2_mole" },
			{ "YM", "y_mass" },
			{ "XM", "x_mass" },
			{ "XM1", "x1_mass" },
			{ "XM2", "x2_mass" }
		};
		
        public Composition()
        {
            InitializeComponent();

            // These must run after InitializeComponent, because SetControls collects the named
            // radio buttons created there.
            SetVariables();
            SetControls();
			
            this._bHasInputDialog = true;

            if (_imgBitmap == null)
            {
                // The icon is read from the assembly's embedded resource once per instance.
                Stream imgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WpfPLBatchSep.Images.composition.ico");
                _imgBitmap = Image.FromStream(imgStream);
            }

            // Bind the new command to the CommandBinding for the button.
            CommandBinding OKBinding = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            CommandBinding CancelBinding = new CommandBinding(CancelCommand, ExecuteCancelCommand);
            // CanExecuteOKCommand keeps OK disabled until at least one component is selected.
            this.CommandBindings.Add(OKBinding);
            this.CommandBindings.Add(CancelBinding);
            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }
		
        #region IPlotWizardTemplate Members

        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.Composition_WindowTitle;
        }

        /// <summary>
        /// These sizes are reported to the host; ShowInputDialog separately raises the dialog's
        /// MinWidth to 400.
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

        #endregion // IPlotWizardTemplate Members

       

        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_Composition; }
        }

        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_Composition; }
        }
		
        /// <summary>
        /// Identifier reported to the ribbon; it starts as the resource value Composition_ID and
        /// may be replaced by the host.
        /// </summary>
        string IRibbonPlotWizardType.TagID
        {
            get { return _uniqueId; }
            set
            {
                _uniqueId = value;
            }
        }

        string IRibbonPlotWizardType.Name
        {
            get { return _plotName; }
            set { _plotName = value; }
        }

        object IRibbonPlotWizardType.WizardPlot
        {
            get { return _wizardPlot; }
            // A value that is not an IHWizardPlot is stored as null.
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
        /// No data fields are offered; the ribbon exposes only the two style fields below.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// The stage-order and stage-axis fields, each shown as a combo box (see GetFieldCtrlType)
        /// whose choices come from FieldDataOptionList.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get
            {
                List<string> stylefields = new List<string>()
                {
                    this._stageOrderFieldId,
                    this._stageOnFieldId
                };
                return stylefields;
            }
        }

        List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                List<string> stageorderoptions = new List<string>() { _ascending, _descending };
                return stageorderoptions;
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                List<string> stageOnOptions = new List<string>() { _xAxis, _yAxis };
                return stageOnOptions;
            }
            else
            {
                // Any other field name yields null, meaning there is no option list.
                return null;
            }
        }

        /// <summary>
        /// Data fields are not supported, so getting and setting field data leaves values
        /// unchanged.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
           
        }

        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            
        }

        #region SupportMethods

        /// <summary>
        /// Every button is disabled first, so enabled states from an earlier call do not stay in
        /// place; then the valid phases' buttons are enabled.
        /// </summary>
        private void SetPhaseRadBtns(string ValidPhases)
        {
            _phaseRadBtnList.ForEach(radBtn => radBtn.IsEnabled = false);
			switch (ValidPhases)
			{
				// Index 0 is vapor, 1 liquid, 2 first liquid and 3 second liquid, matching the
				// order built in SetControls; the condenser variants get only vapor and liquid.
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
		
        /// <summary>
        /// Reads the block's NSTAGE input value from the case. Returns 0 when the node is not a
        /// CxsNode or the value is null.
        /// </summary>
        private int GetNStage()
        {
            int nstage = 0;

            if (_nodeCxs is CxsNode currentCxsNode)
            {
                CxsCase cxsCase = currentCxsNode.Case;
                string path = currentCxsNode.Path + ".Input.NSTAGE";
                if (cxsCase.BatchGet(path, "value") != null)
				    nstage = (int)cxsCase.BatchGet(path, "value");					
            }

            return nstage;
        }

        /// <summary>
        /// Removes each listed segment from the node path wherever it occurs, then trims trailing
        /// dots. For example, "Top.appModelV8.Blocks.B1.Data." becomes "B1". An exception, or a
        /// node that is not a CxsNode, leaves the result empty.
        /// </summary>
        private string GetBlockID()
        {
            string sBlockID = "";

            if (_nodeCxs is CxsNode currentCxsNode)
            {
                CxsCase cxsCase = currentCxsNode.Case;
                string path = currentCxsNode.Path;

                try
                {
                    List<string> REMOVETEXT = new List<string>();
                    REMOVETEXT.Add("Top.appModelV8.");
                    REMOVETEXT.Add("Blocks.");
                    REMOVETEXT.Add("Data.");
                    REMOVETEXT.Add("Controllers.");
                    foreach (string s in REMOVETEXT)
                        path = path.Replace(s, "");

                    sBlockID = path.TrimEnd('.');
                }
                catch
                {
                }
            }

            return sBlockID;
        }

		/// <summary>
		/// Reads the block's VALIDPHASES code, maps it through sDicValidPhases and enables the
		/// matching phase buttons. If the value is null, the buttons keep their current enabled
		/// state.
		/// </summary>
		private void InitDialogSettings()
		{
		    if (_nodeCxs is CxsNode currentCxsNode)
            {
                CxsCase cxsCase = currentCxsNode.Case;
                string path = currentCxsNode.Path + ".Input.VALIDPHASES";
                if (cxsCase.BatchGet(path, "value") != null)
				{						
					string validphaseobj = (string)cxsCase.BatchGet(path, "value");
					string validphases = "";
					if (sDicValidPhases.ContainsKey(validphaseobj))
						validphases = sDicValidPhases[validphaseobj];
			
					SetPhaseRadBtns(validphases);
				}                
            }			
		}
		
		/// <summary>
		/// The component list lies above Blocks in the tree, so the path is cut just before the
		/// first "Blocks" (case-insensitive) and the component TYPE input's child ids are read
		/// there.
		/// </summary>
		private void InitCurveList()
		{
		    if (_nodeCxs is CxsNode currentCxsNode)
            {
                CxsCase cxsCase = currentCxsNode.Case;
                string path = currentCxsNode.Path;
				
				int iPos = path.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
				string upperPath = path.Substring(0, iPos);
				string components_path = upperPath + "Components.Specifications.Input.TYPE";
				object ids = cxsCase.BatchGet(components_path, "child_ids");
				if (ids != null)
				{
                    // child_ids arrives as one whitespace-separated string; splitting it and
                    // dropping empty entries gives one curve per component, so "A B  C" gives A, B
                    // and C. With no names, the curve list is left as it was.
                    var componentNames = ids.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    if (componentNames.Count > 0)
                    {
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(componentNames.ToArray());
                    }
				}
            }
		}
		
        void IRibbonPlotWizardType.ShowInputDialog()
        {

            // Curves and phase buttons are refreshed from the case on every call, before the
            // dialog is built.
            InitCurveList();
			InitDialogSettings();

			// We need clear _currentConfigValue to enable reentrant
			_currentConfigValue = string.Empty;
            PlotWizardTemplate wizardTemplate = new PlotWizardTemplate();
            wizardTemplate.MinWidth = 400;
            wizardTemplate.Content = this;
            MMHelp.SetHelpFile(wizardTemplate, _help.GetHelpFileName());
            MMHelp.SetHelpId(wizardTemplate, (int)_help.GetHelpID());
            wizardTemplate.Cursor = Cursors.Arrow;
            // Liquid is checked after InitDialogSettings, so it overrides any phase chosen
            // earlier; the liquid button is always enabled by SetPhaseRadBtns.
            radBtnLiquid.IsChecked = true;
            try
            {
                // The dialog is modal; OK or Cancel close it through _help.CloseForm, and their
                // handlers have already set _currentConfigValue by then.
                wizardTemplate.ShowDialog();
            }
			catch (Exception ex)
			{
                LogAndDisplayErrorMessage(ex, true);
                wizardTemplate.Close();
            }
            // Detaches this control from the template so it can become the content of a new
            // template on the next call.
            wizardTemplate.Content = null;
        }

        /// <summary>
        /// Writes the exception's message, source and stack trace to the application logger at high
        /// priority. A message box naming the log file is shown only when requested and when the
        /// logger is a DebugLogger with a file path.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // log the unhandled exception
            string message = String.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                e.Message, Environment.NewLine, e.Source, e.StackTrace);
            SystemEnvironment.Logger.Log(message,
                Microsoft.Practices.Composite.Logging.Category.Exception,
                Microsoft.Practices.Composite.Logging.Priority.High);

            SystemEnvironment.DebugLogger dbg = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            if (bDisplayMessageOnException && dbg != null)
            {
                if (dbg.FilePath != null)
                {
                    MMMessageBox.Show(
                        String.Format(AspenTech.AspenPlus.Localization.ApwnResources.PlotUnhandledException, dbg.FilePath),
                        AspenTech.AspenPlus.Localization.ApwnResources.AspenPlus, MMMessageBoxButton.OK,
                        MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
                }
            }
        }

        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            if ((sField.CompareTo(_stageOrderFieldId) == 0) || (sField.CompareTo(_stageOnFieldId) == 0))
                return RibbonControlType.ComboBox;
            else
                return RibbonControlType.None;
        }

        /// <summary>
        /// Reports the current combo value from the plot: ReverseXAxis means descending stage
        /// order, and SwapAxises means stages on the Y axis. Other field names leave sCurrentVal
        /// unchanged.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                if (_wizardPlot.PlotVal.ReverseXAxis)
                {
                    sCurrentVal = this._descending;
                }
                else
                {
                    sCurrentVal = this._ascending;
                }
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                if (_wizardPlot.PlotVal.SwapAxises)
                {
                    sCurrentVal = this._yAxis;
                }
                else
                {
                    sCurrentVal = this._xAxis;
                }
            }
        }

        /// <summary>
        /// Inverse of GetFieldStyle. Any value other than ascending sets reversed order, and any
        /// value other than the Y-axis label puts stages on the X axis.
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
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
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
            // Returns the string last written on OK, or an empty one after Cancel or a fresh
            // ShowInputDialog.
            sConfigValue = _currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            // Whatever the host passes here decides, in Context, whether default selections are
            // applied.
            _currentConfigValue = sValue;
        }

        /// <summary>
        /// Phase buttons are ordered vapor, liquid, first liquid, second liquid; basis buttons are
        /// ordered mole, mass. These indices are shared with the title arrays and with the columns
        /// and rows of _varNames.
        /// </summary>
        private List<RadioButton> _phaseRadBtnList;
        private List<RadioButton> _basisRadBtnList;
        /// <summary>
        /// Rows are basis (0 mole, 1 mass) and columns are phase, so _varNames[1, 2] is "XM1".
        /// </summary>
        private string[,] _varNames;
        private string[] _strTitle;
        private string[] _strTBasis;
        private string[] _strYAxisTitle;
        private string[] _strYTitle;
		private bool _bCheckDataOnly = false;
		
		public bool CheckDataOnly
		{
		  get { return _bCheckDataOnly; }
		  set { _bCheckDataOnly = value; }
		}
		
        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            // Returns with ierror set to 1 when either argument is null; otherwise it stores the
            // node and plot and prepares the button states.
            if ((HWizardPlot == null) || (HNode == null))
            {
                ierror = 1;
                return;
            }
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;
            string validphases = "";
			int nstage = GetNStage();
			string sBlockID = GetBlockID();
			// validphases is empty here, so the default branch runs and enables the vapor and
			// liquid buttons; InitDialogSettings later applies the block's own phases.
			switch (validphases)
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
				default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
					break;
			}
			// Default selection when there is no saved config
            if (string.IsNullOrEmpty(_currentConfigValue))
			    {
				    _basisRadBtnList[0].IsChecked = true;

				    // Checks the first enabled phase button, which after the switch above is
				    // vapor.
				    for(int i=0; i < _phaseRadBtnList.Count(); i++)
				    {
					    if (_phaseRadBtnList[i].IsEnabled)
					    {
						    _phaseRadBtnList[i].IsChecked = true;
						    break;
					    }
				    }
			    }
        }
		
        /// <summary>
        /// Reads the checked phase and basis, rebuilds the plot's dependent variables from the
        /// case, and finally saves the selections into _currentConfigValue.
        /// </summary>
        public void UpdateWizardData()
        {
            int iPhase = -1;
            string title = "";
			string yAxisTitle = "";
			for (int i=0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsChecked == true)
                {
					iPhase = i;
                    // The phase title and Y-axis letter come from the arrays at the same index as
                    // the checked phase button.
                    title = _strTitle[i];					
					yAxisTitle = _strYTitle[i];
                    break;
                }
            }
            _sTitle = title;
			
			int iBasis = -1;
			string sBasis = string.Empty;
			string sBasisTitle = string.Empty;
            for (int j = 0; j < _basisRadBtnList.Count; j++)
            {
                if (_basisRadBtnList[j].IsChecked == true)
                {
					iBasis = j;
					sBasis = _strTBasis[j];
					sBasisTitle = _strYAxisTitle[j];
                    break;
                }
            }
            _sTitleID = sBasis;

            // The plot's basis is one-based: mole is 1 and mass is 2.
            _wizardPlot.basis = iBasis + 1;

            _wizardPlot.RemoveAllDependentVariable();
            // Example: the liquid phase (column 1) on mass basis (row 1) gives "XM".
            string varname = _varNames[iBasis, iPhase];
            if (varname != "")
            {
                // Get the label of the curves
                var curveList = new List<string>(CurveList.GetSelectedCurves());
                var curveCount = curveList.Count;
				_VarName = varname;
                _selectedCurves.Clear();
                for(int i=0; i < curveCount; i++)
                    _selectedCurves.Add(curveList[i]);
				
				int nstage = GetNStage();
				// Holds one value per stage; the first slot is the condenser and the last is the
				// pot.
				double[] condenser = new double[nstage];
				for(int i=0;i<nstage;i++) 
				    condenser[i] = 0;

                if (this._mvarControlContext != null)
				{
					_wizardPlot.PlotVal.NXVariables = 1;
					_wizardPlot.PlotVal.NVariables = curveCount;
					_wizardPlot.PlotVal.NPoints = nstage;

					string curvename;
					for (int j = 0; j < curveCount; j++)
					{
						string label = curveList[j];
						_wizardPlot.PlotVal.set_Label(j, label);

						// The variable is addressed by component label, for example X("A").
						curvename = varname + "(\"" + label + "\")";
						condenser[0] = _mvarControlContext.Condenser.resolve(curvename).value;
						// Stage(i) fills slot i-1. With nstage 5, slots 1 to 3 come from stages 2
						// to 4, slot 0 from the condenser and slot 4 from the pot.
						for (int i = 2; i < nstage; i++)
							condenser[i - 1] = _mvarControlContext.Stage(i).Resolve(curvename).value;

						condenser[nstage - 1] = _mvarControlContext.Pot.resolve(curvename).value;

						for (int i = 0; i < nstage; i++)
						{
							// X is the one-based stage number, shared by all curves under X
							// variable 0.
							double[] x = { i+1 };
							_wizardPlot.PlotVal.set_XData(0, i, 0, x[0]);                            
							_wizardPlot.PlotVal.set_YData(j, i, 0, condenser[i]);
						}					
						
					}
				}								
            }
            _wizardPlot.PlotVal.Title = title;
			// The Y-axis title joins the phase letter and the basis title, for example "X"
			// followed by the mole title.
			_wizardPlot.PlotVal.set_YAxisTitle(null, yAxisTitle + " " + sBasisTitle);
						
            // In ExecuteOKCommand this saved selection string is then overwritten by
            // GetTimeConfig.
            _currentConfigValue = SaveConfigValue();
        }
		
		/// <summary>
		/// Builds the profile-plot description stored as the configuration after OK. Entries have
		/// the form Key:value, are joined by "!", and their values are prefixed by "$". For
		/// variable X, curves A and B and 10 stages, it starts
		/// "Type:$ProfilePlot!VarPaths:$X(*,A)$X(*,B)!nStage:$10", and YAxisNames is
		/// "$x_mole(A)$x_mole(B)". It returns an empty string unless curves, variable, stage count
		/// and block ID are all present.
		/// </summary>
		private string GetTimeConfig()
		{	
			string sProfileConfig = string.Empty;
			string sOutInput = string.Empty;
			string sVarPaths = string.Empty;
			string sPlotName = string.Empty;

			_sProfileConfig = string.Empty;
			_sYAxisName = string.Empty;
		
			int nSelCurves = _selectedCurves.Count;
			int nstage = GetNStage();
			string sBlockID = GetBlockID();
			
			if (nSelCurves > 0 && !string.IsNullOrEmpty(_VarName) && nstage > 0 && !string.IsNullOrEmpty(sBlockID))
			{
				_sProfileConfig = sProfilePlot;
				var pathwithout = string.Empty;
                var sCurveName = string.Empty;
              
				foreach (string curveName in _selectedCurves )
				{						
					sCurveName = curveName;
					pathwithout = _VarName + "(*," + sCurveName + ")";
					sVarPaths += "$" + pathwithout;

					pathwithout += "$"+nstage.ToString();
					_sProfileConfig += "!"+pathwithout;
					_sYAxisName += "!"+sCurveName;
					sOutInput += "$" + sDicVarNameToPrefix[_VarName] + "(" + sCurveName + ")";
				}
				
				// Drops the leading "!", so curves A and B give "A!B".
				_sYAxisName = _sYAxisName.Remove(0, 1);
				
				// The title placeholders %ID% and %TID% take the block ID and the basis word.
				_sTitle = _sTitle.Replace("%ID%", sBlockID);
				_sTitle = _sTitle.Replace("%TID%", _sTitleID);
				sPlotName = _sTitle;
				// The plot name is the text after the first colon; with no colon, IndexOf gives -1
				// and the whole title is kept.
				int iPos = sPlotName.IndexOf(':');
				sPlotName = sPlotName.Substring(iPos + 1);


				sProfileConfig += "Type:$" + sProfilePlot;
				sProfileConfig += "!VarPaths:" + sVarPaths;
				sProfileConfig += "!nStage:$" + nstage.ToString();
				sProfileConfig += "!PlotTitle:$" + sPlotName;
				sProfileConfig += "!YAxisNames:" + sOutInput;
				sProfileConfig += "!BlockPath:$" + sBlockID;
				sProfileConfig += "!TabTitle:$" + _sTitle;
				// Fixed plot-settings XML: a single Y axis, with the title and legend shown.
				sProfileConfig += "!PlotSettings:$" + 
	                    @"<Scpc ShowMultipleYAxes=""false"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
		                    <ShowLegend>true</ShowLegend>
	                    </OtherSettings>
                    </Scpc>";

                _sProfileConfig = sProfileConfig;
			}
			
			return _sProfileConfig;
		}
		
        /// <summary>
        /// Order matters: UpdateWizardData sets _VarName, _selectedCurves, _sTitle and _sTitleID,
        /// which GetTimeConfig reads. Its saved selection string is then replaced by the profile
        /// description.
        /// </summary>
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            UpdateWizardData();
			
			string sOldValue = _currentConfigValue ;
			{
				_currentConfigValue = GetTimeConfig();
			}

            // Close window with success
            _help.CloseForm(this, true);
        }

        /// <summary>
        /// Also keeps the check-all box in step with the selection. It is checked when every curve
        /// is selected; otherwise it is cleared and the selection read just before is set again. OK
        /// is enabled only when at least one curve is selected.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            int nSelected = new List<string>(CurveList.GetSelectedCurves()).Count();
            if (nSelected == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else 
            {
                string[] selectedCurves = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(selectedCurves);
            }

            e.CanExecute = nSelected != 0;
        }

        /// <summary>
        /// Clears the configuration and title state so a canceled dialog leaves no selection for
        /// the host, then closes the form as not successful.
        /// </summary>
        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            _currentConfigValue = string.Empty;
			_sYAxisName = string.Empty;
			_sTitle = string.Empty;            
			
			_help.CloseForm(this, false);
        }

        /// <summary>
        /// Fills the lookup arrays indexed by phase and basis button position; their order must
        /// match the button lists built in SetControls.
        /// </summary>
        private void SetVariables()
        {
            _varNames = new string[,]
            {
                { "Y", "X", "X1", "X2" }, 
                { "YM", "XM", "XM1", "XM2" } 
            };

            _strTitle = new string[]
            {
                WpfPLBatchSepResources.Composition_Title_VaporA + " " + WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_LiquidA + " " + WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_1stLiquidA + " " + WpfPLBatchSepResources.Profile,
                WpfPLBatchSepResources.Composition_Title_2ndLiquidA + " " + WpfPLBatchSepResources.Profile
            };
            _strTBasis = new string[]
            {
                WpfPLBatchSepResources.Mole,
                WpfPLBatchSepResources.Mass
            };
            _strYTitle = new string[]
            {
                "Y",
                "X",
                "X1",
                "X2"
            };
            _strYAxisTitle = new string[]
            {
                WpfPLBatchSepResources.Composition_Title_Mole,
                WpfPLBatchSepResources.Composition_Title_Mass,
            };
        }

        /// <summary>
        /// Phase buttons start disabled and unchecked; Context, InitDialogSettings or
        /// RestoreConfigValue enable them later.
        /// </summary>
        private void SetControls()
        {
            _phaseRadBtnList = new List<RadioButton>();
            _phaseRadBtnList.Add(radBtnVapor);
            _phaseRadBtnList.Add(radBtnLiquid);
            _phaseRadBtnList.Add(radBtn1stLiquid);
            _phaseRadBtnList.Add(radBtn2ndLiquid);

            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                _phaseRadBtnList[i].IsEnabled = false;
                _phaseRadBtnList[i].IsChecked = false;
            }

            _basisRadBtnList = new List<RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);            
        }

        /// <summary>
        /// Serializes the button and component choices as Key=value pairs, each followed by ";". An
        /// example is
        /// "PhaseOption=1;PhaseEnable=0,1;BasisOption=0;BasisEnable=0,1;CompSelection=A,B;CheckAll=False;".
        /// If no button is checked, the option value is empty.
        /// </summary>
        private String SaveConfigValue()
        {
            var sConfigValue = string.Empty;
            StringBuilder sb = new StringBuilder();
            int i = 0;

            sb.Append("PhaseOption=");
            for (i = 0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsChecked == true)
                {
                    sb.Append(i.ToString());
                    break;
                }
            }
            sb.Append(";");

            sb.Append("PhaseEnable=");
            int iCount = 0;
            for (i = 0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsEnabled)
                {
                    if (iCount > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(i.ToString());
                    iCount++;
                }
            }
            sb.Append(";");

            sb.Append("BasisOption=");
            for (i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsChecked == true)
                {
                    sb.Append(i.ToString());
                    break;
                }
            }
            sb.Append(";");

            sb.Append("BasisEnable=");
            iCount = 0;
            for (i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsEnabled)
                {
                    if (iCount > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(i.ToString());
                    iCount++;
                }
            }
            sb.Append(";");

            sb.Append("CompSelection=");

            var curveList = new List<string>(CurveList.GetSelectedCurves());
            var curveCount = curveList.Count;

            for (i = 0; i < curveCount; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                var curveName = curveList[i];
                sb.Append(curveName);
            }
            sb.Append(";");
            sb.Append("CheckAll=");
            // A bool is appended as "True" or "False", which Convert.ToBoolean reads back in
            // RestoreConfigValue.
            sb.Append(CurveList.IsCheckAll);
            sb.Append(";");

            return sb.ToString();
        }

        /// <summary>
        /// Parses the string from SaveConfigValue by position: the segments split on ";" are read
        /// in the order they were written, taking the text after "=" in each. Enabled flags are
        /// only ever set to true here, never cleared.
        /// </summary>
        private void RestoreConfigValue(String ConfigString)
        {
            IHNode tempNode = null;
            string[] arrConfig = ConfigString.Split(';');
            int index = 0;
            // Phase option
            string strValue = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            Int16 iPhase = Convert.ToInt16(strValue);
            _phaseRadBtnList[iPhase].IsChecked = true;
            // The vapor-basis variable of the chosen phase column (for example "X" for liquid) is
            // looked up from the context node to reach the component list.
            tempNode = _context.FindNode(_varNames[0, iPhase]);
            index++;

            // Phase enable
            strValue = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            string[] arrEnableVal = strValue.Split(',');
            foreach (string sIndex in arrEnableVal)
            {
                _phaseRadBtnList[Convert.ToInt16(sIndex)].IsEnabled = true;
            }
            index++;

            // Basis option
            strValue = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            _basisRadBtnList[Convert.ToInt16(strValue)].IsChecked = true;
            index++;

            // Basis enable
            strValue = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            arrEnableVal = strValue.Split(',');
            foreach (string sIndex in arrEnableVal)
            {
                _basisRadBtnList[Convert.ToInt16(sIndex)].IsEnabled = true;
            }
            index++;

			// Comps list
            var strSelection = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            var arrSelection = strSelection.Split(',');
            var componentNames = new List<string>();
            if ((tempNode != null) && ( tempNode.Elements.Count > 0)) 
            {
                // Component labels are taken from the first element's child collection and replace
                // the curve list before the saved selection is applied.
                IHNodeCol subStreamNodeCol = tempNode.Elements.get_Item(0).Elements;
                if (subStreamNodeCol != null)
                {
                    if (subStreamNodeCol.Count > 0)
                    {
                        for (int j = 0; j < subStreamNodeCol.Count; j++)
                        {
                            string label = subStreamNodeCol.get_Label(0, j);
                            componentNames.Add(label);
						}
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(componentNames.ToArray());
					}
				}
            }

            // set curve selected
            var strCompIDvalues = new List<string>();
            foreach( string eachCurve in arrSelection)
            {
                strCompIDvalues.Add(eachCurve);
            }

            CurveList.SetSelectedCurves(strCompIDvalues.ToArray());
            index++;

            strValue = arrConfig[index].Substring(arrConfig[index].IndexOf('=') + 1);
            // The last field restores the check-all state after the selection, so it has the final
            // say.
            CurveList.IsCheckAll = Convert.ToBoolean(strValue);
        }
        #endregion
    }
}
