/*
 * Provides a ribbon plot wizard that draws a temperature-versus-time profile for a batch block in
 * the host application's plot framework. The host first calls Context with a tree node and a
 * wizard plot. Context captures a dynamic control context and the variable profile service, and it
 * rejects null input or an unconverged run through ierror. Ribbon fields for the temperature and
 * time units, and for the time order and time axis, are answered by the FieldData and FieldStyle
 * methods; the style fields write straight to the plot's axis flags. The OK command runs
 * UpdateWizardData, which samples one temperature profile, fills the plot, stores the unit choices
 * and a checkbox config string, and then closes the form; that string round-trips through
 * Get/SetConfigData and Context.
 */
namespace WpfPLBatchSep
{
    /// <summary>
    /// Interaction logic for TemperatureTime.xaml
    /// </summary>
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using AspenTech.AspenPlus.Happ;
    using AspenTech.AspenPlus.Infrastructure;
    using AspenTech.AspenPlus.Localization.WpfPlotWizards;
    using WpfPlotwizard;

    [ProgId("WpfPLBatchSep.TemperatureTime")]
    public partial class TemperatureTime : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
    {
        /// <summary>
        /// Static, so every instance shares these command objects, while each instance binds its
        /// own handlers in the constructor.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

        /// <summary>
        /// Set by Context; the field and update methods dereference it and its Application.Tree, so
        /// Context has to run before them.
        /// </summary>
        private IHNode _context;
        private IHWizardPlot _wizardPlot;
        /// <summary>
        /// Dynamic: the first attribute value of the "Data" child node, with DynConverged,
        /// CurrentTime, BlockID and Pot.T resolved at runtime.
        /// </summary>
        private dynamic _mvarControlContext;
        private dynamic _host;
        /// <summary>
        /// Obtained from the host under "ASCVariableProfile" and left null when ExportHost is null;
        /// UpdateWizardData calls GetProfileByName on it.
        /// </summary>
        private dynamic _varProfService;
        private string _plotName;
        private object _nodeCxs;
        private PlotwizardHelper _help = new PlotwizardHelper();
        private System.Drawing.Image _imgBitmap;
        private bool _bHasInputDialog;
        private string[] _VarNames;
        /// <summary>
        /// Checkbox list whose positions are the indices written by SaveConfigValue and read back
        /// by RestoreConfigValue and CanExecuteOKCommand.
        /// </summary>
        private List<CheckBox> _chkArr;
        /// <summary>
        /// Empty means no unit chosen through SetFieldData; UpdateWizardData then falls back to the
        /// current units of Pot.T.
        /// </summary>
        private string _currentTempUnit = String.Empty;
        private string _currentTimeUnit = String.Empty;
        /// <summary>
        /// Holds text such as "temperature=0,2;tempEnable=0,1,2;" in the format written by
        /// SaveConfigValue.
        /// </summary>
        private string _currentConfigValue = String.Empty;
        private string _uniqueId = WpfPLBatchSepResources.TemperatureTime_ID;
        /// <summary>
        /// Field names coming from the ribbon are matched against these resource strings with
        /// CompareTo(...) == 0, which is a culture-sensitive comparison.
        /// </summary>
        private readonly string _tempUnitFieldId = WpfPLBatchSepResources.Temperature;
        private readonly string _timeUnitFieldId = WpfPLBatchSepResources.Time;
        private readonly string _timeOnFieldId = WpfPLBatchSepResources.Time_on;
        private readonly string _timeOrderFieldId = WpfPLBatchSepResources.Time_order;
        private readonly string _yAxis = WpfPLBatchSepResources.Y_axis;
        private readonly string _xAxis = WpfPLBatchSepResources.X_axis;
        private readonly string _ascending = WpfPLBatchSepResources.Ascending;
        private readonly string _descending = WpfPLBatchSepResources.Descending;

        /// <summary>
        /// InitializeComponent runs first so the XAML elements exist before SetVariables,
        /// SetControls and the command bindings.
        /// </summary>
        public TemperatureTime()
        {
            this.InitializeComponent();
            this.SetVariables();
            this.SetControls();

            this._bHasInputDialog = false;
            if (this._imgBitmap == null)
            {
                // The manifest resource name has to match the embedded icon's namespace-qualified
                // path exactly.
                Stream istreamBitmap = Assembly.GetExecutingAssembly().GetManifestResourceStream("WpfPLBatchSep.Images.temp.ico");
                this._imgBitmap = System.Drawing.Image.FromStream(istreamBitmap);
            }
            // CanExecuteOKCommand decides whether OK is enabled; Cancel has no CanExecute handler,
            // so it is always available.
            var okBinding = new CommandBinding(OKCommand, this.ExecuteOKCommand, this.CanExecuteOKCommand);
            this.CommandBindings.Add(okBinding);
            var cancelBinding = new CommandBinding(CancelCommand, this.ExecuteCancelCommand);
            this.CommandBindings.Add(cancelBinding);
        }

        public void SetCaption(ref string caption)
        {
            caption = WpfPLBatchSepResources.Temperature;
        }

        public void SetDefaultHeight(ref double defaultHeight)
        {
            defaultHeight = 380;
        }

        public void SetDefaultWidth(ref double defaultWidth)
        {
            defaultWidth = 300;
        }

        /// <summary>
        /// The minimum size equals the default size of 380 by 300, so the window can grow but
        /// cannot shrink below where it opens.
        /// </summary>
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
                return WpfPLBatchSepResources.TooltipContentForRibbonItem_Temperature;
            }
        }

        public string TooltipHeaderForRibbonItem
        {
            get
            {
                return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_Temperature;
            }
        }

        /// <summary>
        /// Starts as the TemperatureTime_ID resource value, but the host can overwrite it through
        /// the setter.
        /// </summary>
        string IRibbonPlotWizardType.TagID
        {
            get
            {
                return this._uniqueId;
            }
            set
            {
                this._uniqueId = value;
            }
        }

        string IRibbonPlotWizardType.Name
        {
            get
            {
                return this._plotName;
            }
            set
            {
                this._plotName = value;
            }
        }

        object IRibbonPlotWizardType.WizardPlot
        {
            get
            {
                return this._wizardPlot;
            }
            set
            {
                // The `as` cast stores null for any value that is not an IHWizardPlot.
                this._wizardPlot = value as IHWizardPlot;
            }
        }

        object IRibbonPlotWizardType.CxsNode
        {
            get
            {
                return this._nodeCxs;
            }
            set
            {
                this._nodeCxs = value;
            }
        }

        System.Drawing.Image IRibbonPlotWizardType.ImageIcon
        {
            get
            {
                return this._imgBitmap;
            }
        }

        bool IRibbonPlotWizardType.HasInputDialog
        {
            get
            {
                return this._bHasInputDialog;
            }
        }

        string IRibbonPlotWizardType.HelpFile
        {
            get
            {
                return this._help.GetHelpFileName();
            }
        }

        long IRibbonPlotWizardType.HelpID
        {
            get
            {
                return this._help.GetHelpID();
            }
        }

        /// <summary>
        /// Data fields are the two unit selectors; the style fields listed below are time order and
        /// time-axis placement.
        /// </summary>
        List<string> IRibbonPlotWizardType.SupportedDataFields
        {
            get
            {
                return new List<string>() { this._tempUnitFieldId, this._timeUnitFieldId };
            }
        }

        List<string> IRibbonPlotWizardType.SupportedStyleFields
        {
            get
            {
                return new List<string>() { this._timeOrderFieldId, this._timeOnFieldId };
            }
        }

        /// <summary>
        /// The unit option lists are filled by the helper from the application tree and current
        /// plot; an unrecognised field name gets null.
        /// </summary>
        List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
        {
            if (sFieldName.CompareTo(this._tempUnitFieldId) == 0)
            {
                List<string> list = new List<string>();
                this._help.LoadUnitsList(this._context.Application.Tree, this._wizardPlot, list);
                return list;
            }
            else if (sFieldName.CompareTo(this._timeUnitFieldId) == 0)
            {
                List<string> list = new List<string>();
                this._help.LoadXUnitsList(this._context.Application.Tree, this._wizardPlot, list);
                return list;
            }
            else if (sFieldName.CompareTo(this._timeOrderFieldId) == 0)
            {
                return new List<string>() { this._ascending, this._descending };
            }

            else if (sFieldName.CompareTo(this._timeOnFieldId) == 0)
            {
                return new List<string>() { this._xAxis, this._yAxis };
            }
            return null;
        }

        /// <summary>
        /// Only the two unit fields are answered; any other name leaves sCurrentVal as the caller
        /// passed it.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
        {
            if (sFieldName.CompareTo(this._tempUnitFieldId) == 0)
            {
                sCurrentVal = this._help.GetUnitString(this._context.Application.Tree, this._wizardPlot);
            }
            else if (sFieldName.CompareTo(this._timeUnitFieldId) == 0)
            {
                sCurrentVal = this._help.GetXUnitString(this._context.Application.Tree, this._wizardPlot);
            }
        }

        /// <summary>
        /// The unit choice is only stored here; it takes effect when UpdateWizardData hands it to
        /// the helper's Save*UnitsComboText calls.
        /// </summary>
        void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
        {
            if (sFieldName.CompareTo(this._tempUnitFieldId) == 0)
            {
                this._currentTempUnit = sValue;
            }
            else if (sFieldName.CompareTo(this._timeUnitFieldId) == 0)
            {
                this._currentTimeUnit = sValue;
            }
        }

        void IRibbonPlotWizardType.ShowInputDialog()
        { 
        }

        /// <summary>
        /// The four known fields are shown as combo boxes; any other name falls back to a ribbon
        /// button.
        /// </summary>
        RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
        {
            if (sField.CompareTo(this._tempUnitFieldId) == 0 ||
            sField.CompareTo(this._timeUnitFieldId) == 0 ||
            sField.CompareTo(this._timeOnFieldId) == 0 ||
            sField.CompareTo(this._timeOrderFieldId) == 0) 
            {
                return RibbonControlType.ComboBox;
            }
            else
            {
                return RibbonControlType.ButtonRibbonBox;
            }
        }

        /// <summary>
        /// Reads the live plot flags: ReverseXAxis true reports Descending, and SwapAxises true
        /// reports that time is on the Y axis.
        /// </summary>
        void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
        { 
            if (sFieldName.CompareTo(this._timeOrderFieldId) == 0) 
            {
                if(((IHPlotVal)this._wizardPlot.PlotVal).ReverseXAxis) 
                {
                    sCurrentVal = this._descending;
                }
                else 
                {
                    sCurrentVal = this._ascending;
                }
            }
            else if (sFieldName.CompareTo(this._timeOnFieldId) == 0) 
            {
                if (((IHPlotVal)this._wizardPlot.PlotVal).SwapAxises) 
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
        /// Only an exact match to the Ascending string clears ReverseXAxis, and any other value
        /// sets it; likewise only the Y-axis string sets SwapAxises. For example, "Descending"
        /// gives ReverseXAxis = true.
        /// </summary>
        void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
        { 
            if (sFieldName.CompareTo(this._timeOrderFieldId) == 0) 
            {
                if (sValue.CompareTo(this._ascending) == 0) 
                {
                    ((IHPlotVal)this._wizardPlot.PlotVal).ReverseXAxis = false;
                }
                else 
                {
                    ((IHPlotVal)this._wizardPlot.PlotVal).ReverseXAxis = true;
                }
            }
            else if (sFieldName.CompareTo(this._timeOnFieldId) == 0) 
            {
                if (sValue.CompareTo(this._yAxis) == 0) 
                {
                    ((IHPlotVal)this._wizardPlot.PlotVal).SwapAxises = true;
                }
                else 
                {
                    ((IHPlotVal)this._wizardPlot.PlotVal).SwapAxises = false;
                }
            }
        }

        void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
        {
            sConfigValue = this._currentConfigValue;
        }

        void IRibbonPlotWizardType.SetConfigData(string sValue)
        {
            this._currentConfigValue = sValue;
        }

        public bool CheckDataOnly { get; set; }

        /// <summary>
        /// Failure is reported by setting ierror to 1; on success ierror is left at whatever value
        /// the caller passed in.
        /// </summary>
        void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
        {
            if (HWizardPlot == null || HNode == null)
            {
                ierror = 1;
                return;
            }
            
            this._context = HNode as IHNode;
            this._wizardPlot = HWizardPlot as IHWizardPlot;
            // Takes the first attribute value of the "Data" node as the control context;
            // everything below reads it dynamically.
            this._mvarControlContext = this._context.FindNode("Data").AttributeValue[0];
            this._host = this._mvarControlContext.ExportHost;
            if (this._host != null)
            {
                this._varProfService = this._host.GetService("ASCVariableProfile");
            }

            // When the run has not converged, the method returns before restoring config or
            // clearing the plot's dependent variables.
            if (!this._mvarControlContext.DynConverged.value)
            {
                ierror = 1;
                return;
            }
            // The saved checkbox state is reapplied before the dependent variables are cleared.
            if (!string.IsNullOrEmpty(this._currentConfigValue))
            {
                this.RestoreConfigValue(this._currentConfigValue);
            }
            this._wizardPlot.RemoveAllDependentVariable();
        }

        /// <summary>
        /// Samples the temperature profile over ten equal intervals. For example, CurrentTime = 5.0
        /// gives step = 0.5, a profile request from 0 to 5 in steps of 0.5, and X values 0, 0.5,
        /// 1.0 and so on.
        /// </summary>
        public void UpdateWizardData()
        {
            int i = 0;
            int varIndex = 0;
            int iterNum = 10;
            double[] vars = new double[iterNum];
            double val;   
            double step;
            double range;
            string unit;
            dynamic profile;

            this._wizardPlot.RemoveAllDependentVariable();
            // Without a chosen unit, the current units of the pot temperature are used and are
            // saved as the combo text further down.
            if (this._currentTempUnit == "")
            {
                this._currentTempUnit = this._mvarControlContext.Pot.T.Units("CurrentUnits");
            }
            
            iterNum = 10;
            range = this._mvarControlContext.CurrentTime.value;
            step = range / iterNum;
            string blockID = this._mvarControlContext.BlockID.value;

            // Declares three Y variables, one X variable and ten points; series index 0 is filled
            // below and labelled "Temperature".
            this._wizardPlot.RemoveAllDependentVariable();
            ((IHPlotVal)this._wizardPlot.PlotVal).NVariables = 3;
            ((IHPlotVal)this._wizardPlot.PlotVal).NXVariables = 1;
            ((IHPlotVal)this._wizardPlot.PlotVal).NPoints = iterNum;
            
            
            i = 0;
            // The profile is requested by name: the block ID followed by ".T(2)".
            unit = blockID + ".T(2)";
            profile = this._varProfService.GetProfileByName(unit, 0.0, range, step);
            foreach (double item in profile)
            {                
                // X is derived from the loop index times step, not from the profile itself, so
                // each returned value is placed at i * step.
                val = i * step;
                ((IHPlotVal)this._wizardPlot.PlotVal).set_XData(0, i, 0, val);
                ((IHPlotVal)this._wizardPlot.PlotVal).set_YData(varIndex, i, 0, item);
                i = i + 1;
            }
            ((IHPlotVal)this._wizardPlot.PlotVal).set_Label(varIndex, "Temperature");
            varIndex = varIndex + 1;

            // Persists both unit selections on the plot; the time unit is passed even if it is
            // still empty.
            this._help.SaveUnitsComboText(this._context.Application.Tree, this._wizardPlot, this._currentTempUnit);
            this._help.SaveXUnitsComboText(this._context.Application.Tree, this._wizardPlot, this._currentTimeUnit);
            // Stored so that the next Context call can restore the checkbox state through
            // RestoreConfigValue.
            this._currentConfigValue = this.SaveConfigValue();
        }

        /// <summary>
        /// Copies each enumerated profile value into val in order; val must be at least as long as
        /// the profile, or the indexing throws.
        /// </summary>
        private void UpdateLocVar(dynamic ACMProf, double[] val)
        {
            int i = 0;
            foreach (dynamic item in ACMProf)
            {
                val[i] = (double)item;
                i += 1;
            }
        }

        private void ExecuteOKCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The plot data is written before the form closes so the host sees the filled plot.
            this.UpdateWizardData();
            this._help.CloseForm(this, true);
        }

        /// <summary>
        /// OK is enabled once any enabled checkbox is checked; the loop stops at the first such
        /// box, so checkedCnt ends as 0 or 1.
        /// </summary>
        private void CanExecuteOKCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            int i;
            int checkedCnt = 0;

            for (i = 0; i < this._chkArr.Count(); i++)
            {
                if (this._chkArr[i].IsEnabled)
                {
                    // IsChecked.Value throws if an enabled box is in the indeterminate (null)
                    // state.
                    if (this._chkArr[i].IsChecked.Value)
                    {
                        checkedCnt += 1;
                        break;
                    }
                }
            }

            e.CanExecute = checkedCnt != 0;
        }

        private void ExecuteCancelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this._help.CloseForm(this, false);
        }

        private void SetVariables()
        {
            // Three variable paths relative to the control context: pot, condenser and first drum
            // temperature.
            this._VarNames = new string[3] { "Pot.T", "Condenser.T", "Drum(1).T" };
        }

        private void SetControls()
        {
        }

        /// <summary>
        /// Writes the checked indices, then the enabled indices. For example, boxes 0 and 2 checked
        /// with all three enabled give "temperature=0,2;tempEnable=0,1,2;".
        /// </summary>
        private string SaveConfigValue()
        {
            string retVal = String.Empty;
            int i;
            int j;
            StringBuilder sb = new StringBuilder();

            j = 0;
            sb.Append("temperature=");

            for (i = 0; i < this._chkArr.Count(); i++)
            {
                // Comparing with `== true` treats a null IsChecked as unchecked instead of
                // throwing.
                if (this._chkArr[i].IsChecked == true)
                {
                    if (j > 0) 
                    {
                        sb.Append(",");
                    }
                    sb.Append(i.ToString());
                    j += 1;
                }
            }
            sb.Append(";");
            j = 0;
            sb.Append("tempEnable=");
            for (i = 0; i < this._chkArr.Count(); i++)
            {
                if (this._chkArr[i].IsEnabled)
                {
                    if (j > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(i.ToString());
                    j += 1;
                }
            }
            sb.Append(";");

            return sb.ToString();
        }

        /// <summary>
        /// Splits on ';' and reads only the first two segments, taking the text after '=' as a
        /// comma-separated index list. It only sets boxes checked or enabled and never clears any.
        /// </summary>
        private void RestoreConfigValue(string ConfigString)
        {
            string[] keys = ConfigString.Split(';');
            int n = 0;
            // With no index after '=' (for example "temperature=;"), Split yields one empty string
            // and Convert.ToInt16 throws FormatException.
            foreach (string i in keys[n].Substring(keys[n].IndexOf('=') + 1).Split(','))
            {
                // Indices are parsed as Int16, and one beyond the checkbox count throws
                // ArgumentOutOfRangeException.
                this._chkArr[(int)Convert.ToInt16(i)].IsChecked = true;
            }
            n += 1;
            // The second segment is the tempEnable list, which re-enables the boxes at those
            // indices.
            foreach (string i in keys[n].Substring(keys[n].IndexOf('=') + 1).Split(','))
            {
                this._chkArr[(int)Convert.ToInt16(i)].IsEnabled = true;
            }
        }
    }

}
