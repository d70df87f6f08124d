/*
 * Bundles the three callbacks the analysis calls: one sets the maximum, one advances the position
 * and one cancels. They are stored as given, without null checks.
 */
namespace RevitAnalyzer
{
    /// <summary>分析进度的回调</summary>
    public class ProgessBarDelegate
    {
        public readonly SetMaxCountDelegate SetMaxCount;
        public readonly ProceedDelegate Proceed;
        public readonly CancelDelegate Cancel;

        public ProgessBarDelegate(SetMaxCountDelegate setMaxCount, ProceedDelegate proceed, CancelDelegate cancel)
        {
            SetMaxCount = setMaxCount;
            Proceed = proceed;
            Cancel = cancel;
        }
    }
}
