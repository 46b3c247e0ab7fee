// Stand-in for the host's reader of plot-type (pwr) files. The file holds one entry per plot type:
// a "[tag]" line, then "Name=Value" lines that give defaults for properties of the wizard plot's
// PlotVal. Blank lines and lines starting with '#' are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AspenTech.AspenPlus.Happ;

namespace AspenTech.AspenPlus.Infrastructure
{
    public class PWRPlotType
    {
        public PWRPlotType(string tagId)
        {
            TagId = tagId;
        }

        public string TagId { get; }

        public Dictionary<string, string> Defaults { get; } = new Dictionary<string, string>();
    }

    public class PWRParser
    {
        public void ParsePwrFile(StreamReader reader, ref List<PWRPlotType> plotTypes)
        {
            PWRPlotType current = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new PWRPlotType(line.Substring(1, line.Length - 2));
                    plotTypes.Add(current);
                    continue;
                }
                int equals = line.IndexOf('=');
                if (current == null || equals < 0)
                {
                    throw new FormatException("Unexpected line in plot type file: " + line);
                }
                current.Defaults[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        /// <summary>Sets plotType to the entry whose tag is tagId, or to null.</summary>
        public void FindPlotType(string tagId, ref List<PWRPlotType> plotTypes, ref PWRPlotType plotType)
        {
            plotType = plotTypes.Find(type => type.TagId == tagId);
        }

        /// <summary>Writes the entry's defaults into the wizard plot's PlotVal; node is not read.</summary>
        public void FillDefaultPlotVal(PWRPlotType plotType, ref IHNode node, ref IHWizardPlot wizardPlot)
        {
            IHPlotVal plotVal = wizardPlot.PlotVal;
            foreach (KeyValuePair<string, string> entry in plotType.Defaults)
            {
                var property = typeof(IHPlotVal).GetProperty(entry.Key);
                if (property == null)
                {
                    throw new FormatException("Unknown plot value in plot type file: " + entry.Key);
                }
                property.SetValue(plotVal, Convert.ChangeType(entry.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
    }
}
