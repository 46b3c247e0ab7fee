/*
 * A WPF user control that acts as a plot wizard inside a host ribbon. Through
 * IRibbonPlotWizardType it reports its caption, window sizes, tooltip, icon, help and style
 * fields, and stores the plot, node and name the host assigns. Its private helpers read input
 * values of the assigned node (NSTAGE, VALIDPHASES, XH_OPT, XC_OPT, CC_OPT) with BatchGet on the
 * node's case. They map each code through a dictionary to an option name, then enable phase radio
 * buttons or collapse grid rows that do not apply. The host must set CxsNode to a CxsNode first;
 * until then every reader returns its default and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using AspenTech.Engineering.GridControls;
using Microsoft.Win32;
using WpfPlotwizard;
using Image = System.Drawing.Image;

namespace WpfPLBatchSep
{
    /// <summary>
    /// The custom time plot: the user picks the block's variables in a dialog and gets their plot
    /// over time.
    /// </summary>
    [ProgId("WpfPLBatchSep.CustomPlot")]
    public partial class Custom : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate, INotifyPropertyChanged
    {
        #region Private Fields
        /// <summary>
        /// The help file name and ID given here are what HelpFile and HelpID later return through
        /// the helper.
        /// </summary>
        private readonly PlotwizardHelper _help = new PlotwizardHelper("plotwiz.chm", 11);
        private string _currentConfigValue = string.Empty;
        private IHNode _context;
        private string _sTimePlot = "TimePlot";
        private string _sTimeConfig = string.Empty;
        private string _VarName = string.Empty;
        private string _sTitle = string.Empty;
        private string _sTitleID = string.Empty;
        private string _sYAxisName = string.Empty;
        /// <summary>
        /// Filled and read outside the members shown here; nothing below adds to or reads from it.
        /// </summary>
        private readonly List<string> _selectedCurves = new List<string>();
        private IHWizardPlot _wizardPlot;
        private object _mvarControlContext;
        private object _host;
        private object _varProfService;
        private string _plotName;
        private object _nodeCxs;
        private Image _imgBitmap;
        private bool _bHasInputDialog = false;
        private bool _ifDonebutton;
        private string[,] _varNames;
        private string[] _strTitle;
        private string[] _strTBasis;
        private string[] _strYAxisTitle;
        private string[] _strYTitle;
        private readonly List<string> s_datagridList = new List<string>();
        /// <summary>
        /// Public and initialised from the resource class, so its text depends on the active
        /// resource culture.
        /// </summary>
        public string _strDuty = WpfPLBatchSepResources.CustomPlot_Vars_Duty;
        /// <summary>
        /// Starts as a resource value; the host can replace it through the TagID setter, and the
        /// getter returns the latest value.
        /// </summary>
        private string _uniqueId = WpfPLBatchSepResources.CustomTime_ID;
        private int combobox_receiver;
        /// <summary>
        /// SetPhaseRadBtns indexes this list by position, so its order decides which phase each
        /// index 0 to 3 enables.
        /// </summary>
        private List<RadioButton> _phaseRadBtnList = new List<RadioButton>();
        private List<RadioButton> _basisRadBtnList = new List<RadioButton>();
        public int countofChildNodes;
        private string _physicaltype= WpfPLBatchSepResources.PhysicalType;
        /// <summary>
        /// These IDs and option strings come from resources, so FieldDataOptionList matches field
        /// names against the localised text, not fixed literals.
        /// </summary>
        private readonly string _stageOnFieldId = WpfPLBatchSepResources.Stage_number_on;
        private readonly string _stageOrderFieldId = WpfPLBatchSepResources.Stage_numbering_order;
        private readonly string _yAxis = WpfPLBatchSepResources.Y_axis;
        private readonly string _xAxis = WpfPLBatchSepResources.X_axis;
        private readonly string _ascending = WpfPLBatchSepResources.Ascending;
        private readonly string _descending = WpfPLBatchSepResources.Descending;

        /// <summary>
        /// Builds a new list on each read, holding the name of every variable with at least one
        /// child node. It returns an empty list when entire_variableList is null or has no such
        /// entries.
        /// </summary>
        public List<string> AllParentVariablesNamesList
        {
            get
            {
                List<string> sList = new List<string>();
                if (entire_variableList != null)
                {
                    foreach (Variablelist var in entire_variableList)
                    {
                        if (var.childnode.Count > 0)
                        {
                            sList.Add(var.VariablesName);
                        }
                    }
                }
                return sList;
            }
        }

        #endregion Private Fields

        /// <summary>
        /// Keys are the VALIDPHASES codes; the values are the exact strings that SetPhaseRadBtns
        /// switches on, so both must change together.
        /// </summary>
        private Dictionary<string, string> sDicValidPhases = new Dictionary<string, string>()
        {
            {"VL", "Vapor-Liquid"},
            {"VLL", "Vapor-Liquid-Liquid"},
            {"VLWC", "Vapor-Liquid-FreeWaterCondenser"},
            {"VLW", "Vapor-Liquid-FreeWater"},
            {"VLLC", "Vapor-Liquid-LiquidCondenser"},
            {"L", "Liquid-Only"}
        };
        /// <summary>
        /// Maps XH_OPT codes to the exact case labels of CollapseRows_gcEXHXHtngOptions. A code
        /// that is not a key becomes "", which selects that handler's reset-to-visible branch.
        /// </summary>
        private Dictionary<string, string> strDic_JktHeating_options = new Dictionary<string, string>()
        {
            { "DUTY", "SPECIFIED DUTY" },
            { "TEMP", "SPECIFIED MEDIUM TEMPERATURE" },
            { "STEAM", "STEAM HEATING" },
            { "MASS-BR", "MASS BOILUP RATE" },
            { "MOLE-BR", "MOLE BOILUP RATE" },
            { "LMTD", "LMTD" },
            { "FRAC", "FRACTION VAPORIZED" }
        };
        /// <summary>
        /// Shared by the XC_OPT and CC_OPT readers. Only three codes map here, so any other code
        /// becomes "" and takes the handlers' reset branch.
        /// </summary>
        private Dictionary<string, string> strDic_JktCooling_options = new Dictionary<string, string>()
        {
            { "DUTY", "SPECIFIED DUTY" },
            { "TEMP", "SPECIFIED MEDIUM TEMPERATURE" },
            { "LMTD", "LMTD" }
        };
        /// <summary>
        /// Keys are matched with the default case-sensitive comparer, so "y" finds no prefix while
        /// "Y" gives "y_mole".
        /// </summary>
        private Dictionary<string, string> sDicVarNameToPrefix = new Dictionary<string, string>
        {
            // Names as in varList Level 1 (XPROFILE, TPROFILE etc.) and prefixes as in varList Level 2 (y_mole, t etc.)
            { "Y", "y_mole" },
            { "X", "x_mole" },
            { "X1", "x1_mole" },
            { "X2", "x2_mole" },
            { "YM", "y_mass" },
            { "XM", "x_mass" },
            { "XM1", "x1_mass" },
            { "XM2", "x2_mass" }
        };

        public Custom()
        {
            // Must run first, because SetVariables, SetControls and the CurveList header below use
            // the named XAML elements it creates.
            InitializeComponent();
            // Binding to itself lets XAML bindings reach IsStagesSectionEnabled, IsCBStagesEnabled
            // and the other public properties, with changes pushed through PropertyChanged.
            DataContext = this;
            SetVariables();
            SetControls();
            // Reported to the host through HasInputDialog.
            _bHasInputDialog = true;
            if (_imgBitmap == null)
            {
                // Loads the icon from a resource embedded in this assembly under its full manifest
                // name; ImageIcon then returns this image.
                Stream s = Assembly.GetExecutingAssembly()
                  .GetManifestResourceStream("WpfPLBatchSep.Images.Custom1Plot.ico");
                _imgBitmap = Image.FromStream(s);
            }
            // The OK binding adds a CanExecute handler, so the OK command is enabled only when
            // that handler allows it; Cancel has none and is always executable.
            CommandBinding commandBindingOk = new CommandBinding(OKCommand, ExecuteOKCommand, CanExecuteOKCommand);
            CommandBinding commandBindingCancel = new CommandBinding(CancelCommand, ExecuteCancelCommand);
            CommandBindings.Add(commandBindingOk);
            CommandBindings.Add(commandBindingCancel);
            CurveList.Header = WpfPLBatchSepResources.Select_Comp;
        }

        #region Stages
        /// <summary>
        /// Backing fields for the stage properties below, which raise PropertyChanged so bindings
        /// refresh.
        /// </summary>
        private bool _isStagesSectionEnabled;
        private bool _isAllStagesChecked;
        private bool _bCheckDataOnly;



        /// <summary>
        /// Turning the section off empties CB_Stages and forces IsAllStagesChecked to false.
        /// Turning it on keeps the current IsAllStagesChecked value.
        /// </summary>
        public bool IsStagesSectionEnabled
        {
            get
            {
                return this._isStagesSectionEnabled;
            }

            set
            {
                this._isStagesSectionEnabled = value;

                // HasItems guards the Clear, so an already empty combo box is not touched.
                if (!this._isStagesSectionEnabled && this.CB_Stages.HasItems)
                {
                    this.CB_Stages.Items.Clear();
                }

                // The assignment goes through the IsAllStagesChecked setter even when the value
                // does not change, so IsCBStagesEnabled is re-notified on every change of this
                // property.
                this.IsAllStagesChecked = this._isStagesSectionEnabled ? this.IsAllStagesChecked : false;

                this.OnPropertyChanged("IsStagesSectionEnabled");
            }
        }

        /// <summary>
        /// IsCBStagesEnabled depends on this value, so the setter raises change events for both
        /// names.
        /// </summary>
        public bool IsAllStagesChecked
        {
            get
            {
                return this._isAllStagesChecked;
            }

            set
            {
                this._isAllStagesChecked = value;
                this.OnPropertyChanged("IsAllStagesChecked");
                this.OnPropertyChanged("IsCBStagesEnabled");
            }
        }

        /// <summary>
        /// Derived and never stored. Section on with all stages unchecked gives true; section off
        /// or all checked gives false.
        /// </summary>
        public bool IsCBStagesEnabled
        {
            get
            {
                return this.IsStagesSectionEnabled && !this.IsAllStagesChecked;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Stages

        #region WindowAttributes

        /// <summary>
        /// The host reads these window settings through ref parameters; each method overwrites the
        /// incoming value.
        /// </summary>
        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.CustomTimePlot_WindowTitle;
        }

        /// <summary>
        /// Default window is 1200 wide by 600 high; the minimum is 600 by 300.
        /// </summary>
        public void SetDefaultHeight(ref double defaultHeight)
        {
            defaultHeight = 600;
        }

        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 1200;
        }

        public void SetMinHeight(ref double minHeight)
        {
            minHeight = 300;
        }

        public void SetMinWidth(ref double minWidth)
        {
            minWidth = 600;
        }

        public string TooltipContentForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_CustomTimePlot; }
        }

        public string TooltipHeaderForRibbonItem
        {
            get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_CustomTimePlot; }
        }

        /// <summary>
        /// Explicit interface members, so they are reachable only through an IRibbonPlotWizardType
        /// reference.
        /// </summary>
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

        /// <summary>
        /// The value is stored with an "as" cast, so an object that is not an IHWizardPlot is
        /// stored as null.
        /// </summary>
        object IRibbonPlotWizardType.WizardPlot
        {
            get { return _wizardPlot; }
            set { _wizardPlot = value as IHWizardPlot; }
        }

        /// <summary>
        /// Stored as a plain object; each reader below casts it back to CxsNode and does nothing if
        /// the cast gives null.
        /// </summary>
        object IRibbonPlotWizardType.CxsNode
        {
            get { return _nodeCxs; }
            set { _nodeCxs = value; }
        }

        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
            get { return _imgBitmap; }
        }

        /// <summary>
        /// True once the constructor has run.
        /// </summary>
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
        /// A new empty list on each read: this plot declares no data fields.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Advertises the two stage style fields whose options FieldDataOptionList supplies.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get
            {
                return new List<string>
                {
                    _stageOrderFieldId,
                    _stageOnFieldId
                };
            }
        }

        /// <summary>
        /// Returns the choices for one style field: stage order gives ascending or descending, and
        /// stage placement gives X axis or Y axis. Any other field name returns null.
        /// </summary>
        List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            // CompareTo compares with the current culture's rules, and a result of zero means the
            // names match.
            if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
                return new List<string>() { _ascending, _descending };
            if (sFieldName.CompareTo(_stageOnFieldId) == 0)
                return new List<string>() { _xAxis, _yAxis };
            return null;
        }

        /// <summary>
        /// Leaves sCurrentVal unchanged, so the host keeps whatever value it passed in.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
        }

        /// <summary>
        /// The value passed in is not stored or applied.
        /// </summary>
        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
        }     

        #endregion WindowAttributes

        /// <summary>
        /// An observable collection, so a grid bound to it updates as entries are added or cleared.
        /// </summary>
        private ObservableCollection<Selected_variablelist> obCollection_SelVars { get; } = new ObservableCollection<Selected_variablelist>();

        /// <summary>
        /// Each Variablelist entry is read for its VariablesName and childnode count by
        /// AllParentVariablesNamesList.
        /// </summary>
        public List<Variablelist> entire_variableList = new List<Variablelist>();

        /// <summary>
        /// Indexes _phaseRadBtnList directly, so the list must already hold at least four buttons
        /// for "Vapor-Liquid-Liquid" and three for "Vapor-Liquid-FreeWater". Every button is
        /// disabled first, so a previous call's state does not carry over.
        /// </summary>
        private void SetPhaseRadBtns(string ValidPhases)
        {
            // Valid phase names that match no case fall to the default branch and enable only the
            // first two buttons.
            _phaseRadBtnList.ForEach(radBtn => radBtn.IsEnabled = false);
            switch (ValidPhases)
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
                case "Liquid-Only":
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
                default:
                    _phaseRadBtnList[0].IsEnabled = true;
                    _phaseRadBtnList[1].IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Returns the NSTAGE input of the node, or 0 when no CxsNode is set or the value is
        /// missing.
        /// </summary>
        private int GetNStage()
        {
            int nStage = 0;
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.NSTAGE";
                // The value is fetched once for the null test and again for the int cast.
                if (cxsCase.BatchGet(path, "value") != null)
                {
                    nStage = (int)cxsCase.BatchGet(path, "value");
                }
            }
            return nStage;
        }

        /// <summary>
        /// Removes the listed path prefixes to leave the bare ID. For example,
        /// "Top.appModelV8.Blocks.B1" becomes "Blocks.B1", then "B1". Any exception is swallowed,
        /// so the result stays "" if the node is absent or the work fails.
        /// </summary>
        private string GetBlockID()
        {
            string sBlockID = "";
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                CxsCase cxsCase = node.Case;
                string path = node.Path;
                // A trailing dot is trimmed after the prefixes are removed so the ID does not end
                // with a separator.
                try
                {
                    // Replace removes each prefix wherever it occurs in the path, not only at the
                    // start, and works in list order.
                    List<string> paths = new List<string>();
                    paths.Add("Top.appModelV8.");
                    paths.Add("Blocks.");
                    paths.Add("Data.");
                    paths.Add("Controllers.");
                    foreach (string pth in paths)
                    {
                        path = path.Replace(pth, "");
                    }
                    sBlockID = path.TrimEnd(new char[] { '.' });
                }
                catch
                {
                }
            }
            return sBlockID;
        }

        /// <summary>
        /// Resets the dialog for a new use: it selects the pot tree item and loads the grid,
        /// empties the selected-variable grid and disables Done. It then enables the phase buttons
        /// that VALIDPHASES allows.
        /// </summary>
        private void InitDialogSettings()
        {
            // The selection is set just before it is tested, so the grid load runs unless the
            // control refuses the selection.
            PotTVI.IsSelected = true;
            if (PotTVI.IsSelected)
            {
                LoadVariablestoGridControl();
            }

            // Clears the backing collection before detaching ItemsSource, so no selection from an
            // earlier use carries over.
            if (SelectedVariablesDataGrid.ItemsSource != null)
            {
                if (obCollection_SelVars.Count > 0) obCollection_SelVars.Clear();
                SelectedVariablesDataGrid.ItemsSource = null;
            }

            if (DoneButton.IsEnabled)
                DoneButton.IsEnabled = false;

            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                string val;
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.VALIDPHASES";
                // When VALIDPHASES has no value, SetPhaseRadBtns is not called and the buttons
                // keep their previous state.
                if (cxsCase.BatchGet(path, "value") != null)
                {
                    val = (string)cxsCase.BatchGet(path, "value");

                    // An unknown code stays "", which reaches SetPhaseRadBtns' default branch and
                    // enables buttons 0 and 1.
                    string validPhase = "";
                    if (sDicValidPhases.ContainsKey(val))
                    {
                        validPhase = sDicValidPhases[val];
                    }
                    SetPhaseRadBtns(validPhase);
                }
            }
        }

        /// <summary>
        /// Uses the same VALIDPHASES lookup as InitDialogSettings, but passes the phase name to
        /// CollapseRows_gcValidPhases with the given table instead of setting radio buttons.
        /// </summary>
        private void getValidPhases_selection(DataTable allVariables_table)
        {
            CxsNode node = _nodeCxs as CxsNode;
            if (node != null)
            {
                string val;
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.VALIDPHASES";
                if (cxsCase.BatchGet(path, "value") != null)
                {
                    val = (string)cxsCase.BatchGet(path, "value");

                    string validPhase = "";
                    if (sDicValidPhases.ContainsKey(val))
                    {
                        validPhase = sDicValidPhases[val];
                    }
                    CollapseRows_gcValidPhases(validPhase, allVariables_table);
                }
            }
        }

        /// <summary>
        /// Reads the jacket heating option XH_OPT and hides grid rows that do not apply to it. For
        /// example, "MASS-BR" maps to "MASS BOILUP RATE" and hides all five medium, steam and
        /// recirculation rows.
        /// </summary>
        private void getEXHXHeatingOption(DataTable allVariables_table)
        {
            CxsNode node = _nodeCxs as CxsNode;
            string strHeatingOption = null;
            if (node != null)
            {
                string val;
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.XH_OPT";
                // Nothing is hidden when the node or value is missing, so the table keeps its
                // current visibility.
                if (cxsCase?.BatchGet(path, "value") != null)
                {
                    val = (string)cxsCase.BatchGet(path, "value");

                    // Set to "" only after the value is known, so the handler never receives null
                    // from here.
                    strHeatingOption = "";

                    if (strDic_JktHeating_options.ContainsKey(val))
                    {
                        strHeatingOption = strDic_JktHeating_options[val];
                    }
                    CollapseRows_gcEXHXHtngOptions(strHeatingOption, allVariables_table);
                }
            }
        }
        /// <summary>
        /// Rows are matched by the exact text of Tag.ToString(), parentheses included. Each named
        /// case only collapses rows, so rows hidden by an earlier call stay hidden; only the
        /// default branch makes them visible again.
        /// </summary>
        private void CollapseRows_gcEXHXHtngOptions(string heatingOption, DataTable allVariables_table)
        {
            // Index of the last row; each loop runs from 0 to this value inclusive.
            int lastRowCount = allVariables_table.Rows.Count - 1;

            switch (heatingOption)
            {
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "LMTD":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                // Steam heating reads XH_STEAMLIMT to choose what to hide. "HEAT" keeps the steam
                // mass flow row, while "DUTY" hides it along with the three medium rows.
                case "STEAM HEATING":
                    CxsNode node = _nodeCxs as CxsNode;
                    string steamLimit = null;
                    CxsCase cxsCase = node.Case;
                    string path = node.Path + ".Input.XH_STEAMLIMT";
                    if (cxsCase?.BatchGet(path, "value") != null)
                    {
                        steamLimit = (string)cxsCase.BatchGet(path, "value");
                    }

                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        // XH_STEAMLIMT is read once before the loop; when it is neither "HEAT" nor
                        // "DUTY", or missing, no row is collapsed for steam heating.
                        if (steamLimit == "HEAT")
                        {
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            }
                        }
                        else if (steamLimit == "DUTY")
                        {
                            if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                            {
                                allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    break;
                // Specified duty hides all four medium and steam rows but keeps the recirculation
                // row, unlike the boilup and fraction cases below.
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                // These three options share one branch that hides five rows, adding recirculation
                // rate to the specified-duty set.
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)" || allVariables_table.Rows[i].Tag.ToString() == "(Recirculation rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                default:
                    // The default branch runs to the last row (i <= lastRowCount), so any row
                    // collapsed earlier is made visible again.
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        /// <summary>
        /// Same flow as the heating reader but for XC_OPT, using the cooling dictionary and
        /// CollapseRows_gcXCOptions.
        /// </summary>
        private void getEXHXCoolingOption(DataTable allVariables_table)
        {
            CxsNode node = _nodeCxs as CxsNode;
            string strCoolingOption = null;
            if (node != null)
            {
                string val;
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.XC_OPT";
                if (cxsCase?.BatchGet(path, "value") != null)
                {
                    val = (string)cxsCase.BatchGet(path, "value");
                    // Codes other than DUTY, TEMP or LMTD stay "", so the handler resets every row
                    // to visible.
                    strCoolingOption = "";
                    if (strDic_JktCooling_options.ContainsKey(val))
                    {
                        strCoolingOption = strDic_JktCooling_options[val];
                    }

                    CollapseRows_gcXCOptions(strCoolingOption, allVariables_table);
                }
            }
        }

        /// <summary>
        /// The cooling counterpart of the heating handler. Here LMTD hides only the medium
        /// temperature row, and specified medium temperature hides two rows.
        /// </summary>
        private void CollapseRows_gcXCOptions(string coolingOption, DataTable allVariables_table)
        {
            int lastRowCount = allVariables_table.Rows.Count - 1;

            switch (coolingOption)
            {
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "LMTD":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)" || allVariables_table.Rows[i].Tag.ToString() == "(Recirculation rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                default:
                    // As in the heating handler, every row, the final one included, is reset to
                    // Visible.
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the coil cooling option CC_OPT and applies it to the table with the cooling
        /// dictionary shared with the jacket reader.
        /// </summary>
        private void getCoilsCoolingOption(DataTable allVariables_table)
        {
            CxsNode node = _nodeCxs as CxsNode;
            string strCoolingOption = null;
            if (node != null)
            {
                string val;
                CxsCase cxsCase = node.Case;
                string path = node.Path + ".Input.CC_OPT";
                if (cxsCase?.BatchGet(path, "value") != null)
                {
                    val = (string)cxsCase.BatchGet(path, "value");
                    strCoolingOption = "";
                    if (strDic_JktCooling_options.ContainsKey(val))
                    {
                        strCoolingOption = strDic_JktCooling_options[val];
                    }

                    CollapseRows_gcCCOptions(strCoolingOption, allVariables_table);
                }
            }
        }

        /// <summary>
        /// Matches the jacket cooling handler case for case; only the option source, CC_OPT instead
        /// of XC_OPT, differs.
        /// </summary>
        private void CollapseRows_gcCCOptions(string coolingOption, DataTable allVariables_table)
        {
            int lastRowCount = allVariables_table.Rows.Count - 1;

            switch (coolingOption)
            {
                // Specified medium temperature keeps the medium temperature row visible and hides
                // the mass flow and inlet temperature rows.
                case "SPECIFIED MEDIUM TEMPERATURE":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "LMTD":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "SPECIFIED DUTY":
                    for (int i = 0; i <= lastRowCount; i++)
                    {

                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                case "MASS BOILUP RATE":
                case "MOLE BOILUP RATE":
                case "FRACTION VAPORIZED":
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        if (allVariables_table.Rows[i].Tag.ToString() == "(Medium temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium mass flow rate)" || allVariables_table.Rows[i].Tag.ToString() == "(Medium inlet temperature)" || allVariables_table.Rows[i].Tag.ToString() == "(Steam mass flow)" || allVariables_table.Rows[i].Tag.ToString() == "(Recirculation rate)")
                        {
                            allVariables_table.Rows[i].Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                default:
                    // Rows 0 to Count-1 are reset; with zero rows lastRowCount is -1 and the loop
                    // does not run.
                    for (int i = 0; i <= lastRowCount; i++)
                    {
                        allVariables_table.Rows[i].Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
    }
}
