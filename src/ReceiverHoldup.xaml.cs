/*
 * Hosts a ribbon plot wizard that asks for a distillate receiver number, a mole or mass basis and
 * a set of components, and turns those choices into a configuration string for a time plot. The
 * host hands over the node through CxsNode and the plot through Context. ShowInputDialog then
 * reads the component list and receiver count from that node's case, fills the controls and shows
 * itself modally. OK copies the checked curves, builds the config with GetTimeConfig and keeps it
 * in _currentConfigValue for GetConfigData, while Cancel clears it. The block's NSTAGE value and
 * the block ID taken from the node path decide whether any config is produced at all.
 */
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using static AspenTech.AspenPlus.Infrastructure.SystemEnvironment;
using AspenTech.AspenPlus.Localization;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenPlus.MMControls;
using Microsoft.Practices.Composite.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Image = System.Drawing.Image;

namespace WpfPLBatchSep
{
	/// <summary>
	/// Interaction logic for ReceiverHoldup.xaml
	/// </summary>
	[ProgId("WpfPLBatchSep.ReceiverHoldup")]
	public partial class ReceiverHoldup : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
	{
		/// <summary>
		/// Supplies the help file name and id that HelpFile and HelpID report to the host and that
		/// ShowInputDialog attaches to the dialog window; it also closes the dialog from the OK and
		/// Cancel handlers.
		/// </summary>
		private WpfPlotwizard.PlotwizardHelper _help = new WpfPlotwizard.PlotwizardHelper(@"plotwiz.chm", 11); 
		//Default Variables

		private IHNode _context = null;
		private IHWizardPlot _wizardPlot = null;
		private string _plotName;
		/// <summary>
		/// Untyped node set by the host; each method that queries the case casts it to CxsNode and
		/// falls back to defaults when the cast gives null.
		/// </summary>
		private object _nodeCxs = null;
		private Image _imgBitmap = null;
		private bool _bHasInputDialog;
		/// <summary>
		/// Returned to the host by GetConfigData; reset to empty whenever the dialog opens and on
		/// Cancel, and filled only by OK.
		/// </summary>
		private string _currentConfigValue = string.Empty;

		/// <summary>
		/// Written as the Type section of the config and used as the starting value of
		/// _sTimeConfig.
		/// </summary>
		private string _sTimePlot = "TimePlot";
		private string _sTimeConfig = string.Empty;
		/// <summary>
		/// Receives the per-component template for the chosen basis; "#" is later replaced by the
		/// receiver number and "?" by the component name.
		/// </summary>
		private string _VarName = string.Empty;
		private string _sTitle = string.Empty;
		/// <summary>
		/// Basis label of the checked radio button; it selects the templates and replaces %TID% in
		/// the title.
		/// </summary>
		private string _sTitleID = string.Empty;
        private string _sYAxisName = string.Empty;
        /// <summary>
        /// Basis labels kept in the same order as _basisRadBtnList, so entry i belongs to radio
        /// button i.
        /// </summary>
        private string[] _strTBasis;        
		/// <summary>
		/// Zero-based position of the chosen receiver: receiver "3" gives 2.
		/// </summary>
		private int _selComboIndex;
        /// <summary>
        /// Curves that were checked when OK was pressed; GetTimeConfig reads them.
        /// </summary>
        private List<string> _selectedCurves = new List<string>();
        private List<RadioButton> _basisRadBtnList;
        private string _uniqueId = WpfPLBatchSepResources.ReceiverHoldup_ID;
        /// <summary>
        /// Receiver number chosen in the combo, as text; it replaces "#" in variable paths and in
        /// the title.
        /// </summary>
        private string _sSelectedItem = "";
        /// <summary>
        /// Pseudo-curve appended after the components; choosing it adds the total-holdup variable
        /// instead of a per-component one.
        /// </summary>
        private string _sTotal = "TOTAL";

        //RoutedCommands
        public static RoutedCommand OKCommand = new RoutedCommand();
		/// <summary>
		/// Static, so every instance binds the same two command objects; the constructor ties them
		/// to this control's handlers.
		/// </summary>
		public static RoutedCommand CancelCommand = new RoutedCommand();
		private bool _bCheckDataOnly;

        #region Inherited Methods and Properties

        public ReceiverHoldup()
        {
            // SetControls needs the radio buttons that InitializeComponent creates, and
            // SetVariables fills _strTBasis in the order SetControls uses for the buttons.
            this.InitializeComponent();
            this.SetVariables();
            this.SetControls();
			// Reported through HasInputDialog so the host offers ShowInputDialog.
			_bHasInputDialog = true; //Has a modal dialog box for user inputs on ribbon

			if (_imgBitmap == null)
			{
				// The icon is read once from an embedded resource and returned by ImageIcon.
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WpfPLBatchSep.Images.composition.ico");
				_imgBitmap = Image.FromStream(stream);
			}

			//Command Bindings for ribbon buttons
			CommandBinding cb = new CommandBinding(ReceiverHoldup.OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
			// Cancel has no CanExecute handler, so WPF treats it as always available; OK is gated
			// by CanExecuteOKCommand.
			CommandBinding cc = new CommandBinding(ReceiverHoldup.CancelCommand, ExecuteCancelCommand);
			this.CommandBindings.Add(cb);
			this.CommandBindings.Add(cc);
            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }

        //Method to set caption
        public void SetCaption(ref string caption)
		{
			// Set the ribbon tab caption name as shown on the ribbon
			caption = WpfPLBatchSepResources.ReceiverHoldup_WindowTitle;
		}

		//Method to set default height insid ethe tab
		public void SetDefaultHeight(ref double defaultHeight)
		{
			// Default and minimum sizes are equal, so the tab opens at its smallest allowed size
			// of 380 by 300.
			defaultHeight = 380;
		}

		//Method to set default width inside the tab
		public void SetDefaultWidth(ref double defaultWidth)
		{
            defaultWidth = 300;
		}

		//Method to set Minimum height
		public void SetMinHeight(ref double minHeight)
		{
			minHeight = 380;
		}

		//Method To set minimum width
		public void SetMinWidth(ref double minWidth)
		{
            minWidth = 300;
        }

		//Common Get method to get the tooltip
		public string TooltipContentForRibbonItem
		{
			get
			{
				return WpfPLBatchSepResources.TooltipContentForRibbonItem_ReceiverHoldup;
			}
		}
		//Common Get method to set the tooltip
		public string TooltipHeaderForRibbonItem
		{
			get
			{
				return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_ReceiverHoldup;
			}
		}

		//Default method TAG ID
		string IRibbonPlotWizardType.TagID
		{
			// Starts as this wizard's resource id; the host may replace it.
			get { return _uniqueId; }
			set { _uniqueId = value; }
		}

		//Default Method name
		string IRibbonPlotWizardType.Name
		{
			get { return _plotName; }
			set { _plotName = value; }
		}

		//Default method to get and set wizardplot
		object IRibbonPlotWizardType.WizardPlot
		{
			get { return _wizardPlot; }
			// A value that is not an IHWizardPlot is stored as null.
			set { _wizardPlot = value as IHWizardPlot; }
		}

		//Default method for CXSNode
		object IRibbonPlotWizardType.CxsNode
		{
			get { return _nodeCxs; }
			set { _nodeCxs = value; }
		}

		//Default method to get the Image
		Image IRibbonPlotWizardType.ImageIcon
		{
			get { return _imgBitmap; }
		}

		//Default method for input button
		bool IRibbonPlotWizardType.HasInputDialog
		{
			get { return _bHasInputDialog; }
		}

		//Default Get method for help file
		string IRibbonPlotWizardType.HelpFile
		{
			get { return _help.GetHelpFileName(); }
		}

		//Default method ot get HelpID
		long IRibbonPlotWizardType.HelpID
		{
			get { return _help.GetHelpID(); }
		}

		//Default method to get Suported data fields
		List<string> IRibbonPlotWizardType.SupportedDataFields
		{
			// No data fields, style fields or field options are offered, and the field get and set
			// members are empty, so this wizard puts no per-field controls on the ribbon.
			get { return new List<string>(); }
		}

		//Default Method for getting supported style fields
		List<string> IRibbonPlotWizardType.SupportedStyleFields
		{
			get { return new List<string>(); }
		}

		//Default method for supported field data option
		List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
		{
			return new List<string>();
		}

		//Default method to get field data
		void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
		{

		}

		void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
		{

		}


        //Default Method get NSTAGE
        int GetNStage()
        {
            // Reads the block's NSTAGE input from the case; the result stays 0 when the node is
            // not a CxsNode or the value is null, and a 0 stops GetTimeConfig from building a
            // config.
            int nstage = 0;
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxsCase = nodeCxs.Case;
                string NStagePath = nodeCxs.Path + ".Input.NSTAGE";
                if (cxsCase.BatchGet(NStagePath, "value") != null)
                {
                    nstage = (int)cxsCase.BatchGet(NStagePath, "value");
                }
            }

            return nstage;
        }

        string GetBlockID()
        {
            string blockID ="";
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxsCase = nodeCxs.Case;
                string path = nodeCxs.Path;
                try
                {
                    // Replace strips each of these strings wherever it occurs, so
                    // "Top.appModelV8.Blocks.B1.Data." becomes "B1." and then "B1" after the
                    // trailing dot is trimmed.
                    List<string> pathStringCollection = new List<string>();
                    pathStringCollection.Add("Top.appModelV8.");
                    pathStringCollection.Add("Blocks.");
                    pathStringCollection.Add("Data.");
                    pathStringCollection.Add("Controllers.");
                    foreach (string pathString in pathStringCollection)
                    {
                        path = path.Replace(pathString, "");
                    }
                    blockID = path.TrimEnd('.');
                }
                catch
                {

                }
            }
            return blockID;
        }

        /// <summary>
        /// Keeps everything in the node path before "Blocks" and appends the component
        /// specification path, e.g. "Top.appModelV8.Blocks.B1" gives
        /// "Top.appModelV8.Components.Specifications.Input.TYPE", then lists that node's child ids
        /// as curves with TOTAL last; the curve list is left unchanged when no ids come back.
        /// </summary>
        void InitCurveList()
        {
            CxsNode nodeCxs = _nodeCxs as CxsNode;
            if (nodeCxs != null)
            {
                CxsCase cxsCase = nodeCxs.Case;
                string BlockPath = nodeCxs.Path;
                int iIndex = BlockPath.IndexOf(@"Blocks", StringComparison.OrdinalIgnoreCase);
                string path = BlockPath.Substring(0, iIndex);
                path += @"Components.Specifications.Input.TYPE";
                object objResult = cxsCase.BatchGet(path, "child_ids");
                if (objResult != null)
                {
                    // Split with no arguments breaks on any whitespace, and the filter drops the
                    // empty entries that repeated separators leave.
                    List<string> compList = objResult.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    if (compList.Count > 0)
                    {
                        compList.Add(_sTotal);
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(compList.ToArray());
                    }
                }
            }
        }

        void IRibbonPlotWizardType.ShowInputDialog()
		{       
            // Curves and receiver choices are rebuilt from the case each time the dialog opens, so
            // they follow the node the host set last.
            InitCurveList();
            SetComboBox();
			_currentConfigValue = string.Empty;
			PlotWizardTemplate plot = new PlotWizardTemplate();
			plot.MinWidth = 400;
			// The control itself becomes the window's content; clearing Content afterwards
			// detaches it, because a WPF element can have only one parent and the same instance is
			// shown again next time.
			plot.Content = this;
            MMHelp.SetHelpFile(plot, _help.GetHelpFileName());
            MMHelp.SetHelpId(plot, (int)_help.GetHelpID());
			plot.Cursor = Cursors.Arrow;
			try
			{
				//modal mode
				plot.ShowDialog();
			}
			catch (Exception ex)
			{
				// An exception from the dialog is logged and shown, then the window is closed; it
				// is not rethrown to the host.
				LogAndDisplayErrorMessage(ex, true);
				plot.Close();
			}
			plot.Content = null;
		}

		//Method to Format the exception message
		private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
		{
			// Index {1} is the newline, so message, source and stack trace each start on their own
			// line.
			string sMessage = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}", e.Message, Environment.NewLine, e.Source, e.StackTrace);
			SystemEnvironment.Logger.Log(sMessage, Category.Exception, Priority.High);

			DebugLogger logger = SystemEnvironment.Logger as DebugLogger;
			// The message box appears only when asked for and when the logger is a DebugLogger
			// with a file path, since its text points to that file.
			if (bDisplayMessageOnException && logger != null && logger.FilePath != null)
			{
				// Message box to display the exception, Excetion occured, Please see log file at {0}
				MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, logger.FilePath),
					ApwnResources.AspenPlus, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
			}
		}


		RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
		{
			// Every field reports a text box as its control type.
			return RibbonControlType.TextBox;
		}

		void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
		{

		}

		void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
		{

		}

		//The below three methods Helps in creating and saving toolsets with the generated config value
		void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
		{
			// SetConfigData only stores the value; nothing in this class parses it back into the
			// controls.
			sConfigValue = _currentConfigValue;
		}

        void IRibbonPlotWizardType.SetConfigData(string sValue)
		{
			_currentConfigValue = sValue;
		}

		public bool CheckDataOnly
		{
			get { return _bCheckDataOnly; }
			set { _bCheckDataOnly = value; }
		}

		void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
		{
			// Both arguments are required; a missing one sets ierror to 1 and leaves the stored
			// context and plot unchanged.
			if (HWizardPlot == null || HNode == null)
			{
				ierror = 1; return;
			}
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;
            int nstage = GetNStage();
            string blockID = GetBlockID();
            return;
        }

        //Method for updating the selected curves
        public void UpdateWizardData()
        {
            // Refills the existing _selectedCurves list instead of replacing it.
            List<string> selectedCurveList = new List<string>(CurveList.GetSelectedCurves());
            int len = selectedCurveList.Count;
            _selectedCurves.Clear();
            for (int i = 0; i < len; i++)
            {
                _selectedCurves.Add(selectedCurveList[i]);
            }
        }

        //Method for creating config value
        string GetTimeConfig() // Method for generating Config value
		{
			// With mole basis, receiver "2", curves WATER and TOTAL, NSTAGE 10 and block B1,
			// VarPaths becomes "$DISTRECV(2)_MC(WATER)$DISTRECV(2)_M" and YAxisNames
			// "$Moles(WATER)$Total Moles".
			string sConfigValueTemplate = "DISTRECV(#)_MC(?)";
			string sConfigValueTemplate1 = "DISTRECV(#)_MMC(?)";
			string molename = "Moles";
			string massname = "Mass";
			string sCfgVarName = "DISTRECV(#)_M";
			string sCfgVarName1 = "DISTRECV(#)_MM";
			string sCfgVarName2 = "";
			string sCfgVarName3 = "";
            string totalUnits = "Total Moles";
            string totalMassUnits = "Total Mass";
            string sCfgValTimeYAxisName = "";

            // The first checked radio button gives the basis through the matching _strTBasis
            // entry; if none is checked, _sTitleID keeps its earlier value.
            for (int i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsChecked == true)
                {
                    _sTitleID = _strTBasis[i];
                    break;
                }
            }

            if (_sTitleID == WpfPLBatchSepResources.Mole)
            {
                sCfgValTimeYAxisName = molename;
                _VarName = sConfigValueTemplate;
                sCfgVarName2 = sCfgVarName;
                sCfgVarName3 = totalUnits;

            }
            if (_sTitleID == WpfPLBatchSepResources.Mass)
            {
                sCfgValTimeYAxisName = massname;
                _VarName = sConfigValueTemplate1;
                sCfgVarName2 = sCfgVarName1;
                sCfgVarName3 = totalMassUnits;
            }

            string _sConfigSectionString = string.Empty;
			string _sCfgValTimeSettings = string.Empty;
			string _sCfgValTimeYAxisNameString = string.Empty;
            _sTimeConfig = string.Empty;
            _sYAxisName = string.Empty;
            int iCurveCount = _selectedCurves.Count;
            int nstage = GetNStage();
            string blockID = GetBlockID();
            int iIndex = 0;
			// A config is built only with at least one curve, a positive NSTAGE and a non-empty
			// block ID; otherwise the empty string set above is returned and stored as the config.
			if (iCurveCount > 0 && nstage > 0 && !string.IsNullOrEmpty(blockID))
			{
				_sTimeConfig = _sTimePlot;

				for (int i = 0; i < iCurveCount; i++)
				{
                    string valueStr = _selectedCurves[i];
                    // TOTAL uses the total variable, which has only the receiver placeholder, and
                    // the "Total Moles" or "Total Mass" label; every other curve uses the
                    // per-component template and a label like "Moles(WATER)".
                    if (valueStr == _sTotal)
                    {
                        string varPathString = sCfgVarName2;
                        varPathString = varPathString.Replace("#", _sSelectedItem);
                        _sCfgValTimeSettings = _sCfgValTimeSettings + "$" + varPathString;
                        _sCfgValTimeYAxisNameString = _sCfgValTimeYAxisNameString + "$" + sCfgVarName3;
                    }
                    else
                    {
                        string varPathString = _VarName;
                        varPathString = varPathString.Replace("#", _sSelectedItem);
                        varPathString = varPathString.Replace("?", valueStr);
                        _sCfgValTimeSettings = _sCfgValTimeSettings + "$" + varPathString;
                        _sTimeConfig = _sTimeConfig + "!" + varPathString;
                        _sCfgValTimeYAxisNameString = _sCfgValTimeYAxisNameString + "$" + sCfgValTimeYAxisName + "(" + valueStr + ")";
                    }
				}				
				// %ID% becomes the block ID, "#" the receiver number and %TID% the basis label;
				// the full result is written as TabTitle.
				_sTitle = WpfPLBatchSepResources.DistillateReceiverHoldup_Title;
                _sTitle = _sTitle.Replace("%ID%", blockID);
                _sTitle = _sTitle.Replace("#", _sSelectedItem);
                _sTitle = _sTitle.Replace("%TID%", _sTitleID);
                string  sCfgValTimeTitle = _sTitle;
                // PlotTitle keeps only the text after the first colon; with no colon IndexOf gives
                // -1 and the whole title is kept.
                iIndex = sCfgValTimeTitle.IndexOf(':');
                sCfgValTimeTitle = sCfgValTimeTitle.Substring(iIndex + 1);

                // Sections are joined by "!" as Name:value; single values carry one "$", while
                // VarPaths and YAxisNames carry one "$" per entry, so their entries line up by
                // position.
                _sConfigSectionString = _sConfigSectionString + "Type:$" + _sTimePlot;
                _sConfigSectionString = _sConfigSectionString + "!VarPaths:" + _sCfgValTimeSettings;
                _sConfigSectionString = _sConfigSectionString + "!nStage:$" + nstage.ToString();
				_sConfigSectionString = _sConfigSectionString + "!PlotTitle:$" + sCfgValTimeTitle;
				_sConfigSectionString = _sConfigSectionString + "!YAxisNames:" + _sCfgValTimeYAxisNameString;
				_sConfigSectionString = _sConfigSectionString + "!BlockPath:$" + blockID;
				_sConfigSectionString = _sConfigSectionString + "!TabTitle:$" + _sTitle;
				// Fixed plot settings: a single Y axis, with title and legend shown.
				_sConfigSectionString += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"false\">\r\n" +
					"\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    " +
					"<ShowLegend>true</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";

                _sTimeConfig = _sConfigSectionString;
            }
			return _sTimeConfig;
		}

        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e) // Upon click of ok button
        {
            // The selection must be copied before GetTimeConfig reads _selectedCurves, and the
            // config must be stored before the form closes.
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();
            _help.CloseForm(this, true);
        }

        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e) // Can execute the ok button or not
        {
            // When every curve is checked the check-all flag is set; otherwise the current
            // selection is saved, the flag cleared and the saved selection applied again.
            int iCount = CurveList.GetSelectedCurves().Count();
            if (iCount == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else
            {
                string[] selectedItems = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(selectedItems);
            }
            // OK is enabled only while at least one curve is checked.
            e.CanExecute = iCount > 0;
        }

        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e) // Upon click of cancel button
        {
			// After a cancelled dialog GetConfigData returns an empty string.
			_currentConfigValue = string.Empty;
			_sYAxisName = string.Empty;
			_sTitle = string.Empty;
			_help.CloseForm(this, false);
        }
        #endregion

        #region Variable and Control Methods
        private void SetVariables() // Setting up of values for internal variables in Plot wizard
        {
            // Mole first and Mass second, matching the radio button order in SetControls.
            _strTBasis = new string[] { WpfPLBatchSepResources.Mole, WpfPLBatchSepResources.Mass };
        }

        private void SetControls() // Method for Default Control initialization 
		{
			_basisRadBtnList = new List<RadioButton>();
			_basisRadBtnList.Add(radBtnMole);
			_basisRadBtnList.Add(radBtnMass);

            // Mole is the default basis.
            radBtnMole.IsChecked = true;
		}

		private void SetComboBox()
		{
			_selComboIndex = 0;
            // The receiver count comes from NDISTRECV and is 1 when that value is missing;
            // NDISTRECV 3 gives the choices "1", "2" and "3" with the first one selected.
            int kmax = 1;
			CxsNode nodeCxs = _nodeCxs as CxsNode;
			if (nodeCxs != null)
			{
				CxsCase cxsCase = nodeCxs.Case;
				string NDISTRECVPath = nodeCxs.Path + ".Input.NDISTRECV";
				if (cxsCase.BatchGet(NDISTRECVPath, "value") != null)
				{
					kmax = (int)cxsCase.BatchGet(NDISTRECVPath, "value");
				}
			}
			List<String> items = new List<string>();
            for (int i = 1; i <= kmax; i++)
            {
				items.Add(i.ToString());
            }
            distReceiver.ItemsSource = items;
			// Setting the index raises SelectionChanged when the selection changes, which fills
			// _sSelectedItem.
			distReceiver.SelectedIndex = _selComboIndex;
		}

		private void distReceiver_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox cmb = sender as ComboBox;
			// SelectedItem is null when the selection is cleared; TryParse then fails and the
			// index falls back to 0, while "3" gives 2.
			_sSelectedItem = cmb.SelectedItem as string;
			int iIndex = 0;
			if (int.TryParse(_sSelectedItem, out iIndex))
			{
				_selComboIndex = iIndex - 1;
			}
            else
            {
				_selComboIndex = 0;
            }
		}
        #endregion
    }
}
