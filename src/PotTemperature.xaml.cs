/*
 * Describes a pot temperature versus time plot for one block to a ribbon plot wizard host, as a
 * WPF user control that implements both wizard interfaces. The host passes in its node, wizard
 * plot and block node through the interface properties and Context. GetNStage reads the stage
 * count from the block's case, and GetBlockID reduces the node path to a block name. Context and
 * GetConfigData turn these into a '!'-separated string of "Key:$value" pairs kept in
 * _currentConfigValue, which SetConfigData may also overwrite. Among the field members, only the
 * temperature and time unit fields are handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;
using WpfPlotwizard;
using Bitmap = System.Drawing.Bitmap;
using Image = System.Drawing.Image;

namespace WpfPLBatchSep
{
	[ProgId("WpfPLBatchSep.PotTemperature")]
	public partial class PotTemperature : UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
	{
		private IHNode _context;
		private IHWizardPlot _wizardPlot;
		/// <summary>
		/// Members are resolved at run time. While it is null, FieldDataOptionList returns null and
		/// GetFieldData reports an empty current unit.
		/// </summary>
		private dynamic _mvarControlContext;
		private string _plotName;
		/// <summary>
		/// Used by GetNStage and GetBlockID only when it holds a CxsNode; otherwise they fall back
		/// to 0 and "".
		/// </summary>
		private object _nodeCxs;
		private Image _imgBitmap;
		private bool _bHasInputDialog;
		private string[] _VarNames;
		private bool _bCheckDataOnly;
		private PlotwizardHelper _help = new PlotwizardHelper();
		/// <summary>
		/// The unit fields are filled only by SetFieldData. _currentConfigValue holds the last
		/// built or host-supplied configuration string.
		/// </summary>
		private string _currentTempUnit = string.Empty;
		private string _currentTimeUnit = string.Empty;
		private string _currentConfigValue = string.Empty;
		private string sTimePlot = "TimePlot";
		private string _sTitle = string.Empty;
		private string _sYAxisName = string.Empty;
		/// <summary>
		/// Starts from the resource value but can be replaced by the host through TagID.
		/// </summary>
		private string _uniqueId = WpfPLBatchSepResources.PotTemperature_ID;
		private readonly string _tempUnitFieldId = WpfPLBatchSepResources.Temperature;
		private readonly string _timeUnitFieldId = WpfPLBatchSepResources.Time;

		public PotTemperature()
		{
			InitializeComponent();
			_bHasInputDialog = false;
			_currentConfigValue = string.Empty;
			SetVariables();
			// _imgBitmap has no initializer, so the icon is loaded on every construction. If the
			// embedded resource name does not match, GetManifestResourceStream returns null and
			// creating the Bitmap fails.
			if (_imgBitmap == null)
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("WpfPLBatchSep.Images.temp.ico");
				_imgBitmap = new Bitmap(manifestResourceStream);
			}
		}

		public void SetCaption(ref string caption)
		{
			caption = WpfPLBatchSepResources.PotTemperature;
		}

		/// <summary>
		/// The default and minimum sizes are equal, so the control opens at its smallest allowed
		/// size of 300 wide by 380 high.
		/// </summary>
		public void SetDefaultHeight(ref double defaultHeight)
		{
			defaultHeight = 380.0;
		}

		public void SetDefaultWidth(ref double defaultWidth)
		{
			defaultWidth = 300.0;
		}

		public void SetMinHeight(ref double minHeight)
		{
			minHeight = 380.0;
		}

		public void SetMinWidth(ref double minWidth)
		{
			minWidth = 300.0;
		}

		public string TooltipContentForRibbonItem => WpfPLBatchSepResources.TooltipContentForRibbonItem_PotTemperature;

		public string TooltipHeaderForRibbonItem => WpfPLBatchSepResources.TooltipHeaderForRibbonItem_PotTemperature;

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

		Image IRibbonPlotWizardType.ImageIcon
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
		/// Returns a new empty list on each read.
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

		/// <summary>
		/// A null field name throws on CompareTo. Options are offered only for the temperature
		/// field, and only when a control context exists. Each valid unit is cast to string by the
		/// foreach.
		/// </summary>
		List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
		{
			if (sFieldName.CompareTo(_tempUnitFieldId) == 0 && _mvarControlContext != null)
			{
				List<string> units = new List<string>();
				IEnumerable validValues = _mvarControlContext.Pot.T.ValidValues("units");
				foreach (string unit in validValues)
				{
					units.Add(unit);
				}
				return units;
			}
			return null;
		}

		/// <summary>
		/// For any field other than temperature, sCurrentVal is left as the caller passed it.
		/// </summary>
		void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
		{
			if (sFieldName.CompareTo(_tempUnitFieldId) == 0)
			{
				if (_mvarControlContext != null)
				{
					sCurrentVal = _mvarControlContext.Pot.T.Units("CurrentUnits");
				}
				else
				{
					sCurrentVal = "";
				}
			}
		}

		/// <summary>
		/// Values are stored without validation, and unknown field names are ignored. The time unit
		/// can be set here even though GetFieldData never reports it.
		/// </summary>
		void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
		{
			if (sFieldName.CompareTo(_tempUnitFieldId) == 0)
			{
				_currentTempUnit = sValue;
			}
			else if (sFieldName.CompareTo(_timeUnitFieldId) == 0)
			{
				_currentTimeUnit = sValue;
			}
		}

		/// <summary>
		/// For a node path "Top.appModelV8.Blocks.B1", the value is read from
		/// "Top.appModelV8.Blocks.B1.Input.NSTAGE". BatchGet is called twice, and the unbox cast
		/// needs the result to be a boxed int.
		/// </summary>
		private int GetNStage()
		{
			int result = 0;
			if (_nodeCxs is CxsNode cxsNode)
			{
				CxsCase cxsCase = cxsNode.Case;
				string path = $"{cxsNode.Path}.Input.NSTAGE";
				if (cxsCase.BatchGet(path, "value") != null)
				{
					result = (int)cxsCase.BatchGet(path, "value");
				}
			}
			return result;
		}

		/// <summary>
		/// Replace removes each listed piece wherever it occurs, not only at the start, so
		/// "Top.appModelV8.Controllers.C2" gives "C2". Any exception is swallowed and "" is
		/// returned.
		/// </summary>
		private string GetBlockID()
		{
			string result = "";
			if (_nodeCxs is CxsNode cxsNode)
			{
				string path = cxsNode.Path;
				// Trims trailing dots after the prefixes are removed, so
				// "Top.appModelV8.Blocks.B1." becomes "B1".
				try
				{
					List<string> list = new List<string>();
					list.Add("Top.appModelV8.");
					list.Add("Blocks.");
					list.Add("Data.");
					list.Add("Controllers.");
					foreach (string item in list)
					{
						path = path.Replace(item, "");
					}
					result = path.TrimEnd('.');
				}
				catch
				{
				}
			}
			return result;
		}

		void IRibbonPlotWizardType.ShowInputDialog()
		{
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

		private void GetConfigString()
		{
			int nStage = GetNStage();
			string blockID = GetBlockID();
			_sYAxisName = WpfPLBatchSepResources.PotTemperature;
			_sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotTemperature;
			_sTitle = _sTitle.Replace("%ID%", blockID);
			// The plot title is the text after the first ':' in the tab title. With no colon,
			// IndexOf gives -1, so Substring(0) keeps the whole title.
			string title = _sTitle.Substring(_sTitle.IndexOf(':') + 1);
			string sConfig = "";
			// Pairs are joined by '!', and each key is separated from its value by ":$". Neither
			// character is escaped, so the block ID and titles must not contain them.
			sConfig = sConfig + "Type:$" + sTimePlot;
			sConfig += "!VarPaths:$T(*)";
			sConfig = sConfig + "!nStage:$" + nStage.ToString();
			sConfig = sConfig + "!PlotTitle:$" + title;
			sConfig = sConfig + "!YAxisNames:$" + _sYAxisName;
			sConfig = sConfig + "!BlockPath:$" + blockID;
			sConfig = sConfig + "!TabTitle:$" + _sTitle;
			// The value carries a multi-line XML block with CRLF and tabs, turning the title on
			// and the legend off.
			sConfig += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    <ShowLegend>false</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";
			_currentConfigValue = sConfig;
		}

		/// <summary>
		/// The string is rebuilt on every call, so a value given earlier to SetConfigData is
		/// replaced here.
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
			// If either argument is null, ierror is set to 1 and nothing changes. On success,
			// ierror is left untouched.
			if (HWizardPlot == null || HNode == null)
			{
				ierror = 1;
				return;
			}
			// The 'as' casts store null when the objects do not implement the expected interfaces.
			_context = HNode as IHNode;
			_wizardPlot = HWizardPlot as IHWizardPlot;
			_bHasInputDialog = false;
			int nStage = GetNStage();
			string blockID = GetBlockID();
			_sYAxisName = WpfPLBatchSepResources.PotTemperature;
			_sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.PotTemperature;
			_sTitle = _sTitle.Replace("%ID%", blockID);
			string sConfig = "";
			sConfig = sConfig + "Type:$" + sTimePlot;
			sConfig += "!VarPaths:$T(*)";
			sConfig = sConfig + "!nStage:$" + nStage.ToString();
			// Unlike GetConfigString, the plot title here is the bare resource text rather than
			// the part of the tab title after ':'.
			sConfig = sConfig + "!PlotTitle:$" + WpfPLBatchSepResources.PotTemperature;
			sConfig = sConfig + "!YAxisNames:$" + _sYAxisName;
			sConfig = sConfig + "!BlockPath:$" + blockID;
			sConfig = sConfig + "!TabTitle:$" + _sTitle;
			sConfig += "!PlotSettings:$<Scpc ShowMultipleYAxes=\"true\">\r\n\t                    <OtherSettings>\r\n\t\t                    <ShowTitle>true</ShowTitle>\r\n\t\t                    <ShowLegend>false</ShowLegend>\r\n\t                    </OtherSettings>\r\n                    </Scpc>";
			_currentConfigValue = sConfig;
		}

		public void UpdateWizardData()
		{
		}

		private void SetVariables()
		{
			// Lists the single variable name "T".
			_VarNames = new string[1] { "T" };
		}
	}
}
