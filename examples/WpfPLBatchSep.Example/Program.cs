/*
 * Runs the plot module outside its host, in place of the host application. It builds an in-memory
 * case with the block's inputs and a block node holding five stages of results. It loads the
 * "WpfPLBatchSep" assembly, takes the manager type from the first type that carries
 * RibbonPlotWizardMgrAttribute, and creates that manager. It hands the manager the block, then
 * asks it for its plot tags. For each tag it wires the plot type to the case and the plot object,
 * calls Context, and prints every field's current value and options. Last, it either shows the
 * input dialog or updates the wizard data, and prints the resulting configuration string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AspenTech.AspenCxs;
using AspenTech.AspenPlus.Happ;
using AspenTech.AspenPlus.Infrastructure;

namespace WpfPLBatchSep.Example
{
    /// <summary>
    /// Does the host's part: builds a batch-separation block, finds the plot module through its
    /// attribute, and for each plot type that has data shows its input dialog and prints its
    /// configuration string.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The case entries, the CxsNode given to each plot type, and the node name "B1" all use
        /// this path, so they must change together; the "Blocks" segment is also where the
        /// component path gets cut.
        /// </summary>
        private const string BlockPath = "Top.appModelV8.Data.Blocks.B1";

        /// <summary>
        /// WPF windows and controls need a single-threaded apartment, and ShowInputDialog opens WPF
        /// UI on this thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            CxsCase blockCase = BuildCase();
            HNode block = BuildBlockNode();
            object wizardPlot = new CHWizardPlotClass();

            // First throws InvalidOperationException when no type in the assembly carries the
            // attribute; when several do, only the first in GetTypes order is used.
            Type managerType = Assembly.Load("WpfPLBatchSep").GetTypes()
                .Select(type => type.GetCustomAttribute<RibbonPlotWizardMgrAttribute>())
                .First(attribute => attribute != null).ManagerType;
            // Activator.CreateInstance(Type) needs a public parameterless constructor on the
            // manager type.
            var manager = (IRibbonPlotWizardMgr)Activator.CreateInstance(managerType);
            manager.SetContext(block, ref wizardPlot);
            var tagIds = new List<string>();
            // The list is created empty and filled through ref; its order sets the order in which
            // plot types are processed and printed.
            manager.SupportedPlotTypes(ref tagIds);

            foreach (string tagId in tagIds)
            {
                IRibbonPlotWizardType plotType = null;
                // Each tag from SupportedPlotTypes must yield a plot type, because the next line
                // dereferences it without a null check.
                manager.GetPlotType(tagId, ref plotType);
                // Every plot type gets its own CxsNode, but all of them share one case and one
                // block path.
                plotType.CxsNode = new CxsNode(blockCase, BlockPath);
                plotType.WizardPlot = wizardPlot;
                // Starts at OK and is passed by ref so that Context can report a status back.
                int error = (int)PlotWizardStatus.OK;
                plotType.Context(block, ref wizardPlot, ref error);
                foreach (string field in plotType.SupportedDataFields)
                {
                    string current = null;
                    plotType.GetFieldData(field, ref current);
                    // Prints lines of the form "tag field: current of a, b, c", joining the option
                    // list with commas.
                    Console.WriteLine(tagId + " " + field + ": " + current + " of " + string.Join(", ", plotType.FieldDataOptionList(field)));
                }
                // A plot type without a dialog must also implement IPlotWizardTemplate, or the
                // cast below throws InvalidCastException.
                if (plotType.HasInputDialog)
                {
                    plotType.ShowInputDialog();
                }
                else
                {
                    ((IPlotWizardTemplate)plotType).UpdateWizardData();
                }
                string config = string.Empty;
                // Starts empty and is filled through ref, so an empty line means the plot type
                // wrote nothing.
                plotType.GetConfigData(ref config);
                Console.WriteLine(tagId + ": " + config);
            }
        }

        /// <summary>The block's inputs, as the plot types read them from the case.</summary>
        private static CxsCase BuildCase()
        {
            var blockCase = new CxsCase();
            // Cutting BlockPath just before "Blocks" and appending
            // "Components.Specifications.Input.TYPE" yields exactly this path. Its space-separated
            // names become the three per-component rows of the stage variable list.
            blockCase.BatchSet("Top.appModelV8.Data.Components.Specifications.Input.TYPE", "child_ids", "WATER ETHANOL METHANOL");
            // Five stages, matching the five StageResults built in BuildBlockNode.
            blockCase.BatchSet(BlockPath + ".Input.NSTAGE", "value", 5);
            blockCase.BatchSet(BlockPath + ".Input.VALIDPHASES", "value", "VLL");
            blockCase.BatchSet(BlockPath + ".Input.NDISTRECV", "value", 2);
            // The side-draw stream "S1" is listed both as a child and as the only option, and its
            // own node below holds its value.
            blockCase.BatchSet(BlockPath + ".Input.SDRECV_STRM", "child_ids", "S1");
            blockCase.BatchSet(BlockPath + ".Input.SDRECV_STRM", "option_list", "S1");
            blockCase.BatchSet(BlockPath + ".Input.SDRECV_STRM.S1", "value", "SIDE1");
            // Two feeds, space-separated in the same form as the component list.
            blockCase.BatchSet(BlockPath + ".Input.FEED_STAGE", "child_ids", "F1 F2");
            blockCase.BatchSet(BlockPath + ".Input.CONFIG", "value", "COLUMN");
            blockCase.BatchSet(BlockPath + ".Input.CONDENSER", "value", "TOTAL");
            blockCase.BatchSet(BlockPath + ".Input.REFLUXDRUM", "value", "YES");
            blockCase.BatchSet(BlockPath + ".Input.H_TRANS_MODE", "value", "RIGOROUS");
            blockCase.BatchSet(BlockPath + ".Input.JA_HEATING", "value", 1);
            blockCase.BatchSet(BlockPath + ".Input.JH_OPT", "value", "STEAM");
            blockCase.BatchSet(BlockPath + ".Input.JH_STEAMLIMT", "value", "HEAT");
            blockCase.BatchSet(BlockPath + ".Input.JA_COOLING", "value", 1);
            blockCase.BatchSet(BlockPath + ".Input.JC_OPT", "value", "TEMP");
            blockCase.BatchSet(BlockPath + ".Input.COILSHEATING", "value", 1);
            blockCase.BatchSet(BlockPath + ".Input.CH_OPT", "value", "DUTY");
            blockCase.BatchSet(BlockPath + ".Input.COILSCOOLING", "value", 0);
            blockCase.BatchSet(BlockPath + ".Input.EXTHXHEATING", "value", 1);
            blockCase.BatchSet(BlockPath + ".Input.XH_OPT", "value", "STEAM");
            blockCase.BatchSet(BlockPath + ".Input.XH_STEAMLIMT", "value", "DUTY");
            blockCase.BatchSet(BlockPath + ".Input.EXTHXCOOLING", "value", 0);
            return blockCase;
        }

        /// <summary>The block's node, whose "Data" node holds the block's results per stage.</summary>
        private static HNode BuildBlockNode()
        {
            var stages = new List<StageResults>();
            // Runs stage = 1 to 5 inclusive, one result set per stage.
            for (int stage = 1; stage <= 5; stage++)
            {
                // Stage 1 reads 78.0 C and each further stage adds 5.5, so stage 5 reads 100.0 C.
                var temperature = new ResultVariable(78.0 + 5.5 * (stage - 1), "C").AddUnits("K", 1.0, 273.15).AddUnits("F", 1.8, 32.0);
                // Stage 1 reads 1.0 bar and each further stage adds 0.05, so stage 5 reads 1.2
                // bar.
                var pressure = new ResultVariable(1.0 + 0.05 * (stage - 1), "bar").AddUnits("kPa", 100.0, 0.0);
                stages.Add(new StageResults(temperature, pressure));
            }
            var block = new HNode("B1");
            // The per-stage results are carried as an array inside the BlockControlContext of a
            // child node named "Data".
            block.Add(new HNode("Data", new BlockControlContext(stages.ToArray())));
            return block;
        }
    }
}
