// Stand-in for the host's wizard plot: it keeps the plot values that a plot type writes into it.
using System.Collections.Generic;

namespace AspenTech.AspenPlus.Happ
{
    public interface IHWizardPlot
    {
        IHPlotVal PlotVal { get; }

        /// <summary>1 for the mole basis, 2 for the mass basis.</summary>
        int basis { get; set; }

        void RemoveAllDependentVariable();

        void Clear();
    }

    public interface IHPlotVal
    {
        string Title { get; set; }

        string YAxisTitle { get; set; }

        bool ReverseXAxis { get; set; }

        bool SwapAxises { get; set; }

        int NVariables { get; set; }

        int NXVariables { get; set; }

        int NPoints { get; set; }

        PlotValues<string> Label { get; }

        PlotValues<double> XData { get; }

        PlotValues<double> YData { get; }

        void set_Label(int variable, string label);

        void set_XData(int variable, int point, int set, double value);

        void set_YData(int variable, int point, int set, double value);

        void set_YAxisTitle(object axis, string title);
    }

    /// <summary>Values kept by their index, such as [variable] for labels or [variable, point, set] for data.</summary>
    public class PlotValues<T>
    {
        private readonly Dictionary<string, T> _values = new Dictionary<string, T>();

        public T this[params int[] index]
        {
            get
            {
                T value;
                _values.TryGetValue(string.Join(",", index), out value);
                return value;
            }
            set { _values[string.Join(",", index)] = value; }
        }

        public void Clear()
        {
            _values.Clear();
        }
    }

    public class HPlotVal : IHPlotVal
    {
        public string Title { get; set; }

        public string YAxisTitle { get; set; }

        public bool ReverseXAxis { get; set; }

        public bool SwapAxises { get; set; }

        public int NVariables { get; set; }

        public int NXVariables { get; set; }

        public int NPoints { get; set; }

        public PlotValues<string> Label { get; } = new PlotValues<string>();

        public PlotValues<double> XData { get; } = new PlotValues<double>();

        public PlotValues<double> YData { get; } = new PlotValues<double>();

        public void set_Label(int variable, string label) => Label[variable] = label;

        public void set_XData(int variable, int point, int set, double value) => XData[variable, point, set] = value;

        public void set_YData(int variable, int point, int set, double value) => YData[variable, point, set] = value;

        /// <summary>This plot has one Y axis, so axis is not used.</summary>
        public void set_YAxisTitle(object axis, string title) => YAxisTitle = title;
    }

    public class CHWizardPlotClass : IHWizardPlot
    {
        public IHPlotVal PlotVal { get; private set; } = new HPlotVal();

        public int basis { get; set; }

        /// <summary>Drops the dependent (Y) variables and their labels; the X data stays.</summary>
        public void RemoveAllDependentVariable()
        {
            PlotVal.NVariables = 0;
            PlotVal.Label.Clear();
            PlotVal.YData.Clear();
        }

        public void Clear()
        {
            PlotVal = new HPlotVal();
            basis = 0;
        }
    }
}
