/*
 * Provides a plot-wizard page where the user picks components and gets a configuration string for
 * a time plot of a rate variable, one curve per component, for one block. The host hands in the
 * node through CxsNode and Context, then calls ShowInputDialog. ShowInputDialog fills the
 * component list from the case and shows this control inside a PlotWizardTemplate dialog. On OK,
 * UpdateWizardData copies the selection into _selectedCurves and _VarName, then GetTimeConfig
 * turns them into the string stored in _currentConfigValue, which GetConfigData returns. Cancel
 * empties that string instead, and so does ShowInputDialog on entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.MMControls;
using AspenTech.AspenPlus.Infrastructure;
using System.Collections.Generic;
using AspenTech.AspenCxs;
using System.Linq;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using Microsoft.Practices.Composite.Logging;
using AspenTech.AspenPlus.Localization;
namespace WpfPLBatchSep
{
    /// <summary>
    /// This is the plot to show potential vs. reaction rate.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("WpfPLBatchSep.PotReactionRates")]
    public partial class PotReactionRates : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {


        /// <summary>
        /// Supplies the help file name and ID for the F1 binding and the HelpFile/HelpID
        /// properties, and closes the dialog form in the OK and Cancel handlers.
        /// </summary>
        private WpfPlotwizard.PlotwizardHelper _help = new WpfPlotwizard.PlotwizardHelper("plotwiz.chm", 11);

        private AspenTech.AspenPlus.Happ.IHNode _context;
        private AspenTech.AspenPlus.Happ.IHWizardPlot _wizardPlot;
        /// <summary>
        /// Holds the wizard result returned by GetConfigData; an empty string means no plot
        /// configuration was produced.
        /// </summary>
        private string _currentConfigValue = string.Empty;
        /// <summary>
        /// Used as the plot type token written after "Type:$" in the configuration string.
        /// </summary>
        private string _sTimePlot = "TimePlot";
        private string _sTimeConfig = string.Empty;
        private string _VarName = string.Empty;
        /// <summary>
        /// Holds the component IDs chosen on OK; GetTimeConfig builds one variable path and one
        /// Y-axis name from each entry.
        /// </summary>
        private List<string> _selectedCurves = new List<string>();
        private string _sTitle = string.Empty;
        private string _sTitleID = string.Empty;
        private string _sYAxisName = string.Empty;
        private string _plotName;
        private object _nodeCxs;
        private System.Drawing.Image _imgBitmap = null;
        private bool _bHasInputDialog = false;
        private string _uniqueId = WpfPLBatchSepResources.PotReactionRates_ID;
        /// <summary>
        /// SetVariables fills this array and _strTitle; UpdateWizardData reads element 0 of each,
        /// so SetVariables must run before OK is handled.
        /// </summary>
        private string[] _varNames;
        private string[] _strTitle;
        private bool _bCheckDataOnly = false;
        /// <summary>
        /// Bound to ExecuteOKCommand/CanExecuteOKCommand and ExecuteCancelCommand in the
        /// constructor.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

        public PotReactionRates()
        {
            InitializeComponent();
            // Must run before any OK command, because UpdateWizardData indexes the arrays it
            // creates.
            SetVariables();
            SetControls();

            _bHasInputDialog = true;    // an input dialog exists for this object

            if (_imgBitmap == null)
            {
                // Dynamic Image setup
                var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("WpfPLBatchSep.Images.reacrate.ico");
                // The icon is read from an embedded resource and exposed through ImageIcon.
                _imgBitmap = System.Drawing.Image.FromStream(stream);            

            }

            CommandBinding okCommand = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            // Cancel has no CanExecute handler, so it stays enabled, while OK is gated by
            // CanExecuteOKCommand.
            CommandBinding cancelCommand = new CommandBinding(CancelCommand, ExecuteCancelCommand);
            this.CommandBindings.Add(okCommand);
            this.CommandBindings.Add(cancelCommand);

            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }
        #region Wizardplotname
        public void SetCaption(ref string caption)
        {
             caption = WpfPLBatchSepResources.PotReactionRates_WindowTitle;
        }

        public void SetDefaultHeight(ref double defaultHeight)
        {
            // The default size equals the minimum size (300 x 380), so the window opens at its
            // smallest allowed size.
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

        public string TooltipContentForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipContentForRibbonItem_PotReactionRates;
            }
        }

        public string TooltipHeaderForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotReactionRates;
            }
        }
        #endregion

        #region IRibbonPlotWizardType Members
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
            get
            {
                return _nodeCxs;
            }
            set
            {
                _nodeCxs = value;
            }
        }

        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
            get
            {
                return _imgBitmap;
            }
        }

        bool IRibbonPlotWizardType.HasInputDialog
        {
            get
            {
                return _bHasInputDialog;
            }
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
        /// No ribbon data or style fields are offered, so the field get/set members below have
        /// nothing to act on.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get
            {
                return new List<string>();
            }
        }

        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get
            {
                return new List<string>();
            }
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

        /// <summary>
        /// Reads the stage count from "&lt;node path&gt;.Input.NSTAGE" through the case. Returns 0
        /// when _nodeCxs is not a CxsNode or the value is null. The cast unboxes, so the stored
        /// value must be a boxed int.
        /// </summary>
        private int GetNStage()
        {
            int iStage = 0;
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string path = node.Path;
                string sPath = path + ".Input.NSTAGE";
                if (nodeCase.BatchGet(sPath, "value") != null)
                {
                    iStage = (int)nodeCase.BatchGet(sPath, "value");
                }
            }
            return iStage;
        }
        #region Getting Data
        /// <summary>
        /// Derives the block ID by deleting known prefixes from the node path and trimming trailing
        /// dots. For example, "Top.appModelV8.Blocks.B1." becomes "B1". Replace removes every
        /// occurrence, not only the leading one. The result is "" when there is no CxsNode or when
        /// an exception is caught, since ID is assigned only after all replacements.
        /// </summary>
        private string GetBlockID()
        {
            string ID = "";
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string path = node.Path;
                try
                {
                    //remove following strings from path
                    List<string> lSubStrings = new List<string>();
                    lSubStrings.Add("Top.appModelV8.");
                    lSubStrings.Add("Blocks.");
                    lSubStrings.Add("Data.");
                    lSubStrings.Add("Controllers.");

                    foreach (string sstr in lSubStrings)
                    {
                        path = path.Replace(sstr, "");
                    }
                    ID = path.TrimEnd('.');
                }
                catch { }
            }
            return ID;
        }
        /// <summary>
        /// extract component list for Driving force reaction rate
        /// </summary>
        private void InitCurveList()
        {
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase nodeCase = node.Case;
                string path = node.Path;

                // The node path must contain "Blocks"; the text before it is the model root. For
                // example, "Top.appModelV8.Blocks.B1." gives
                // "Top.appModelV8.Components.Specifications.Input.TYPE".
                int iIndex = path.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
                string sPath = path.Substring(0, iIndex);
                sPath += @"Components.Specifications.Input.TYPE";
                var oComponentList = nodeCase.BatchGet(sPath, "child_ids");
                if (oComponentList != null)
                {
                    // The child_ids value is turned into a string and split on whitespace, and
                    // empty pieces are dropped. If nothing remains, the curve list keeps whatever
                    // it already held.
                    List<string> sComponentList = oComponentList.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    if (sComponentList.Count > 0)
                    {
                        // Select-all is cleared before the new component set is loaded.
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(sComponentList.ToArray());
                    }
                }
            }
        }
        #endregion

        void IRibbonPlotWizardType.ShowInputDialog()
        {
            // Reloads the components on every opening, so the list follows the current case.
            InitCurveList();

            // always clear config string so existing config flow is not used
            _currentConfigValue = string.Empty;

            PlotWizardTemplate wizTemplate = new PlotWizardTemplate();

            wizTemplate.MinWidth = 400;
            // The control itself becomes the dialog content.
            wizTemplate.Content = this;

            // call to set the help when F1 is pressed
            MMHelp.SetHelpFile(wizTemplate, _help.GetHelpFileName());
            MMHelp.SetHelpId(wizTemplate, (int)_help.GetHelpID());
            wizTemplate.Cursor = Cursors.Arrow;
            try
            {
                // Blocks until ExecuteOKCommand or ExecuteCancelCommand closes the form through
                // _help.CloseForm.
                wizTemplate.ShowDialog();            
            }
            catch (Exception ex)
            {
                // An exception from the dialog is logged and, where possible, reported, and the
                // template is closed.
                LogAndDisplayErrorMessage(ex, true);
                wizTemplate.Close();

            }
            // Detaches the control from the template, because a WPF element can have only one
            // logical parent and the next call puts it into a new template.
            wizTemplate.Content = null;
        }        
        /// <summary>
        /// Logs the message, source and stack trace with {1} as the line separator. A message box
        /// pointing at the log file appears only when the flag is set, the logger is a DebugLogger,
        /// and its FilePath is not null.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            // Log the Exception at the User Level
            string strMessage = String.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                e.Message, System.Environment.NewLine, e.Source, e.StackTrace);
            SystemEnvironment.Logger.Log(strMessage, Category.Exception, Priority.High);

            // Display Message: Unhandled Exception
            var debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            if (bDisplayMessageOnException && debugLogger != null && debugLogger.FilePath != null)
            {
                string logFile = debugLogger.FilePath;
                string strDisplayMessage = string.Format(ApwnResources.PlotUnhandledException, logFile);                                                           

                MMMessageBox.Show(strDisplayMessage,
                    ApwnResources.AspenPlus, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
            }
        }
        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            // Every field is reported as a combo box.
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
            // current configurations                                     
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
        /// <summary>
        /// Sets ierror to 1 only when either argument is null and leaves it untouched otherwise.
        /// The GetNStage and GetBlockID results are discarded here, and both read _nodeCxs rather
        /// than HNode.
        /// </summary>
        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {                          
            if (HWizardPlot == null || HNode == null)
            {
                // exit if we don't have a node to work with               
                ierror = 1;
                return;
            }
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;

            GetNStage();
            GetBlockID();

        }
        #endregion


        #region build configuration
        /// <summary>
        /// Resets _sTitle from the resource template on each call, so GetTimeConfig always replaces
        /// a fresh %ID%. If the variable name is empty, _selectedCurves and _VarName keep their
        /// earlier contents.
        /// </summary>
        public void UpdateWizardData()
        {
            int iIdx;            
            _sTitle = _strTitle[0];           

            string sVName = _varNames[0];

            if (sVName != "")
            {
                // Copies the current check-box selection so later list changes do not affect the
                // configuration being built.
                List<string> selectedItems = new List<string>(CurveList.GetSelectedCurves());
                int iCnt = selectedItems.Count;
                _VarName = sVName;
                _selectedCurves.Clear();
                for (iIdx = 0; iIdx < iCnt; iIdx++)
                {
                    _selectedCurves.Add(selectedItems[iIdx]);
                }
            }
        }

        /// <summary>
        /// Returns an empty string unless at least one curve is selected, a variable name is set,
        /// NSTAGE is above 0, and a block ID was found. Each field is "Name:value", fields are
        /// joined by "!", and each value or list item starts with "$".
        /// </summary>
        private string GetTimeConfig()
        {
            string sConfig = string.Empty;
            string sVarY = string.Empty;
            string sYName = string.Empty;

            _sTimeConfig = string.Empty;
            _sYAxisName = string.Empty;
            int iCnt = _selectedCurves.Count;
            int iStage = GetNStage();

            string blockID = GetBlockID();
            if (iCnt > 0 && !string.IsNullOrEmpty(_VarName) && iStage > 0 && !string.IsNullOrEmpty(blockID))
            {
                _sTimeConfig = _sTimePlot;
                string sVar = string.Empty;
                string sCurve = string.Empty;
                for (int iIdx = 0; iIdx < iCnt; iIdx++)
                {
                    sCurve = _selectedCurves[iIdx];
                    // For variable RATE and components A and B, VarPaths becomes
                    // "$RATE(*,A)$RATE(*,B)" and YAxisNames becomes "$A$B".
                    sVar = _VarName + "(*," + sCurve + ")";
                    sVarY += "$" + sVar;
                    _sTimeConfig = _sTimeConfig + "!" + sVar;
                    sYName = sYName + "$" + sCurve;
                    _sYAxisName = _sYAxisName + "!" + sCurve;
                }
                // Drops the leading "!" so the names read "A!B"; iCnt > 0 guarantees there is one
                // to remove.
                _sYAxisName = _sYAxisName.Remove(0, 1);
               
                _sTitle = _sTitle.Replace("%ID%", blockID);
                string sTitle = _sTitle;
                // PlotTitle takes the text after the first colon, keeping any space that follows
                // it. With no colon, IndexOf gives -1 and Substring(0) keeps the whole title.
                // TabTitle keeps the full text.
                int iIndex = sTitle.IndexOf(':');
                sTitle = sTitle.Substring(iIndex + 1);

                sConfig = sConfig + "Type:$" + _sTimePlot;
                sConfig = sConfig + "!VarPaths:" + sVarY;
                // NSTAGE is written as a number, for example "!nStage:$10".
                sConfig = sConfig + "!nStage:$" + iStage.ToString();
                sConfig = sConfig + "!PlotTitle:$" + sTitle;                
                sConfig = sConfig + "!YAxisNames:" + sYName;
                sConfig = sConfig + "!BlockPath:$" + blockID;
                sConfig = sConfig + "!TabTitle:$" + _sTitle;
                // The verbatim string embeds the plot settings XML as is, including its line
                // breaks and tabs.
                sConfig += @"!PlotSettings:$<Scpc ShowMultipleYAxes=""false"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
		                    <ShowLegend>true</ShowLegend>
	                    </OtherSettings>
                    </Scpc>";

                _sTimeConfig = sConfig;
            }

            return _sTimeConfig;
        }
        #endregion
        #region Gui checkings
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Must come before GetTimeConfig, which reads the _selectedCurves and _VarName set
            // here.
            UpdateWizardData();

            // configurations                                             
            _currentConfigValue = GetTimeConfig();
            // The true argument closes the form as accepted, while Cancel passes false.
            _help.CloseForm(this, true);
        }

        /// <summary>
        /// Keeps the select-all box in step with the selection: it is set when every curve is
        /// checked and cleared otherwise. In the cleared case, the selection read beforehand is
        /// applied again after IsCheckAll changes. OK is enabled only while at least one curve is
        /// selected.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            int selectCount = CurveList.GetSelectedCurves().Count();
            //If all components are selected turn on select all check box
            if (selectCount == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else
            {
                string[] selectedCurves = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(selectedCurves);
            }
            e.CanExecute = selectCount != 0;
        }

        void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Clearing these leaves GetConfigData returning an empty string, so no plot is
            // configured after Cancel.
            _currentConfigValue = string.Empty;
            _sYAxisName = string.Empty;
            _sTitle = string.Empty;

            _help.CloseForm(this, false);

        }
        #endregion


        #region Set controls
        private void SetVariables()
        {
            // names symbols            
            _varNames = new string[] { "RATE" };

            // initial tab titles                                
            _strTitle = new string[] {WpfPLBatchSepResources.PotReactionRates_Title};
        }
        private void SetControls()
        {
        }
        #endregion

    }
}
