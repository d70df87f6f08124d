/*
 * A shared list of element ids, created lazily. Nothing in this class clears it, so only its users
 * do.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitMonitor
{
    /// <summary>分析过的构件Id，每个文档后清空</summary>
    public class GMonitorDatabase : List<ElementId>
    {
        private static GMonitorDatabase _instance;

        public static GMonitorDatabase Instance()
        {
            return _instance ?? (_instance = new GMonitorDatabase());
        }
    }
}
