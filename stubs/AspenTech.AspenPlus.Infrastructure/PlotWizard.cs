// Stand-in for the host's plot-wizard plug-in contract: the interfaces a plug-in implements, the
// attribute through which the host finds its manager, and the module base class.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AspenTech.AspenPlus.Infrastructure
{
    public enum PlotWizardStatus
    {
        OK = 0
    }

    /// <summary>How the ribbon shows a field.</summary>
    public enum RibbonControlType
    {
        None = 0,
        TextBox = 1,
        ComboBox = 2,
        ButtonRibbonBox = 3,
        Control = 4,
        BXML = 5
    }

    public interface IRibbonPlotWizardMgr
    {
        /// <summary>Fills lsTagIds with the plot types that have data for the node given to SetContext.</summary>
        long SupportedPlotTypes(ref List<string> lsTagIds);

        long GetPlotType(string sTagId, ref IRibbonPlotWizardType plwType);

        void SetContext(object oNode, ref object oWizard);

        void ShowInputDialog(string sPlotName);
    }

    public interface IRibbonPlotWizardType
    {
        string TagID { get; set; }

        string Name { get; set; }

        object WizardPlot { get; set; }

        object CxsNode { get; set; }

        Image ImageIcon { get; }

        bool HasInputDialog { get; }

        string HelpFile { get; }

        long HelpID { get; }

        List<string> SupportedDataFields { get; }

        List<string> SupportedStyleFields { get; }

        List<string> FieldDataOptionList(string sFieldName);

        void GetFieldData(string sFieldName, ref string sCurrentVal);

        void SetFieldData(string sFieldName, string sValue);

        void ShowInputDialog();

        RibbonControlType GetFieldCtrlType(string sField);

        void GetFieldStyle(string sFieldName, ref string sCurrentVal);

        void SetFieldStyle(string sFieldName, string sValue);

        void GetConfigData(ref string sConfigValue);

        void SetConfigData(string sValue);

        /// <summary>Sets ierror to a value other than PlotWizardStatus.OK when the type has no plot for HNode.</summary>
        void Context(object HNode, ref object HWizardPlot, ref int ierror);
    }

    public interface IPlotWizardTemplate
    {
        /// <summary>Writes the plot type's current choices into its wizard plot.</summary>
        void UpdateWizardData();
    }

    /// <summary>Names the plot-wizard manager type of a plot module.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RibbonPlotWizardMgrAttribute : Attribute
    {
        public RibbonPlotWizardMgrAttribute(string progId, Type managerType)
        {
            ProgId = progId;
            ManagerType = managerType;
        }

        public string ProgId { get; }

        public Type ManagerType { get; }
    }

    public abstract class PlotModuleBase
    {
    }
}
