/*
 * Per-category element counts from the last export, shared process-wide and rebuilt by
 * GfcExporter.Export.
 */
using System.Collections.Generic;

namespace RevitExport
{
    /// <summary>出模型统计</summary>
    public static class ExportReportUtil
    {
        public static Dictionary<string, int> GLDElementStatistics = new Dictionary<string, int>();
    }
}
