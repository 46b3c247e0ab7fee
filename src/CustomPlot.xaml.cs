/*
 * Builds a plot wizard for a batch separation block that plots component composition profiles
 * across the block's stages, and also provides a default pot temperature profile. The host calls
 * Context with the clicked node and the wizard plot; Context stores both and builds a pot
 * temperature config string. ShowInputDialog reads the block's valid phases, enables the matching
 * phase buttons and shows this control inside a modal PlotWizardTemplate window. On OK,
 * UpdateWizardData turns the chosen phase, basis and components into a variable name such as "XM"
 * and fills the wizard plot's data stage by stage, and GetTimeConfig turns the same choices into
 * the profile config string that GetConfigData hands back. Two ribbon style fields map stage
 * numbering order and stage axis onto the plot's ReverseXAxis and SwapAxises flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Input;

using WpfPlotwizard;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.MMControls;
using AspenTech.AspenPlus.Localization;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenCxs;

namespace WpfPLBatchSep
{
	/// <summary>
	/// Interaction logic for CustomPlot.xaml
	/// </summary>
	[System.Runtime.InteropServices.ProgIdAttribute("WpfPLBatchSep.CustomPlot")]
	public partial class CustomPlot : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
	{
		#region "Constructors"
		/// <summary>
		/// Supplies the help file name and help ID that the HelpFile and HelpID properties and the
		/// dialog window use, and closes the hosting window in the OK and Cancel handlers.
		/// </summary>
		private PlotwizardHelper _help = new PlotwizardHelper("plotwiz.chm", 11); 
		/// <summary>
		/// SetControls must run after InitializeComponent because it collects radio buttons created
		/// by the XAML. It disables and unchecks every phase button, so no phase is available until
		/// InitDialogSettings enables phases from the block's data.
		/// </summary>
		public CustomPlot()
		{
			InitializeComponent();
            SetVariables();
            SetControls();

			// Reported through HasInputDialog; Context later sets it to false.
			_bHasInputDialog = true;

			if (_imgBitmap == null)
			{
				// The icon is read from a resource embedded in this assembly and exposed through
				// ImageIcon.
				System.IO.Stream imgStr = Assembly.GetExecutingAssembly().GetManifestResourceStream("WpfPLBatchSep.Images.Custom1Plot.ico");
				_imgBitmap = System.Drawing.Image.FromStream(imgStr);
			}
			// OK is enabled only while CanExecuteOKCommand finds at least one selected component;
			// Cancel has no CanExecute handler, so it stays enabled.
			CommandBinding cb = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
			CommandBinding cc = new CommandBinding(CancelCommand, ExecuteCancelCommand);

			CommandBindings.Add(cb);
			CommandBindings.Add(cc);

            CurveList.Header = WpfPLBatchSepResources.Select_Comp;

		}
		#endregion

        #region "Button commands"

		// OK command
		public static RoutedCommand OKCommand = new RoutedCommand();

		// Cancel command
		public static RoutedCommand CancelCommand = new RoutedCommand();
		#endregion		

		#region Plot Template Dialog (ie. Custom1) properties and methods
		#region "Captions"

		public void SetCaption(ref string caption)
		{
			// Hands the localized window title back through the ref parameter.
			caption = WpfPLBatchSepResources.Custom1Plot_WindowTitle;
		}

		/// <summary>
		/// This property sets the initial window height
		/// </summary>
		public void SetDefaultHeight(ref double defaultHeight)
		{
			// The default size equals the minimum size, 380 by 300, so the window opens at the
			// smallest size it allows.
			defaultHeight = 380;
		}

		/// <summary>
		/// This property sets the initial width height
		/// </summary>
		public void SetDefaultWidth(ref double defaultWidth)
		{
			defaultWidth = 300;
		}

		/// <summary>
		/// This property sets the initial window height
		/// </summary>
		public void SetMinHeight(ref double minHeight)
		{
			minHeight = 380;
		}

		/// <summary>
		/// This property sets the initial width height
		/// </summary>
		public void SetMinWidth(ref double minWidth)
		{
			minWidth = 300;
		}
		#endregion
		#endregion

		#region IRibbonPlotWizardType implementation
		public string TooltipContentForRibbonItem
		{
			get
			{
				return WpfPLBatchSepResources.TooltipContentForRibbonItem_CustomPlot;
			}
		}
		public string TooltipHeaderForRibbonItem
		{
			get
			{
				return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_CustomPlot;
			}
		}

		// Read-only content & properties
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
        /// Read and written by TagID; it starts as this plot type's resource ID.
        /// </summary>
        private string _uniqueId = WpfPLBatchSepResources.Custom1Plot_ID;

		object IRibbonPlotWizardType.WizardPlot
		{
			get { return _wizardPlot; }
            set 
            { 
                // A value that is not an IHWizardPlot is stored as null. The style field methods
                // dereference _wizardPlot, so they need a real plot to have been set here or in
                // Context.
                _wizardPlot = value as IHWizardPlot; 
            }
		}
        object IRibbonPlotWizardType.CxsNode
        {
            get { return _nodeCxs; }
            set
            {
                // Kept as object; GetNStage, GetBlockID and InitDialogSettings read from it only
                // when it is a CxsNode.
                _nodeCxs = value;
            }
        }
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
       
		List<string> IRibbonPlotWizardType.SupportedDataFields
		{
			get 
			{ 
				// No data fields are offered, so the ribbon gets only the two style fields.
				List<string> supportedDataFields = new List<string>();

				return supportedDataFields; 
			}
		}

		List<string> IRibbonPlotWizardType.SupportedStyleFields
		{
			get 
			{ 
				List<string> supportedStyleFields = new List<string>();
                // Both IDs are localized resource strings, and these same strings are what
                // FieldDataOptionList, GetFieldCtrlType and the style methods compare incoming
                // field names against.
                supportedStyleFields.Add(_stageOrderFieldId);
                supportedStyleFields.Add(_stageOnFieldId);
                return supportedStyleFields;
			}
		}

		List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
		{
            // Returns the combo box choices for the two style fields; any other field name yields
            // null.
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
            {
                List<string> sValue = new List<string>();
                sValue.Add(_ascending);
                sValue.Add(_descending);
                return sValue;
            }
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                List<string> sValue = new List<string>();
                sValue.Add(_xAxis);
                sValue.Add(_yAxis);
                return sValue;
            }
          
			return null;

		}

		void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
		{

		}

		void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
		{
		}

        /// <summary>
        /// Disables every phase button, then enables those of the block's valid phases, so a
        /// block with fewer phases than the last one shown leaves no extra button enabled.
        /// </summary>
        private void SetPhaseRadBtns(string ValidPhases)
        {
            _phaseRadBtnList.ForEach(radBtn => radBtn.IsEnabled = false);
            // Indexes follow the list order from SetControls: 0 is vapor, 1 is liquid, 2 is first
            // liquid and 3 is second liquid.
            switch (ValidPhases)
            {
                // "Vapor-Liquid-Liquid" enables all four buttons, "Vapor-Liquid-FreeWater" adds
                // the first liquid, and the condenser variants fall back to vapor and liquid, the
                // same as plain "Vapor-Liquid".
                case "Vapor-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid-Liquid":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    _phaseRadBtnList[3].IsEnabled = true;
                    break;
                case "Vapor-Liquid-LiquidCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                case "Vapor-Liquid-FreeWater":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    _phaseRadBtnList[2].IsEnabled = true;
                    break;
                case "Vapor-Liquid-FreeWaterCondenser":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                // Reached for the empty name that InitDialogSettings passes when it does not know
                // the phase code.
                default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
            }

        }

        /// <summary>
        /// Appends ".Input.NSTAGE" to the clicked node's path and reads that value. It returns 0
        /// when no CxsNode is set or the value is null; with 0 stages UpdateWizardData writes no
        /// points and GetTimeConfig returns an empty string.
        /// </summary>
        private int GetNStage()
        {
            int nStage = 0;
            var sClickedNodeCxs = _nodeCxs as CxsNode;

            if (sClickedNodeCxs != null)
            {
                var _cases = sClickedNodeCxs.Case;
                var _path = sClickedNodeCxs.Path;
                string nstagePath = _path + ".Input.NSTAGE";
                // BatchGet is called once to test for null and once to read. The cast unboxes the
                // result, so the stored value must be a boxed int.
                if (_cases.BatchGet(nstagePath, "value") != null)
                {
                    nStage = (int)_cases.BatchGet(nstagePath, "value");
                }
            }
            return nStage;
        }
        private string GetBlockID()
        {
            // Stays "" when no CxsNode is set or when the string handling throws, and in either
            // case GetTimeConfig builds no config.
            string sBlockPath = "";
            var sClickedNodeCxs = _nodeCxs as CxsNode;

            if (sClickedNodeCxs != null)
            {
                var _cases = sClickedNodeCxs.Case;
                var _path = sClickedNodeCxs.Path;
                // The path is reduced to a bare block ID by removing the known model prefixes. For
                // example, "Top.appModelV8.Data.Blocks.B1." becomes "B1"; the trailing dot goes last.
                try
                {
                    List<string> sToRemove = new List<string>();
                    sToRemove.Add("Top.appModelV8.");
                    sToRemove.Add("Blocks.");
                    sToRemove.Add("Data.");
                    sToRemove.Add("Controllers.");
                    foreach (string s in sToRemove)
                    {
                        // Each prefix is removed wherever it appears in the path, not only at the
                        // start.
                        _path = _path.Replace(s, "");
                    }
                    sBlockPath = _path.TrimEnd('.');
                }
                catch
                {

                }
            }

            return sBlockPath;
        }
     
        /// <summary>
        /// When the block has no VALIDPHASES value, the phase buttons keep their current enabled
        /// state, which right after construction is all disabled.
        /// </summary>
        private void InitDialogSettings()
        {
           
            var sClickedNodeCxs = _nodeCxs as CxsNode;

            if (sClickedNodeCxs != null)
            {
                var _cases = sClickedNodeCxs.Case;
                var _path = sClickedNodeCxs.Path;
               

                string validPhasesPath = _path + ".Input.VALIDPHASES";
  
                
                if (_cases.BatchGet(validPhasesPath, "value") != null)
                {
                    string validPhases = (string)_cases.BatchGet(validPhasesPath, "value");
                                
                    string validPhasesName = "";
                    // The phase code from VALIDPHASES is mapped to the name that SetPhaseRadBtns
                    // switches on. An unknown code maps to "", which enables only vapor and
                    // liquid.
                    if (sDicValidPhases.ContainsKey(validPhases))
                    {
                        validPhasesName = sDicValidPhases[validPhases];
                    }

                    SetPhaseRadBtns(validPhasesName);
                }
            }
        }

		void IRibbonPlotWizardType.ShowInputDialog()
		{
		    // The phase buttons are set up from the clicked block before the window is built, so
		    // each time the dialog opens it reflects the current node.
		    InitDialogSettings();

            //clean configuration string
		    _currentConfigValue = string.Empty;
			// The control itself becomes the window's content, so dialog state such as the checked
			// buttons and selected curves carries over from one opening to the next in this
			// instance.
			PlotWizardTemplate win = new PlotWizardTemplate();
			win.MinWidth = 400;
			win.Content = (object)this;
			AspenTech.AspenPlus.MMControls.MMHelp.SetHelpFile(win, _help.GetHelpFileName());
			AspenTech.AspenPlus.MMControls.MMHelp.SetHelpId(win, (int)_help.GetHelpID());			
			win.Cursor = Cursors.Arrow;

		    // Liquid is checked on every opening and replaces any earlier phase choice; every case
		    // in SetPhaseRadBtns enables it.
		    radBtnLiquid.IsChecked = true;

			// Try to show dialog box
			try
			{
				// ShowDialog blocks until the window closes; the OK and Cancel handlers close it
				// through _help.CloseForm.
				win.ShowDialog();
			}
			catch(Exception ex)
			{
				LogAndDisplayErrorMessage(ex, true);
				win.Close();
			}
			// Detaching the control lets the next ShowInputDialog call make it the content of a
			// new window, because a WPF element can have only one parent.
			win.Content = null;
		}
		private void LogAndDisplayErrorMessage(Exception ex, bool bDisplayMessageOnException)
		{
			// Error handling
			const string errorMessageHeader = "Unhandled Exception";
			// The placeholders are {0} for the message, {1} for a newline, {2} for the source and
			// {3} for the stack trace, so the header and each part go on their own line.
			string strErrorMessage = string.Format(errorMessageHeader + "{1}" + "Exception Message: {0}" + "{1}" +
													"Excetion Source: {2}" + "{1}" + "StackTrace: {3}", 
													ex.Message, Environment.NewLine, ex.Source, ex.StackTrace);
			SystemEnvironment.Logger.Log(strErrorMessage, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);

			SystemEnvironment.DebugLogger logger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
			// The message box appears only when the caller asks for it and the logger is a
			// DebugLogger with a file path. That path is put into the message so the user can find
			// the full log.
			if (bDisplayMessageOnException && logger != null && logger.FilePath != null)
				MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, logger.FilePath),
									ApwnResources.AspenPlus, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
			return;
		}

		RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
		{
            // Both style fields use combo boxes filled from FieldDataOptionList; every other field
            // gets a text box.
            if (sField.CompareTo(_stageOrderFieldId) == 0 || sField.CompareTo(_stageOnFieldId)==0)
            {
                return  RibbonControlType.ComboBox;
            }
            else
            {
			    return RibbonControlType.TextBox;
            }
		}

		void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
		{
			if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
			{
				// A reversed X axis is reported as descending stage order, and swapped axes as
				// stage number on the Y axis.
				if (_wizardPlot.PlotVal.ReverseXAxis == true)
				{
					sCurrentVal = _descending;
				}
				else
				{
					sCurrentVal = _ascending;
				}
			}
            else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
            {
                if (_wizardPlot.PlotVal.SwapAxises == true)
                {
                    sCurrentVal = _yAxis;
                }
                else
                {
                    sCurrentVal = _xAxis;
                }
            }
		}

		void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
		{
			if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
			{
				// Only an exact match with the ascending string clears ReverseXAxis; any other
				// value sets it.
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
                // In the same way, only the Y axis string sets SwapAxises, and every other value
                // clears it.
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
			// Returns whatever was stored last by Context, SetConfigData, ShowInputDialog,
			// UpdateWizardData or the OK and Cancel handlers.
			sConfigValue = _currentConfigValue;
		}
		void IRibbonPlotWizardType.SetConfigData(string sValue)
		{
		    _currentConfigValue = sValue;
		}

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

		void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
		{
            // If either argument is null, ierror is set to 1 and all state stays as it was.
            if (HWizardPlot == null || HNode == null)
			{
				ierror = 1;
				return;
			}

            _context = HNode as IHNode;
			_wizardPlot = HWizardPlot as IHWizardPlot;
            // Once a context is set, HasInputDialog reports false.
            _bHasInputDialog = false;

            int error = 1;
            int nStage = GetNStage();
            string blockID = GetBlockID();
            // The default plot is the pot temperature profile, and "%ID%" in the title template is
            // replaced by the block ID from GetBlockID.
            _sYAxisName = WpfPLBatchSepResources.PotTemperature;
            _sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotTemperature; //"Pot temperature"
            _sTitle = _sTitle.Replace("%ID%", blockID);
         
         
            // Entries are separated by "!", and each name is followed by ":$" and its value, as in
            // "Type:$ProfilePlot!VarPaths:$T(*)!nStage:$10". The PlotSettings XML turns on
            // multiple Y axes, shows the title and hides the legend.
            string s = "";
            s += "Type:$" + sProfilePlot;
            s += "!VarPaths:$T(*)";
            s += "!nStage:$" + nStage.ToString();
            s += "!PlotTitle:$" + WpfPLBatchSepResources.PotTemperature; //"Pot temperature"
            s += "!YAxisNames:$" + _sYAxisName;
            s += "!BlockPath:$" + blockID;
            s += "!TabTitle:$" + _sTitle;
            s +="!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n" +
	                    "\t                    <OtherSettings>\r\n" +
		                    "\t\t                    <ShowTitle>true</ShowTitle>\r\n" +
		                    "\t\t                    <ShowLegend>false</ShowLegend>\r\n" +
	                    "\t                    </OtherSettings>\r\n" +
                    "                    </Scpc>";
                    
            _currentConfigValue = s;

            if (error == 0)
            {
                // Error occurred
                ierror = 1;
            }
		}

		/// <summary>
		/// Uses the first checked phase button and the first checked basis button to pick the
		/// variable name, then rewrites the wizard plot's labels, X data and Y data from the
		/// block's results. It also stores _VarName, _selectedCurves, _sTitle and _sTitleID, which
		/// GetTimeConfig reads next.
		/// </summary>
		public void UpdateWizardData()
		{
			// Create the CXSolve expression
			
			// First, get the <VarName>(*,x) index
            int compOption = -1;
            string sTitle = "";
            string sYTitle = "";
            // The phase index selects the title template and the Y axis prefix; for example, index
            // 1 (liquid) gives _strTitle[1] and "X".
            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsChecked == true)
                {
                    compOption = i;
                    sTitle = _strTitle[i];
                    sYTitle = _strYTitle[i];
                    break;
                }
            }

            _sTitle = sTitle;
                
            // Next, get the basis option and its index
            int basisOption = -1;
            string sYAxisTitleBasis = string.Empty;
            string sTitleIDBasis = string.Empty;
            for (int i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsChecked == true)
                {
                    basisOption = i;
                    sTitleIDBasis = _strTBasis[i];
                    sYAxisTitleBasis = this._strYAxisTitle[i];
                    break;
                }
            }
            _sTitleID = sTitleIDBasis;

            // Next, get VarName given the base option
            _wizardPlot.basis = basisOption + 1; // + 1 required because expected values are 1, 2 for basis options.
            // The basis value is the button index plus one, so it is 1 for mole and 2 for mass.
            // All existing dependent variables are removed before the new curves are written.
            _wizardPlot.RemoveAllDependentVariable();
            // Rows of _varNames are the basis and columns are the phase, so mass basis (row 1)
            // with first liquid (column 2) gives "XM1".
            string varName = _varNames[basisOption, compOption];

            // Set the composition name from argument for later use when building up curve names.

            if (varName != "")
            {
                // Get the list of selected curves / compounds
                List<string> selectedCurves = new List<string>(CurveList.GetSelectedCurves());
                int nCurves = selectedCurves.Count;

                // The selection is copied into _selectedCurves so that GetTimeConfig can build one
                // variable path per component.
                _VarName = varName;
                _selectedCurves.Clear();
                for (int i = 0; i < nCurves; i++)			
                {
                    _selectedCurves.Add(selectedCurves[i]);
                }
                // Next, get number of stages
                int nStage = GetNStage();

                // Holds one value per stage. All curves share this buffer, and each pass fills
                // every slot before the copy loop below reads it.
                double[] d = new double[nStage];

                // One shared X variable, one Y variable per selected component and one point per
                // stage.
                _wizardPlot.PlotVal.NXVariables = 1;
                _wizardPlot.PlotVal.NVariables = nCurves;
                _wizardPlot.PlotVal.NPoints = nStage;

                for (int i = 0; i < nCurves; i++)
                {
                    string compName = selectedCurves[i];
                    _wizardPlot.PlotVal.set_Label(i, compName);

					// The key quotes the component name; for example, X("WATER") for the liquid
					// mole composition of a component labelled WATER.
					string key = varName+"(\""+ compName + "\")";
                    // Index 0 always holds the condenser value. With no stages there is no
                    // point to read.
                    if (nStage > 0)
                    {
                        // Slots map to stages: for nStage = 4, d[0] is the condenser, d[1] and
                        // d[2] are Stage(2) and Stage(3), and d[3] is the pot. Each value is read
                        // at run time through dynamic calls on _mvarControlContext.
                        d[0] = ((dynamic)_mvarControlContext).Condenser.resolve(key).value;

                        for (int j = 2; j < nStage; j++)
                            d[j - 1] = ((dynamic)_mvarControlContext).Stage(j).Resolve(key).value;

						// With nStage = 1, the pot value overwrites the condenser value in the
						// single slot.
						d[nStage - 1] = ((dynamic)_mvarControlContext).Pot.resolve(key).value;
                    }

                    for (int j = 0; j < nStage; j++)
                    {
                        // The X values are the stage numbers 1 to nStage.
                        double x = (double)(j + 1);
                        _wizardPlot.PlotVal.set_XData(0, j, 0, x);
                        _wizardPlot.PlotVal.set_YData(i, j, 0, d[j]);
                    }
                }
            }

		
            _wizardPlot.PlotVal.Title = sTitle;
            // The Y axis title joins the phase prefix and the basis title, for example "X"
            // followed by the mole composition title.
            _wizardPlot.PlotVal.set_YAxisTitle(null, sYTitle + " " + sYAxisTitleBasis);

            // The dialog state is saved here, but the OK handler replaces it with GetTimeConfig's
            // result right afterwards.
            _currentConfigValue = SaveConfigValue();
		}

        /// <summary>
        /// Builds the profile plot config from the state that UpdateWizardData left behind. It
        /// returns an empty string unless there is at least one selected component, a variable
        /// name, a positive stage count and a non-empty block ID. It also rebuilds _sYAxisName as
        /// the component names joined by "!".
        /// </summary>
        private string GetTimeConfig()
        {
            string retConfig = string.Empty;
            string varPaths = string.Empty;
            string xlabels = string.Empty;

            _sProfileConfig = string.Empty;
            _sYAxisName = string.Empty;
            
            int nCurves = _selectedCurves.Count;
            int nStage = GetNStage();
            string blockID = GetBlockID();
            if (nCurves > 0 && !string.IsNullOrEmpty(_VarName) &&
                nStage > 0 && !string.IsNullOrEmpty(blockID))
            {
                _sProfileConfig = sProfilePlot;
                // For _VarName "X", component WATER and 10 stages, one pass adds "$X(*,WATER)" to
                // varPaths and "$x_mole(WATER)" to xlabels.
                for (int i = 0; i < nCurves; i++)
                {
                   string compName = _selectedCurves[i];
                    string varName = _VarName + "(*," + compName +")";
                    varPaths = varPaths + "$" + varName;
                    varName = varName + "$" + nStage.ToString();
                    _sProfileConfig = _sProfileConfig + "!" + varName;
                    _sYAxisName = _sYAxisName + "!" + compName;
                    // sDicVarNameToPrefix must contain every name in _varNames, or this lookup
                    // throws KeyNotFoundException.
                    xlabels = xlabels + "$" + sDicVarNameToPrefix[_VarName] + "(" + compName + ")";
                   
                }
                // Drops the "!" added in front of the first name. nCurves is at least one here, so
                // the string is never empty.
                _sYAxisName = _sYAxisName.Remove(0, 1);
                // The title template's %ID% becomes the block ID and %TID% becomes the basis
                // title, mole or mass.
                _sTitle = _sTitle.Replace("%ID%", blockID);
                _sTitle = _sTitle.Replace("%TID%", _sTitleID);
                string title = _sTitle;
                // The plot title is the text after the first colon. With no colon, IndexOf returns
                // -1 and the whole title is kept.
                int pos = title.IndexOf(':');
                title = title.Substring(pos + 1);

                retConfig += "Type:$" + sProfilePlot;             
                retConfig += "!VarPaths:" + varPaths;
                retConfig += "!nStage:$" + nStage.ToString();
                retConfig += "!PlotTitle:$" + title;             
                retConfig += "!YAxisNames:" + xlabels;              
                retConfig += "!BlockPath:$" + blockID;
                retConfig += "!TabTitle:$" + _sTitle;
                // Unlike the pot temperature config, these settings use a single Y axis and show
                // the legend.
                retConfig +="!PlotSettings:$<Scpc ShowMultipleYAxes=\"false\">\r\n" +
	                    "\t                    <OtherSettings>\r\n" +
		                    "\t\t                    <ShowTitle>true</ShowTitle>\r\n" +
		                    "\t\t                    <ShowLegend>true</ShowLegend>\r\n" +
	                    "\t                    </OtherSettings>\r\n" +
                    "                    </Scpc>";
                
                _sProfileConfig = retConfig;
            }
            return _sProfileConfig;
        }
		void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// Always update wizard data
			UpdateWizardData();

            // GetTimeConfig depends on the fields that UpdateWizardData just set, so the two calls
            // must stay in this order. Its result replaces the dialog state string as the config
            // left after OK.
            _currentConfigValue = GetTimeConfig();
            
			// Close dialog box
			_help.CloseForm(this, true);
		}

		void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
		{
            // Runs whenever WPF requeries commands, and keeps the check-all flag in step with
            // whether every curve is selected.
            int nSelected = CurveList.GetSelectedCurves().Count();
            if (nSelected== CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else
            {
                // The selection is captured before IsCheckAll is cleared and applied again
                // afterwards, so it stays as it was whatever clearing the flag does to it.
                string[] selectedCurves = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(selectedCurves);
            }
		    e.CanExecute = nSelected != 0;
		}

		void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
		{
		    // Clears the config and title state, so GetConfigData returns an empty string after a
		    // cancelled dialog.
		    _currentConfigValue = string.Empty;
            _sYAxisName = string.Empty;
            _sTitle = string.Empty;
            _help.CloseForm(this, false);
		}

        /// <summary>
        /// Fills the lookup tables. Phase-indexed arrays follow the button order vapor, liquid,
        /// first liquid, second liquid, and basis-indexed arrays follow mole, then mass.
        /// </summary>
        private void SetVariables()
        {
             // (UOM Basis, Comp Option)

            _varNames = new string[2, 4]{ {"Y","X","X1","X2"},
                                          {"YM","XM","XM1","XM2"},
                                        };

            _strTitle = new string[4] { WpfPLBatchSepResources.Composition_Title_VaporA + " " + WpfPLBatchSepResources.Profile, 
                                        WpfPLBatchSepResources.Composition_Title_LiquidA + " " + WpfPLBatchSepResources.Profile, 
                                        WpfPLBatchSepResources.Composition_Title_1stLiquidA + " " + WpfPLBatchSepResources.Profile,
                                         WpfPLBatchSepResources.Composition_Title_2ndLiquidA + " " + WpfPLBatchSepResources.Profile};
  
            _strTBasis = new string[2] { WpfPLBatchSepResources.Mole, 
                                        WpfPLBatchSepResources.Mass};

            // The Y axis prefixes are the plain names from the mole row of _varNames.
            _strYTitle = new string[4]{"Y","X","X1","X2"};
            _strYAxisTitle = new string[2] { WpfPLBatchSepResources.Composition_Title_Mole, 
                                        WpfPLBatchSepResources.Composition_Title_Mass};
      
        }
        /// <summary>
        /// The order in these lists sets the indexes used by SetPhaseRadBtns, UpdateWizardData,
        /// SaveConfigValue and RestoreConfigValue. Only the phase buttons start disabled.
        /// </summary>
        private void SetControls()
        {
            // setup options
            _phaseRadBtnList = new System.Collections.Generic.List<System.Windows.Controls.RadioButton>();
            _phaseRadBtnList.Add(radBtnVapor);
            _phaseRadBtnList.Add(radBtnLiquid);
            _phaseRadBtnList.Add(radBtn1stLiquid);
            _phaseRadBtnList.Add(radBtn2ndLiquid);
            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                _phaseRadBtnList[i].IsEnabled =false;
                _phaseRadBtnList[i].IsChecked =false;
            }

            _basisRadBtnList = new System.Collections.Generic.List<System.Windows.Controls.RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);
        }

        /// <summary>
        /// Writes the dialog state as name=value pairs, each ending in ";", for example
        /// "PhaseOption=1;PhaseEnable=0,1;BasisOption=0;BasisEnable=0,1;CompSelection=A,B;CheckAll=False;".
        /// An option with no checked button is written with an empty value.
        /// </summary>
        private string SaveConfigValue()
        {
           string configString = string.Empty;
            StringBuilder s = new StringBuilder();
            s.Append("PhaseOption=");
            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsChecked == true)
                {
                    s.Append(i.ToString());
                    break;
                }
            }
            s.Append(";");
           
            s.Append("PhaseEnable=");
            var e = 0;
            for (int i = 0; i < _phaseRadBtnList.Count; i++)
            {
                if (_phaseRadBtnList[i].IsEnabled == true)
                {
                    if (e > 0) s.Append(",");
                    s.Append(i.ToString());       
                    e++;
                }
            }
            s.Append(";");

            s.Append("BasisOption=");
            for (int i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsChecked == true)
                {
                    s.Append(i.ToString());
                    break;
                }
            }
            s.Append(";");

            s.Append("BasisEnable=");
            e = 0;
            for (int i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsEnabled == true)
                {
                    if (e > 0) s.Append(",");
                    s.Append(i.ToString());
                    e++;
                }
            }
            s.Append(";");

            //Get the list of selected curves / compounds
            s.Append("CompSelection=");
            List<string> selectedCurves = new List<string>(CurveList.GetSelectedCurves());
            int nCurves = selectedCurves.Count;
            for (int i = 0; i < nCurves; i++)
            {
                if (i > 0) s.Append(",");
                string compName = selectedCurves[i];
                s.Append(compName);

            }
            s.Append(";");

            s.Append("CheckAll=");
            // Appending a bool writes "True" or "False", which Convert.ToBoolean reads back in
            // RestoreConfigValue.
            s.Append(CurveList.IsCheckAll);
            s.Append(";");
            configString = s.ToString();
            return configString;

        }

        /// <summary>
        /// Reads the pairs by position, in the order SaveConfigValue writes them, taking each value
        /// after its first "=". It needs _context, which Context sets, to look up the component
        /// list.
        /// </summary>
        private void RestoreConfigValue(string ConfigString)
        {
            IHNode sPhaseNodeToFind = null;
            
            string[] splitSettings = ConfigString.Split(';');
            int iSetting = 0;
            string value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=')+1);
            int phase = Convert.ToInt16(value);
            _phaseRadBtnList[phase].IsChecked = true;
            // The component list comes from the mole-basis variable of the saved phase (for
            // example "X" for liquid), whatever basis was saved.
            sPhaseNodeToFind =_context.FindNode(this._varNames[0,phase]);
            iSetting++;

            value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=') + 1);
            string[] phaseEnableArray = value.Split(',');
            foreach (string s in phaseEnableArray)
            {
                    // Enabled flags are only ever set to true here, so a button that is already
                    // enabled stays enabled.
                    _phaseRadBtnList[Convert.ToInt16(s)].IsEnabled = true;
            }
            iSetting++;


            value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=') + 1);
            int basis = Convert.ToInt16(value);
            _basisRadBtnList[basis].IsChecked = true;
            iSetting++;

            value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=') + 1);
            string[] baseEnableArray = value.Split(',');
            foreach (string s in baseEnableArray)
            {
                    _basisRadBtnList[Convert.ToInt16(s)].IsEnabled = true;
            }
            iSetting++;

            value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=') + 1);
            string[] items = value.Split(',');
            List<string> curves = new List<string>();
             
           if (sPhaseNodeToFind != null && sPhaseNodeToFind.Elements.Count > 0)
           {
               var childs = sPhaseNodeToFind.Elements[0].Elements; // Taking the Value collection from the Element
               if (childs != null && childs.Count>0)
               {
                   for (int i = 0; i < childs.Count; i++)
                   {
                       string label = childs.get_Label(0, i, null);
                       curves.Add(label);
                   }
                   // Each child's label becomes a curve name, and this list replaces CurveList's
                   // curves before the saved selection is applied.
                   CurveList.IsCheckAll = false;
                   CurveList.SetCurves(curves.ToArray());
               }
           }
            List<string> curveSet = new List<string>();
            foreach (string s in items)
            {
                curveSet.Add(s);
            }
            // The saved selection is applied even when no component list was found.
            CurveList.SetSelectedCurves(curveSet.ToArray());
            iSetting++;

            value = splitSettings[iSetting].Substring(splitSettings[iSetting].IndexOf('=') + 1);
            CurveList.IsCheckAll =Convert.ToBoolean( value);

        }
        /// <summary>
        /// Maps each variable name in _varNames to the label prefix used in the YAxisNames entry of
        /// the profile config.
        /// </summary>
        Dictionary<string, string> sDicVarNameToPrefix = new Dictionary<string, string>
        {
            {"Y", "y_mole"},
            {"X", "x_mole"},
            {"X1", "x1_mole"},
            {"X2", "x2_mole"},
            {"YM", "y_mass"},
            {"XM", "x_mass"},
            {"XM1","x1_mass"},
            {"XM2","x2_mass"}
        };


        /// <summary>
        /// Returned by GetConfigData; it holds either a config string built here or one set by the
        /// host.
        /// </summary>
        private string _currentConfigValue = string.Empty;
        #region local members
        private const string sProfilePlot = "ProfilePlot";
        private string _sProfileConfig = string.Empty;
        #endregion

        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        private string _VarName = string.Empty;
        private string _sTitle = string.Empty;
        private string _sTitleID = string.Empty;

        private string _sYAxisName = string.Empty;
        /// <summary>
        /// UpdateWizardData reads Condenser, Stage(j) and Pot results from this object through
        /// dynamic calls.
        /// </summary>
        private object _mvarControlContext;
        private object _host;
        private object _varProfService;
        private string _plotName;
        private object _nodeCxs;
       
        /// <summary>
        /// The components chosen at the last UpdateWizardData call; GetTimeConfig builds one
        /// variable path from each entry.
        /// </summary>
        List<string> _selectedCurves = new List<string>();


        /// <summary>
        /// Keys are the VALIDPHASES codes, and values must match the case labels in SetPhaseRadBtns.
        /// </summary>
        Dictionary<string, string> sDicValidPhases = new Dictionary<string, string>()
            {
                {"VL","Vapor-Liquid"},
                {"VLL","Vapor-Liquid-Liquid"},
                {"VLWC","Vapor-Liquid-FreeWaterCondenser"},
                {"VLW","Vapor-Liquid-FreeWater"},
                {"VLLC","Vapor-Liquid-LiquidCondenser"}
            };

		private System.Drawing.Image _imgBitmap;
        
		private bool _bHasInputDialog;
		/// <summary>
		/// These localized labels also serve as the style field IDs, compared against the names the
		/// ribbon passes in.
		/// </summary>
		private readonly string _stageOnFieldId  = WpfPLBatchSepResources.Stage_number_on;
		private readonly string _stageOrderFieldId   = WpfPLBatchSepResources.Stage_numbering_order;

        /// <summary>
        /// Option strings listed by FieldDataOptionList and compared in SetFieldStyle and
        /// GetFieldStyle.
        /// </summary>
        private readonly string _yAxis = WpfPLBatchSepResources.Y_axis;
        private readonly string _xAxis = WpfPLBatchSepResources.X_axis;

        private readonly string _ascending = WpfPLBatchSepResources.Ascending;
        private readonly string _descending = WpfPLBatchSepResources.Descending;
         
        /// <summary>
        /// A [basis, phase] table of variable names filled by SetVariables.
        /// </summary>
        string[,] _varNames;
        string[] _strTitle;
        string[] _strTBasis;
        string[] _strYAxisTitle;
        string[] _strYTitle;
        List<RadioButton> _phaseRadBtnList;
        List<RadioButton> _basisRadBtnList;
     
        private bool _bCheckDataOnly;
		#endregion 	
    }
}
