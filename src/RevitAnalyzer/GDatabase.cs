/*
 * A shared list of elements, created lazily. Instance returns the same list on every call.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer
{
    /// <summary>分析得到的构件</summary>
    public class GDatabase : List<Element>
    {
        private static GDatabase _instance;

        public static GDatabase Instance()
        {
            return _instance ?? (_instance = new GDatabase());
        }
    }
}
