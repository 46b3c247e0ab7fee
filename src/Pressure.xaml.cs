/*
 * Provides a WPF ribbon plot wizard that draws a pressure profile across the stages of a batch
 * separation block. The host fills Name, WizardPlot and CxsNode, then calls Context, which
 * captures the tree node, the block's control context and the wizard plot. The field methods offer
 * one data field, the pressure unit, and two style fields, stage order and stage axis; the style
 * fields map onto the plot's ReverseXAxis and SwapAxises flags. GetConfigData builds a
 * configuration string from the stage count and a block ID taken from the node path.
 * UpdateWizardData reads condenser, stage and pot pressures in the chosen unit into one plot
 * series. Context must run first, since the style methods and UpdateWizardData dereference the
 * plot and node it stores.
 */
using System.Windows;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;
using AspenTech.AspenPlus.Infrastructure;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenCxs;
using WpfPlotwizard;
using AspenTech.AspenPlus.Localization.WpfPlotWizards;

namespace WpfPLBatchSep
{
	[ProgIdAttribute("WpfPLBatchSep.Pressure")]
	public partial class Pressure : System.Windows.Controls.UserControl, IRibbonPlotWizardType, IPlotWizardTemplate
	{
		#region constructor
		/// <summary>
		/// Supplies the help file name and context ID, and stores the chosen unit text after each
		/// data update.
		/// </summary>
		PlotwizardHelper _help = new PlotwizardHelper();

		private IHNode _context = null;
		private IHWizardPlot _wizardPlot = null;
		/// <summary>
		/// Declared dynamic, so Pot.P, Condenser.P and stage(j) are resolved at run time and a
		/// wrong member name fails only when the call executes.
		/// </summary>
		private dynamic _mvarControlContext;
		private string _plotName;
		/// <summary>
		/// GetNStage and GetBlockID cast this to CxsNode and return 0 or an empty ID when it is not
		/// one.
		/// </summary>
		private object _nodeCxs = null;
		private System.Drawing.Image _imgBitmap = null;
		private bool _bHasInputDialog;
		private string[] _VarNames;
		private bool _bCheckDataOnly = false;
		/// <summary>
		/// Empty means no unit has been chosen yet; UpdateWizardData then takes the pot pressure's
		/// current units.
		/// </summary>
		private string _currentPresUnit = string.Empty;
		private string _currentConfigValue = string.Empty;
		private string sProfilePlot = "ProfilePlot";
		private string _sTitle = string.Empty;
		private string _sYAxisName = string.Empty;

		string _uniqueId = WpfPLBatchSepResources.Pressure_ID;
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

		/// <summary>
		/// These localized texts are the field names the host passes back, and each is matched with
		/// CompareTo, so a name must equal the resource text to be recognized.
		/// </summary>
		private readonly string _presUnitFieldId = WpfPLBatchSepResources.Pressure;
		private readonly string _stageOnFieldId = WpfPLBatchSepResources.Stage_number_on;
		private readonly string _stageOrderFieldId = WpfPLBatchSepResources.Stage_numbering_order;

		private readonly string _yAxis = WpfPLBatchSepResources.Y_axis;
		private readonly string _xAxis = WpfPLBatchSepResources.X_axis;

		/// <summary>
		/// These texts are both offered as options and compared back in SetFieldStyle.
		/// </summary>
		private readonly string _ascending = WpfPLBatchSepResources.Ascending;
		private readonly string _descending = WpfPLBatchSepResources.Descending;

		public Pressure()
		{
			this.InitializeComponent();

			_bHasInputDialog = false;
			if(_imgBitmap == null)
			{
				// get the executing assembly
				Assembly ourAssembly = Assembly.GetExecutingAssembly();
				// If this name matches no embedded resource, the stream is null and constructing
				// the Bitmap throws.
				Stream myStream = ourAssembly.GetManifestResourceStream("WpfPLBatchSep.Images.pres.ico");
				_imgBitmap = new Bitmap(myStream);
			}

			SetVariables();
		}

		#endregion

		public void SetCaption(ref string caption)
		{
			caption = WpfPLBatchSepResources.Pressure;
		}
		/// <summary>
		/// Default and minimum sizes are equal, so the panel opens at its smallest allowed size of
		/// 300 by 380.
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

		

		public string TooltipContentForRibbonItem
		{
			get { return WpfPLBatchSepResources.TooltipContentForRibbonItem_Pressure; }
		}

		public string TooltipHeaderForRibbonItem
		{
			get { return WpfPLBatchSepResources.TooltipHeaderForRibbonItem_Pressure; }
		}

		#region interface IFUPlotWizards

		string IRibbonPlotWizardType.Name
		{
			get { return _plotName; }
			set { _plotName = value; }
		}

		object IRibbonPlotWizardType.WizardPlot
		{
			get { return _wizardPlot; }
			set { _wizardPlot = value as IHWizardPlot; }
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

		// local custom help file , which is stored in the customization directory
		string IRibbonPlotWizardType.HelpFile
		{
			get
			{
				return _help.GetHelpFileName();
			}
		}

		// local custom help file context id
		long IRibbonPlotWizardType.HelpID
		{
			get
			{
				return _help.GetHelpID();
			}
		}

		List<string> IRibbonPlotWizardType.SupportedDataFields
		{
			get { return new List<string>{_presUnitFieldId}; }
		}

		List<string> IRibbonPlotWizardType.SupportedStyleFields
		{
			get { return new List<string> { _stageOrderFieldId, _stageOnFieldId}; }
		}

		/// <summary>
		/// Unknown field names, and the unit field before Context has set the control context, give
		/// null rather than an empty list.
		/// </summary>
		List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
		{
			if (sFieldName.CompareTo(_presUnitFieldId) == 0)
			{
				var units = new List<string>();

				if (_mvarControlContext != null)
				{
					// The units come from the pot pressure; UpdateWizardData reads the condenser
					// and stage pressures with the same unit string.
					var validValues = _mvarControlContext.Pot.P.ValidValues("units");
					foreach (string validValue in validValues)
						units.Add(validValue);

					return units;
				}

				return null;
			}
			else if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
			{
                    var options = new List<string>();
                    options.Add(_ascending);
                    options.Add(_descending);
                    return options;
			}
			else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
			{
                    var options = new List<string>();
                    options.Add(_xAxis);
                    options.Add(_yAxis);
                    return options;
			}

			return null;
		}

		/// <summary>
		/// Only the unit field is reported; for any other field, sCurrentVal keeps the value passed
		/// in.
		/// </summary>
		void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
		{
			if (sFieldName.CompareTo(_presUnitFieldId) == 0)
			{
				if (_mvarControlContext != null)
				{
					sCurrentVal = _mvarControlContext.Pot.P.Units("CurrentUnits");
				}
				else
				{
					sCurrentVal = "";
				}
			}
		}

		/// <summary>
		/// Only stores the unit; the plot changes on the next UpdateWizardData.
		/// </summary>
		void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
		{
			if (sFieldName.CompareTo(_presUnitFieldId) == 0)
			{
				_currentPresUnit = sValue;
			}
		}

		/// <summary>
		/// Reads Input.NSTAGE under the block's path through the case's BatchGet, giving 0 when the
		/// node is not a CxsNode or the value is null.
		/// </summary>
		private int GetNStage()
		{
			int nStage = 0;

			CxsNode node = _nodeCxs as CxsNode;
			if (node != null)
			{
				CxsCase cxsCase = node.Case;
				string path = node.Path + ".Input.NSTAGE";
				if (cxsCase.BatchGet(path, "value") != null)
				{
					nStage = (int)cxsCase.BatchGet(path, "value");
				}
			}
			return nStage;
		}
		/// <summary>
		/// Strips known path prefixes to leave the block ID; for example "Top.appModelV8.Blocks.B1"
		/// becomes "B1". Replace removes every occurrence, not only a leading one.
		/// </summary>
		private string GetBlockID()
		{
			string sID = "";
			CxsNode node = _nodeCxs as CxsNode;
			if (node != null)
			{
				CxsCase cxsCase = node.Case;
				string path = node.Path;
				// Any exception here leaves the ID empty.
				try
				{
					List<string> prefixes = new List<string>();
					prefixes.Add("Top.appModelV8.");
					prefixes.Add("Blocks.");
					prefixes.Add("Data.");
					prefixes.Add("Controllers.");
					foreach (string prefix in prefixes)
					{
						path = path.Replace(prefix, "");
					}
					sID = path.TrimEnd('.');
				}
				catch
				{ }
			}
			return sID;
		}

		/// <summary>
		/// Does nothing; HasInputDialog reports false, so no input dialog is offered.
		/// </summary>
		void IRibbonPlotWizardType.ShowInputDialog()
		{

		}

		/// <summary>
		/// All three known fields use combo boxes; any other name gets a text box.
		/// </summary>
		RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
		{
			if ((sField.CompareTo(_presUnitFieldId) == 0) ||
				(sField.CompareTo(_stageOrderFieldId) == 0) ||
				(sField.CompareTo(_stageOnFieldId) == 0))
			{
				return RibbonControlType.ComboBox;
			}

			return RibbonControlType.TextBox;
		}

		/// <summary>
		/// Reads the current style back from the plot: ReverseXAxis true means descending order,
		/// SwapAxises true means stage numbers on the Y axis.
		/// </summary>
		void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
		{
			if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
			{
				if (((IHPlotVal)_wizardPlot.PlotVal).ReverseXAxis)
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
				if (((IHPlotVal)_wizardPlot.PlotVal).SwapAxises)
				{
					sCurrentVal = _yAxis;
				}
				else
				{
					sCurrentVal = _xAxis;
				}
			}
		}

		/// <summary>
		/// Any value other than the ascending text sets ReverseXAxis, and any value other than the
		/// Y axis text clears SwapAxises.
		/// </summary>
		void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
		{
			if (sFieldName.CompareTo(_stageOrderFieldId) == 0)
			{
				if (sValue.CompareTo(_ascending) == 0)
				{
					((IHPlotVal)_wizardPlot.PlotVal).ReverseXAxis = false;
				}
				else
				{
					((IHPlotVal)_wizardPlot.PlotVal).ReverseXAxis = true;
				}
			}
			else if (sFieldName.CompareTo(_stageOnFieldId) == 0)
			{
				if (sValue.CompareTo(_yAxis) == 0)
				{
					((IHPlotVal)_wizardPlot.PlotVal).SwapAxises = true;
				}
				else
				{
					((IHPlotVal)_wizardPlot.PlotVal).SwapAxises = false;
				}
			}
		}

		//------------------------------------------------------
		// Build Config String
		//------------------------------------------------------
		private void GetConfigString()
		{
			int nStage = GetNStage();
			string sBlockID = GetBlockID();
			_currentConfigValue = string.Empty;
			_sYAxisName = WpfPLBatchSepResources.Pressure;
			// Any %ID% token in the joined title text is replaced by the block ID.
			_sTitle = WpfPLBatchSepResources.BlockTitle + WpfPLBatchSepResources.Pressure;

			_sTitle = _sTitle.Replace("%ID%", sBlockID);
			_sTitle = _sTitle + " " + WpfPLBatchSepResources.Profile;
			string title = _sTitle;
			// The plot title is the part of the tab title after the first ':'. When there is no ':',
			// IndexOf gives -1 and the whole title is kept.
			int i = title.IndexOf(':');
			title = title.Substring(i+ 1);

			// Segments have the form Key:$value joined by "!"; with 5 stages the string begins
			// "Type:$ProfilePlot!VarPaths:$P(*)!nStage:$5!PlotTitle:$".
			string sConfig = "";

			// type and varPath
			sConfig = sConfig + "Type:$" + sProfilePlot;
            sConfig = sConfig + "!VarPaths:$P(*)";
			// nStage
			sConfig = sConfig + "!nStage:$" + nStage;
			// PlotTitle
			sConfig = sConfig + "!PlotTitle:$" + title; 

			// YAxisNames
			sConfig = sConfig + "!YAxisNames:$" + _sYAxisName; 

			// BlockPath
			sConfig = sConfig + "!BlockPath:$" + sBlockID;

			// TabTitle
			sConfig = sConfig + "!TabTitle:$" + _sTitle;

			// PlotSettings
			sConfig = sConfig + "!PlotSettings:$" +
		               "<Scpc ShowMultipleYAxes=\"true\">\r\n" +
		               "\t                    <OtherSettings>\r\n" +
		               "\t\t                    <ShowTitle>true</ShowTitle>\r\n" +
		               "\t\t                    <ShowLegend>false</ShowLegend>\r\n" +
		               "\t                    </OtherSettings>\r\n" +
		               "                    </Scpc>";
			// The PlotSettings XML turns on multiple Y axes, shows the title and hides the legend.
			_currentConfigValue = sConfig;
		}

		/// <summary>
		/// Always rebuilds the string, so a value stored through SetConfigData is replaced here
		/// rather than returned.
		/// </summary>
		void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
		{
			GetConfigString();
			sConfigValue = _currentConfigValue;
		}

		// Set Configure string. The method keeps the current configuration.
		void IRibbonPlotWizardType.SetConfigData(string sValue)
		{
			_currentConfigValue = sValue;
		}


		public bool CheckDataOnly
		{
			get { return _bCheckDataOnly; }
			set { _bCheckDataOnly = value; }
		}

		// set the context with IHNode and IHWizardPlot
		void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
		{
			// A missing node or plot sets ierror to 1 and leaves the stored context unchanged.
			if (HWizardPlot == null || HNode == null)
			{
				ierror = 1;
				return;
			}

			_context = HNode as IHNode;
			// The "Data" node's first attribute value is the control context, which holds the
			// block's units and per-stage values.
			_mvarControlContext = _context.FindNode("Data").AttributeValue[0];
			_wizardPlot = HWizardPlot as IHWizardPlot;

			_bHasInputDialog = false;
			// Clears any existing dependent variables so the plot starts without series.
			_wizardPlot.RemoveAllDependentVariable();
		}

		public void UpdateWizardData()
		{
			int nStage = GetNStage();
			// New double arrays are zero-filled, so without a control context the plot gets nStage
			// zero values.
			double[] Data_tempRetVals = new double[nStage];
			for (int i = 0; i < nStage; i++)
			{
				Data_tempRetVals[i] = 0;
			}

			// nStage > 0 keeps index 0 and index nStage-1 inside the array.
			if (_mvarControlContext != null && nStage > 0)
			{
				// Current Units
				if (_currentPresUnit == "")
				{
					_currentPresUnit = _mvarControlContext.Pot.P.Units("CurrentUnits");
				}

				// Index 0 holds the condenser, the last index holds the pot, and indexes 1 to
				// nStage-2 hold stages 2 to nStage-1. With nStage = 5 the order is condenser,
				// stage 2, stage 3, stage 4, pot. With no stages nothing is read; with one stage
				// its only point is the pot.
				Data_tempRetVals[0] = _mvarControlContext.Condenser.P.value(_currentPresUnit);
				// Starts at stage 2 because stage 1 is the condenser already stored at index 0;
				// stage j goes to index j-1.
				for (int j = 2; j < nStage; j++)
				{
					Data_tempRetVals[j-1] = _mvarControlContext.stage(j).P.value(_currentPresUnit);
				}
				// With one stage this overwrites the condenser value at index 0, leaving only the
				// pot.
				Data_tempRetVals[nStage - 1] = _mvarControlContext.Pot.P.value(_currentPresUnit);
			}

			// Rebuilds the plot as one series with one X variable and one point per stage.
			_wizardPlot.RemoveAllDependentVariable();

			((IHPlotVal)_wizardPlot.PlotVal).NVariables = 1;
			((IHPlotVal)_wizardPlot.PlotVal).NXVariables = 1;
			((IHPlotVal)_wizardPlot.PlotVal).NPoints = nStage;
			string sLabel = "";

			// Two spaces separate the name and the unit, for example "Pressure  bar", used for
			// both the series label and the Y axis title.
			sLabel = "Pressure" + "  " + _currentPresUnit;

			((IHPlotVal)_wizardPlot.PlotVal).Label[0] = sLabel;
			((IHPlotVal)_wizardPlot.PlotVal).YAxisTitle = sLabel;
			for (int i = 0; i < nStage; i++)
			{
				// X values are 1-based positions, so with 5 stages the points run 1 to 5 with the
				// condenser at 1 and the pot at 5.
				double dRetVal = i + 1;
				((IHPlotVal)_wizardPlot.PlotVal).XData[0, i, 0] = dRetVal;
				((IHPlotVal)_wizardPlot.PlotVal).YData[0, i, 0] = Data_tempRetVals[i];
			}
			// Uses _context, so Context must have succeeded before this call.
			_help.SaveUnitsComboText(_context.Application.Tree, _wizardPlot, _currentPresUnit);
		}

		private void SetVariables()
		{
			_VarNames = new string[] { "Pot.P" };
		}
		#endregion
	}
}
