// Stand-in for the host's general localized strings.
namespace AspenTech.AspenPlus.Localization
{
    public static class ApwnResources
    {
        public static string AspenPlus => "Plot Wizard";

        public static string PlotUnhandledException => "An unexpected error occurred. See the log file {0} for details.";
    }
}
