/*
 * A WPF user control lets the user pick a distillate receiver, a mole or mass basis and a set of
 * components, and from these it builds a delimited configuration string that describes a time plot
 * of receiver composition. The host hands in a data node through CxsNode and Context, then calls
 * ShowInputDialog. That call refills the component list and the receiver combo box from the node's
 * case and shows this control modally inside a PlotWizardTemplate. OK copies the checked
 * components into _selectedCurves, builds the string with GetTimeConfig and keeps it in
 * _currentConfigValue for GetConfigData to return; Cancel empties it. The combo box handler keeps
 * the chosen receiver number in _sSelectedItem, which is later put into the variable names and the
 * title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.AspenPlus.MMControls;
using Microsoft.Practices.Composite.Logging;
using WpfPlotwizard;
using Image = System.Drawing.Image;
using MessageBoxButton = AspenTech.AspenPlus.Infrastructure.MMMessageBoxButton;
using MessageBoxImage = AspenTech.AspenPlus.Infrastructure.MMMessageBoxImage;

namespace WpfPLBatchSep
{
    /// <summary>
    /// Interaction logic for ReceiverComposition.xaml
    /// </summary>
    [ProgId("WpfPLBatchSep.ReceiverComposition")]
    public partial class ReceiverComposition : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {
        #region SetCaptionMethods
        /// <summary>
        /// SetCaption
        /// </summary>
        /// <param name="caption"></param>
        public void SetCaption(ref String caption)
        {
            caption = WpfPLBatchSepResources.ReceiverComposition_WindowTitle;
        }

        /// <summary>
        /// SetDefaultHeight
        /// </summary>
        /// <param name="defaultHeight"></param>
        public void SetDefaultHeight(ref double defaultHeight)
        {
            // The default height equals the minimum height set below, and the default width equals
            // the minimum width, so the dialog opens at its smallest allowed size.
            defaultHeight = 380;
        }

        /// <summary>
        /// SetDefaultWidth
        /// </summary>
        /// <param name="defaultWidth"></param>
        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 300;
        }

        /// <summary>
        /// SetMinHeight
        /// </summary>
        /// <param name="minHeight"></param>
        public void SetMinHeight(ref double minHeight)
        {
            minHeight = 380;
        }

        /// <summary>
        /// SetMinWidth
        /// </summary>
        /// <param name="minWidth"></param>
        public void SetMinWidth(ref double minWidth)
        {
            minWidth = 300;
        }
        #endregion

        #region Private Properties
        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        private String _plotName;
        /// <summary>
        /// Every case lookup casts this to CxsNode and skips its work when the cast fails. A
        /// missing or other node therefore yields zero stages, an empty block ID, an unchanged
        /// component list and a single receiver.
        /// </summary>
        private Object _nodeCxs;
        private Image _imgBitmap;
        private bool _bHasInputDialog;
        /// <summary>
        /// Result returned through GetConfigData. It is emptied when the dialog opens and on
        /// Cancel, and filled only by OK.
        /// </summary>
        private String _currentConfigValue = String.Empty;
        /// <summary>
        /// Supplies the help file name and ID both to the HelpFile and HelpID properties and to the
        /// dialog's help settings in ShowInputDialog.
        /// </summary>
        private PlotwizardHelper _help = new PlotwizardHelper("plotwiz.chm", 11);
        private string _uniqueId = WpfPLBatchSepResources.ReceiverComposition_ID;
        #endregion

        #region Composition variables 
        /// <summary>
        /// Plot type token, written into the config string as Type:$TimePlot.
        /// </summary>
        private string _sTimePlot = "TimePlot";
        private string _sTimeConfig = string.Empty;
        private string _VarName = string.Empty;
        private string _sTitle = string.Empty;
        private string _sTitleID = string.Empty;
        private string _sYAxisName = string.Empty;
        /// <summary>
        /// Index-aligned with _basisRadBtnList: entry i is the label for radio button i, and
        /// GetTimeConfig depends on this pairing.
        /// </summary>
        private string[] _strTBasis; // Supported Basis
        /// <summary>
        /// Reset to 0 each time the receiver list is rebuilt; the combo box handler sets it to the
        /// receiver number minus one.
        /// </summary>
        private int _selComboIndex; // selected combobox index
        private List<RadioButton> _basisRadBtnList;
        private List<string> _selectedCurves = new List<string>();
        #endregion

        public ReceiverComposition()
        {
            // Order matters here: InitializeComponent creates radBtnMole, radBtnMass and CurveList
            // before SetControls stores them, and SetVariables fills the basis labels that
            // GetTimeConfig matches to those buttons.
            InitializeComponent();
            SetVariables();
            SetControls();
            _bHasInputDialog = true;

            if (_imgBitmap == null)
            {
                // The icon is read from an embedded assembly resource and is exposed to the host
                // through ImageIcon.
                System.IO.Stream _imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream($@"WpfPLBatchSep.Images.composition.ico");
                _imgBitmap = Image.FromStream(_imageStream);
            }

            // OK is enabled only while CanExecuteOKCommand finds at least one component checked.
            // Cancel has no CanExecute handler, so it stays available.
            CommandBinding okCommandBinding = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            CommandBinding cancelCommandBinding = new CommandBinding(CancelCommand, ExecuteCancelCommand);

            CommandBindings.Add(okCommandBinding);
            CommandBindings.Add(cancelCommandBinding);
            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }

        #region IRibbonPlotWizardType implementation

        public string TooltipContentForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipContentForRibbonItem_ReceiverComposition;
            }
        }

        public string TooltipHeaderForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_ReceiverComposition;
            }
        }

        String IRibbonPlotWizardType.TagID
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                // The resource ID is only the default; the host may overwrite it through this
                // setter.
                _uniqueId = value;
            }
        }

        String IRibbonPlotWizardType.Name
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

        Object IRibbonPlotWizardType.WizardPlot
        {
            get
            {
                return _wizardPlot;
            }
            set
            {
                // The 'as' cast stores null when the value is not an IHWizardPlot.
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
            get { return _help.GetHelpFileName(); }
        }

        long IRibbonPlotWizardType.HelpID
        {
            get { return _help.GetHelpID(); }
        }

        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get
            {
                // No data or style fields are exposed, and the field get and set methods do
                // nothing, so this plot is configured only through the dialog's config string.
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
        #endregion

        #region Private functions
        /// <summary>
        /// Reads the stage count from the node's Input.NSTAGE value. It returns 0 when the node is
        /// not a CxsNode or the value is null, and GetTimeConfig then returns an empty config.
        /// </summary>
        private int GetNStage()
        {
            int iStages = 0;

            CxsNode cxsNode = _nodeCxs as CxsNode;
            if (cxsNode != null)
            {
                var cxsCase = cxsNode.Case;
                string sPath = cxsNode.Path + @".Input.NSTAGE";
                if ((cxsCase.BatchGet(sPath, "value")) != null)
                {
                    // The (int) cast unboxes, so the stored value must be a boxed int.
                    iStages = (int)cxsCase.BatchGet(sPath, "value");
                }
            }
            return iStages;
        }

        /// <summary>
        /// Derives the block ID by deleting fixed path segments and then the trailing dot. For
        /// example, Top.appModelV8.Data.Blocks.B1. becomes Data.Blocks.B1., then Data.B1., then
        /// B1., and finally B1. Replace removes every occurrence of a segment, not only a leading
        /// one.
        /// </summary>
        private string GetBlockID()
        {
            string sBlockID = "";

            CxsNode cxsNode = _nodeCxs as CxsNode;

            if (cxsNode != null)
            {
                var cxsCase = cxsNode.Case;
                string sPath = cxsNode.Path;
                try
                {
                    var sRemove = new List<string>()
                {
                    "Top.appModelV8.",
                    @"Blocks.",
                    "Data.",
                    "Controllers."
                };
                    foreach (string s in sRemove)
                    {
                        sPath = sPath.Replace(s, "");
                    }
                    sBlockID = sPath.TrimEnd('.');
                }
                catch
                {
                }
            }

            return sBlockID;
        }

        private void InitCurveList()
        {
            CxsNode cxsNode = _nodeCxs as CxsNode;
            if (cxsNode != null)
            {
                var cxsCase = cxsNode.Case;
                string sPath = cxsNode.Path;
                // The node path must contain Blocks (in any case); otherwise IndexOf returns -1
                // and Substring throws.
                int iStrindex = sPath.IndexOf("Blocks", StringComparison.OrdinalIgnoreCase);
                string sNodepath = sPath.Substring(0, iStrindex);
                // For a path such as Top.Data.Blocks.B1, the lookup path becomes
                // Top.Data.Components.Specifications.Input.TYPE, whose child_ids list the
                // components.
                sNodepath += @"Components.Specifications.Input.TYPE";

                object obj = cxsCase.BatchGet(sNodepath, "child_ids");
                if (obj != null)
                {
                    // Split with no arguments splits on whitespace; blank entries are dropped.
                    // When nothing remains, the existing list is left as it was.
                    var list = obj.ToString().Split().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                    if (list.Count > 0)
                    {
                        CurveList.IsCheckAll = false;
                        CurveList.SetCurves(list.ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// The component list and receiver choices are reloaded from the case on every call, so
        /// changes made to the case between dialogs are picked up.
        /// </summary>
        void IRibbonPlotWizardType.ShowInputDialog()
        {
            InitCurveList();
            SetComboBox();
            // Clearing first means that closing the dialog without OK leaves GetConfigData
            // returning an empty string.
            _currentConfigValue = string.Empty;

            PlotWizardTemplate plotWiz = new PlotWizardTemplate();
            plotWiz.MinWidth = 400;
            plotWiz.Content = this;
            MMHelp.SetHelpFile(plotWiz, _help.GetHelpFileName());
            MMHelp.SetHelpId(plotWiz, (int)_help.GetHelpID());
            plotWiz.Cursor = Cursors.Arrow;

            try
            {
                plotWiz.ShowDialog();
            }
            catch (Exception ex)
            {
                this.LogAndDisplayErrorMessage(ex, true);
                plotWiz.Close();
            }

            // Detaching the content frees this control to be placed in a new dialog on the next
            // call, because a WPF element can have only one logical parent.
            plotWiz.Content = null;
        }

        private void LogAndDisplayErrorMessage(Exception exception, bool bDisplayMessageOnException)
        {
            String str = String.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}", exception.Message, Environment.NewLine, exception.Source, exception.StackTrace);
            global::AspenTech.AspenPlus.Infrastructure.SystemEnvironment.Logger.Log(str, Category.Exception, Priority.High);
            SystemEnvironment.DebugLogger debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;
            // The message box appears only when requested and when the logger is a DebugLogger
            // with a file path; the message points the user to that log file.
            if (bDisplayMessageOnException && debugLogger != null && debugLogger.FilePath != null)
            {
                MMMessageBox.Show(String.Format(ApwnResources.PlotUnhandledException, debugLogger.FilePath), ApwnResources.AspenPlus, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            return RibbonControlType.TextBox;
        }

        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        {
        }

        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        {
        }

        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            sConfigValue = _currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            // ShowInputDialog empties this value before showing the dialog, so a stored value does
            // not prefill the selections.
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

        void IRibbonPlotWizardType.Context(Object HNode, ref Object HWizardPlot, ref int ierror)
        {
            // Sets ierror to 1 and leaves the fields unchanged when either argument is null; on
            // success ierror is not touched.
            if (((HWizardPlot == null) || (HNode == null)))
            {
                ierror = 1;
                return;
            }
            _context = HNode as IHNode;
            _wizardPlot = HWizardPlot as IHWizardPlot;
            // Both results are discarded here; GetTimeConfig reads the case again when OK is
            // pressed.
            GetNStage();
            GetBlockID();
        }

        #region IPlotWizardPlot implemetation
       
        public void UpdateWizardData()
        {

            // Replaces the previous selection with a copy of the components currently checked in
            // CurveList.
            List<string> list = new List<string>(CurveList.GetSelectedCurves());
            int size = list.Count;
            _selectedCurves.Clear();
            for (int i = 0; i < size; i++)
            {
                _selectedCurves.Add(list[i]);
            }
        }
        #endregion
        #region Composition config string methods

        /// <summary>
        /// Builds a config of key:value pairs joined by '!', where each value part starts with '$'.
        /// Example: receiver 2, Mole basis, components WATER and ETHANOL, block B1 and 10 stages
        /// give VarPaths:$DISTRECV(2)_Z(WATER)$DISTRECV(2)_Z(ETHANOL),
        /// YAxisNames:$z_mole(WATER)$z_mole(ETHANOL), nStage:$10 and BlockPath:$B1.
        /// </summary>
        private string GetTimeConfig()
        {
            string sMoleVarName = @"DISTRECV(#)_Z(?)";
            string sMassVarName = @"DISTRECV(#)_ZM(?)";

            string sMoleYAxisType = "z_mole";
            string sMassYAxisType = "z_mass";
            string sYAxisType = "";

            // The first checked button decides the basis; its label is looked up in _strTBasis at
            // the same index.
            for (int i = 0; i < _basisRadBtnList.Count; i++)
            {
                if (_basisRadBtnList[i].IsChecked == true)
                {
                    _sTitleID = _strTBasis[i];
                    break;
                }
            }

            // Basis is matched by its localized text, the same resource text _strTBasis holds.
            // _VarName and the y-axis type keep their earlier values when no button is checked.
            if (_sTitleID == WpfPLBatchSepResources.Mole)
            {
                sYAxisType = sMoleYAxisType;
                _VarName = sMoleVarName;
            }
            if (_sTitleID == WpfPLBatchSepResources.Mass)
            {
                sYAxisType = sMassYAxisType;
                _VarName = sMassVarName;
            }

            string sVarPaths = string.Empty;
            string sYaxisNames = string.Empty;
            string sTabTitle = string.Empty;
            _sTimeConfig = string.Empty;
            _sYAxisName = string.Empty;
            string sItems;

            int nCurves = _selectedCurves.Count;
            int nStages = GetNStage();
            string sBlockId = GetBlockID();

            string sPlotTitle = "";
            int index = 0;
            // Returns an empty string unless there is at least one component, a positive stage
            // count and a non-empty block ID.
            if (nCurves > 0 && nStages > 0 && !string.IsNullOrEmpty(sBlockId))
            {
                _sTimeConfig = _sTimePlot;
                {
                    string s2;
                    for (int i = 0; i < nCurves; ++i)
                    {

                        s2 = _selectedCurves[i];

                        sItems = _VarName;
                        // '#' takes the receiver number chosen in the combo box and '?' takes the
                        // component name.
                        sItems = sItems.Replace("#", _sSelectedItem);
                        sItems = sItems.Replace("?", s2);

                        sVarPaths += "$" + sItems;
                        _sTimeConfig += "!" + sItems;
                        sYaxisNames += "$" + sYAxisType + "(" + s2 + ")";
                    }

                }

                // The title resource has the placeholders %ID%, # and %TID%, which are filled with
                // the block ID, the receiver number and the basis label.
                _sTitle = WpfPLBatchSepResources.DistillateReceiver_Title;
                _sTitle = _sTitle.Replace("%ID%", sBlockId);
                _sTitle = _sTitle.Replace("#", _sSelectedItem);
                _sTitle = _sTitle.Replace("%TID%", _sTitleID);
                sPlotTitle = _sTitle;

                // PlotTitle is the part of the title after its first colon. With no colon, IndexOf
                // returns -1, Substring(0) runs, and the whole title is kept.
                index = sPlotTitle.IndexOf(':');
                sPlotTitle = sPlotTitle.Substring(index+1);

                sTabTitle = "Type:$" + _sTimePlot;
                sTabTitle += "!VarPaths:" + sVarPaths;
                sTabTitle += "!nStage:$" + nStages.ToString();
                sTabTitle += "!PlotTitle:$" + sPlotTitle;
                sTabTitle += "!YAxisNames:" + sYaxisNames;
                sTabTitle += "!BlockPath:$" + sBlockId;
                sTabTitle += "!TabTitle:$" + _sTitle;

                // Fixed plot settings: a single shared y axis, with the title and legend shown.
                sTabTitle += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"false\">\r\n	                    <OtherSettings>\r\n		                    <ShowTitle>true</ShowTitle>\r\n		                    <ShowLegend>true</ShowLegend>\r\n	                    </OtherSettings>\r\n                    </Scpc>";
                _sTimeConfig = sTabTitle;
            }

            return _sTimeConfig;
        }

        #region Methods to support Commands
        /// <summary>
        /// Executes when the user navigates to the OK_Click window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static RoutedCommand OKCommand = new RoutedCommand();
        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // UpdateWizardData must run first, because GetTimeConfig reads _selectedCurves.
            UpdateWizardData();
            _currentConfigValue = GetTimeConfig();
            _help.CloseForm(this, true);
        }

        /// <summary>
        /// Executes when the user navigates to the CanExecute_OKClick(can execute/cannot execute) window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {

            // WPF calls this on each command requery, so the check-all box stays in step with the
            // selection: it is set when every curve is checked and cleared otherwise. The
            // selection is read before check-all is cleared and then set back, so it is kept
            // across that change.
            int nCount = CurveList.GetSelectedCurves().Count();
            if (nCount == CurveList.Curves.Count)
            {
                CurveList.IsCheckAll = true;
            }
            else
            {
                var temp = CurveList.GetSelectedCurves();
                CurveList.IsCheckAll = false;
                CurveList.SetSelectedCurves(temp);
            }
            // With no components listed and none checked, check-all is set but OK stays disabled.
            e.CanExecute = nCount != 0;
        }

        /// <summary>
        /// Executes when the user navigates to the Cancel_Click window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static RoutedCommand CancelCommand = new RoutedCommand();
        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Clears the result, so GetConfigData returns an empty string after Cancel.
            _currentConfigValue = string.Empty;
            _sYAxisName = string.Empty;
            _sTitle = string.Empty;
            _help.CloseForm(this, false);
        }

        private void SetVariables()
        {
            // The order must match the buttons added in SetControls: Mole first, Mass second.
            _strTBasis = new string[2] { WpfPLBatchSepResources.Mole,
                                          WpfPLBatchSepResources.Mass };
        }
        private void SetControls()
        {
            //Mole fraction, Mass fraction
            _basisRadBtnList = new List<RadioButton>();
            _basisRadBtnList.Add(radBtnMole);
            _basisRadBtnList.Add(radBtnMass);
            // Mole is the default basis.
            _basisRadBtnList[0].IsChecked = true;

        }

        #endregion

        #endregion


        /// <summary>
        /// Fills the combo box with receiver numbers 1 to NDISTRECV, or only 1 when the value
        /// cannot be read. For example, NDISTRECV 3 gives 1, 2 and 3.
        /// </summary>
        private void SetComboBox()
        {
            _selComboIndex = 0;
            int nCount = 1; // Number of receivers

            CxsNode cxsNode = _nodeCxs as CxsNode;
            if (cxsNode != null)
            {
                var cxsCase = cxsNode.Case;
                string sPath = cxsNode.Path + @".Input.NDISTRECV";
                if ((cxsCase.BatchGet(sPath, "value")) != null)
                {
                    nCount = (int)cxsCase.BatchGet(sPath, "value");
                }
            }

            var list = new List<string>();
            for (int i = 1; i <= nCount; i++)
            {
                list.Add(i.ToString());
            }

            distReceiver.ItemsSource = list;
            // Setting the selection raises distReceiver_SelectionChanged, which stores 1 in
            // _sSelectedItem.
            distReceiver.SelectedIndex = _selComboIndex;
        }

        /// <summary>
        /// Stays empty until the combo box reports a selection, so '#' in names and titles is
        /// replaced with nothing before then.
        /// </summary>
        private string _sSelectedItem = "";
        private void distReceiver_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            // SelectedItem may be null when the selection is cleared; TryParse then fails and the
            // index falls back to 0.
            _sSelectedItem = box.SelectedItem as string;
            int seqIndex = 0;
            if (Int32.TryParse(_sSelectedItem, out seqIndex))
            {
                _selComboIndex = seqIndex - 1;
            }
            else
            {
                _selComboIndex = 0;
            }
        }

    }
}
