/*
 * Copies every non-type element of the current document into the shared GDatabase and adds each id
 * to GMonitorDatabase, reporting progress through the callbacks passed in.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using RevitAnalyzer.RevitMonitor;

namespace RevitAnalyzer
{
    /// <summary>模型分析，把当前模型的构件放入GDatabase</summary>
    public class ModelAnalysisEngine
    {
        private readonly ProgessBarDelegate _pbd;

        public ModelAnalysisEngine(ProgessBarDelegate pbd)
        {
            _pbd = pbd;
        }

        public void Analysis()
        {
            GDatabase db = GDatabase.Instance();
            // GDatabase is cleared here but GMonitorDatabase is not, so ids keep accumulating
            // there across runs.
            db.Clear();
            IList<Element> elements = new FilteredElementCollector(RevitModel.Current().Document).WhereElementIsNotElementType().ToElements();
            _pbd.SetMaxCount(elements.Count);
            for (int i = 0; i < elements.Count; i++)
            {
                db.Add(elements[i]);
                GMonitorDatabase.Instance().Add(elements[i].Id);
                // Progress counts from 1, so it reaches the element count on the last element.
                _pbd.Proceed(i + 1);
            }
        }
    }
}
