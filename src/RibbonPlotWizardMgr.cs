/*
 * Reads an embedded plot-definition resource at construction, parses it into a list of plot types,
 * and maps each recognised tag id to a plot-type object. SetContext stores the node and wizard
 * plot that the other calls work on, so it must run before them. SupportedPlotTypes fills default
 * values into a scratch wizard for every parsed type and keeps the tag ids whose plot type reports
 * OK for that node. GetPlotType hands back the mapped plot-type object and fills defaults into the
 * stored wizard.
 */
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WpfPLBatchSep
{
	[ProgId("WpfPLBatchSep.RibbonPlotWizardMgr")]
	public class RibbonPlotWizardMgr : IRibbonPlotWizardMgr
	{
		#region Member variables
		private IHNode _hnode = null;
		private IHWizardPlot _wizardPlot = null;
		PWRParser _pwrParser = new PWRParser();
		IHWizardPlot _tempWizard = new CHWizardPlotClass();

		/// <summary>
		/// Initialize matches tag ids against these by position, pairing index 0 through 11 with
		/// one plot-type class each, so reordering the array changes which class a tag gets.
		/// </summary>
		private static string[] supportedTypes = { "Pot Temperature", "Pot Pressure", "Pot Composition", "Receiver Composition",
			"Pot Holdup", "Receiver Holdup", "Pot Duty", "Pot Reaction Rates", "Temperature Profile", "Pressure Profile",
			"Composition Profile", "Custom" };
		private Assembly _asm = null;
		/// <summary>
		/// Static, so every instance shares one list, and each new instance clears and refills it
		/// from the resource.
		/// </summary>
		private static List<PWRPlotType>									  _lspwrTypes = new List<PWRPlotType>();
		private Dictionary<string, IRibbonPlotWizardType> _dicTagIdToPlotType = null;
		#endregion


		#region Constructor(s)
		public RibbonPlotWizardMgr()
		{
			Initialize();
		}
		#endregion


		#region Public methods
		long IRibbonPlotWizardMgr.SupportedPlotTypes(ref List<string> lsTagIds)
		{
			// The caller's list is emptied first, so it ends up holding only tag ids whose plot
			// type reported OK.
			lsTagIds.Clear();

			for (int iTypeCount = 0; iTypeCount < _lspwrTypes.Count; ++iTypeCount)
			{
				PWRPlotType pwrType = _lspwrTypes[iTypeCount];
				IRibbonPlotWizardType plotType = null;
				// One scratch wizard is reused for every type and is cleared first so defaults
				// from the previous type don't carry over.
				_tempWizard.Clear();
				_pwrParser.FillDefaultPlotVal(pwrType, ref _hnode, ref _tempWizard);
				if (DoesPlotTypeHaveData(pwrType.TagId, ref plotType, ref _tempWizard))
				{
					lsTagIds.Add(pwrType.TagId);
				}
			}
			// Returns the count of all parsed types, not the number added to lsTagIds.
			return _lspwrTypes.Count;
		}


		long IRibbonPlotWizardMgr.GetPlotType(string sTagId, ref IRibbonPlotWizardType plwType)
		{
			// An unknown tag leaves plwType unchanged, and OK is still returned.
			if (_dicTagIdToPlotType.ContainsKey(sTagId))
			{
				plwType = _dicTagIdToPlotType[sTagId];
				if (plwType == null)
				{
					return (long)PlotWizardStatus.OK;
				}

				PWRPlotType pwrPlotType = null;
				_pwrParser.FindPlotType(sTagId, ref _lspwrTypes, ref pwrPlotType);
				// Defaults go into the wizard passed to SetContext, not the scratch one, so
				// SetContext must be called before this.
				_pwrParser.FillDefaultPlotVal(pwrPlotType, ref _hnode, ref _wizardPlot);
			}
			return (long)PlotWizardStatus.OK;
		}

		void IRibbonPlotWizardMgr.SetContext(object oNode, ref object oWizard)
		{
			_hnode = oNode as IHNode;
			_wizardPlot = oWizard as IHWizardPlot;
		}

		void IRibbonPlotWizardMgr.ShowInputDialog(string sPlotName)
		{
		}

		#endregion

		#region Private methods
		private void InitializeWizardPlot()
		{

		}
		private void Initialize()
		{
			//get the pwr file
			_asm = Assembly.GetExecutingAssembly();
			using (StreamReader sr = new StreamReader(_asm.GetManifestResourceStream("WpfPLBatchSep.Text.BatchSeppwr.txt")))
			{
				_lspwrTypes.Clear();
				_pwrParser.ParsePwrFile(sr, ref _lspwrTypes);
			}

			//create configuration plot types
			_dicTagIdToPlotType = new Dictionary<string, IRibbonPlotWizardType>();
			for (int i = 0; i < _lspwrTypes.Count; ++i)
			{
				string sTagId = _lspwrTypes[i].TagId;

				// Tag ids not among the twelve names get no dictionary entry, so the other methods
				// treat them as unsupported. Dictionary.Add throws if the resource yields the same
				// tag id twice.
				if (sTagId == supportedTypes[0])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotTemperature());
				}
				else if (sTagId == supportedTypes[1])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotPressure());
				}
				else if (sTagId == supportedTypes[2])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotComposition());
				}
				else if (sTagId == supportedTypes[3])
				{
					_dicTagIdToPlotType.Add(sTagId, new ReceiverComposition());
				}
				else if (sTagId == supportedTypes[4])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotHoldup());
				}
				else if (sTagId == supportedTypes[5])
				{
					_dicTagIdToPlotType.Add(sTagId, new ReceiverHoldup());
				}
				else if (sTagId == supportedTypes[6])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotDuty());
				}
				else if (sTagId == supportedTypes[7])
				{
					_dicTagIdToPlotType.Add(sTagId, new PotReactionRates());
				}
				else if (sTagId == supportedTypes[8])
				{
					_dicTagIdToPlotType.Add(sTagId, new Temperature());
				}
				else if (sTagId == supportedTypes[9])
				{
					_dicTagIdToPlotType.Add(sTagId, new Pressure());
				}
				else if (sTagId == supportedTypes[10])
				{
					_dicTagIdToPlotType.Add(sTagId, new Composition());
				}
				else if (sTagId == supportedTypes[11])
				{
					_dicTagIdToPlotType.Add(sTagId, new Custom());
				}

			}
		}

		private bool DoesPlotTypeHaveData(string sTagId, ref IRibbonPlotWizardType iplotType, ref IHWizardPlot iWizardPlot)
		{
			int nRetVal = (int)PlotWizardStatus.OK;
			if (_dicTagIdToPlotType.ContainsKey(sTagId))
			{
				iplotType = _dicTagIdToPlotType[sTagId];
				if (iplotType == null)
				{
					return false;
				}
				object objWizard = iWizardPlot;
				// The plot type checks the node and wizard and sets nRetVal, and only an OK status
				// counts as having data.
				iplotType.Context(_hnode, ref objWizard, ref nRetVal);
				if (nRetVal == (int)PlotWizardStatus.OK)
				{
					return true;
				}
			}
			return false;
		}

		#endregion


	}


}
