using AspenTech.AspenPlus.Infrastructure;

namespace WpfPLBatchSep
{
    /// <summary>
    /// This attribute registers the module under the given key with the ribbon plot wizard manager
    /// type.
    /// </summary>
    [RibbonPlotWizardMgr("WpfPLBATCHSEP.RibbonPlotWizardMgr", typeof(RibbonPlotWizardMgr))]
    public class BatchSepPlotWizardModule : PlotModuleBase
    {
        #region Construction

        public BatchSepPlotWizardModule() { }

        #endregion
        
    }
}
