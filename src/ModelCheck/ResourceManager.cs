/*
 * Keeps two process-wide ResultModel instances, one for the element ids from the last model check
 * and one for the last export. Each accessor returns the same object on every call, and callers
 * clear and refill its list themselves.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ModelCheck
{
    /// <summary>检查或出模型得到的构件Id</summary>
    public class ResultModel
    {
        public readonly List<ElementId> Total = new List<ElementId>();
    }

    /// <summary>本次Revit会话中最后一次模型检查和出模型的结果</summary>
    public static class ResourceManager
    {
        private static readonly ResultModel _mcModel = new ResultModel();
        private static readonly ResultModel _exportModel = new ResultModel();

        public static ResultModel MCModel()
        {
            return _mcModel;
        }

        public static ResultModel ExportModel()
        {
            return _exportModel;
        }
    }
}
