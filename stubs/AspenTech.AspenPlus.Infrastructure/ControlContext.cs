// Stand-in for the block results that the host keeps as the attribute value of a block's "Data" node
// (the control context): per stage a temperature and a pressure, each with its units.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AspenTech.AspenPlus.Happ
{
    /// <summary>Stage 1 is the condenser and the last stage is the pot.</summary>
    public class BlockControlContext
    {
        private readonly List<StageResults> _stages;

        public BlockControlContext(params StageResults[] stages)
        {
            _stages = stages.ToList();
        }

        public StageResults Condenser => _stages[0];

        public StageResults Pot => _stages[_stages.Count - 1];

        public StageResults stage(int number) => _stages[number - 1];
    }

    public class StageResults
    {
        public StageResults(ResultVariable temperature, ResultVariable pressure)
        {
            T = temperature;
            P = pressure;
        }

        public ResultVariable T { get; }

        public ResultVariable P { get; }
    }

    /// <summary>A value kept in its current units, which it converts into the other units it knows.</summary>
    public class ResultVariable
    {
        private readonly double _value;
        private readonly string _currentUnits;
        private readonly Dictionary<string, Tuple<double, double>> _units = new Dictionary<string, Tuple<double, double>>();

        public ResultVariable(double value, string currentUnits)
        {
            _value = value;
            _currentUnits = currentUnits;
            AddUnits(currentUnits, 1.0, 0.0);
        }

        /// <summary>The value in units is the value in the current units times factor plus offset.</summary>
        public ResultVariable AddUnits(string units, double factor, double offset)
        {
            _units[units] = Tuple.Create(factor, offset);
            return this;
        }

        /// <summary>The valid values of an attribute; the only attribute these variables have is "units".</summary>
        public List<string> ValidValues(string attribute) => _units.Keys.ToList();

        /// <summary>The units the value is kept in ("CurrentUnits").</summary>
        public string Units(string which) => _currentUnits;

        public double value(string units)
        {
            Tuple<double, double> conversion = _units[units];
            return _value * conversion.Item1 + conversion.Item2;
        }
    }
}
