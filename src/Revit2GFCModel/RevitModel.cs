/*
 * Lazily created single holder of the document being worked on. Its product type starts as "GTJ".
 */
using Autodesk.Revit.DB;

namespace Revit2GFCModel
{
    /// <summary>当前分析、检查、出模型的模型</summary>
    public class RevitModel
    {
        private static RevitModel _current;

        public Document Document;

        public string ProductType = "GTJ";

        public static RevitModel Current()
        {
            return _current ?? (_current = new RevitModel());
        }
    }
}
