// Stand-in for the host's plot-wizard helper: closing the dialog that hosts a plot type's input
// control, the help settings, and the units chosen for a wizard plot.
using System.Collections.Generic;
using System.Windows;
using AspenTech.AspenPlus.Happ;

namespace WpfPlotwizard
{
    public class PlotwizardHelper
    {
        private static readonly Dictionary<IHWizardPlot, string> s_units = new Dictionary<IHWizardPlot, string>();
        private static readonly Dictionary<IHWizardPlot, string> s_xUnits = new Dictionary<IHWizardPlot, string>();
        private readonly string _helpFile;
        private readonly int _helpId;

        public PlotwizardHelper()
            : this(string.Empty, 0)
        {
        }

        public PlotwizardHelper(string helpFile, int helpId)
        {
            _helpFile = helpFile;
            _helpId = helpId;
        }

        public string GetHelpFileName() => _helpFile;

        public long GetHelpID() => _helpId;

        /// <summary>Closes the modal window that hosts the control, with ok as its dialog result.</summary>
        public void CloseForm(FrameworkElement control, bool ok)
        {
            Window.GetWindow(control).DialogResult = ok;
        }

        public void SaveUnitsComboText(IHNode tree, IHWizardPlot wizardPlot, string units) => s_units[wizardPlot] = units;

        public void SaveXUnitsComboText(IHNode tree, IHWizardPlot wizardPlot, string units) => s_xUnits[wizardPlot] = units;

        public string GetUnitString(IHNode tree, IHWizardPlot wizardPlot) => Saved(s_units, wizardPlot);

        public string GetXUnitString(IHNode tree, IHWizardPlot wizardPlot) => Saved(s_xUnits, wizardPlot);

        /// <summary>Adds the units saved for the wizard plot, if any.</summary>
        public void LoadUnitsList(IHNode tree, IHWizardPlot wizardPlot, List<string> units) => AddSaved(s_units, wizardPlot, units);

        public void LoadXUnitsList(IHNode tree, IHWizardPlot wizardPlot, List<string> units) => AddSaved(s_xUnits, wizardPlot, units);

        private static string Saved(Dictionary<IHWizardPlot, string> saved, IHWizardPlot wizardPlot)
        {
            string units;
            return saved.TryGetValue(wizardPlot, out units) ? units : string.Empty;
        }

        private static void AddSaved(Dictionary<IHWizardPlot, string> saved, IHWizardPlot wizardPlot, List<string> units)
        {
            if (saved.ContainsKey(wizardPlot))
            {
                units.Add(saved[wizardPlot]);
            }
        }
    }
}
