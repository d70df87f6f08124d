/*
 * Marks the elements listed in a ResultModel in the active view, or clears those marks. Both
 * public calls write one override setting for each listed id inside a single named transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ModelCheck
{
    /// <summary>在当前视图红显或重置模型检查结果</summary>
    public static class CheckResultController
    {
        public static void RedShow(UIDocument uidoc, ResultModel model)
        {
            // Only the projection line colour is overridden, to pure red (255, 0, 0).
            SetOverrides(uidoc, model, new OverrideGraphicSettings().SetProjectionLineColor(new Color(255, 0, 0)));
        }

        public static void Reset(UIDocument uidoc, ResultModel model)
        {
            // A new OverrideGraphicSettings carries no overrides, so writing it removes the red
            // that RedShow set.
            SetOverrides(uidoc, model, new OverrideGraphicSettings());
        }

        private static void SetOverrides(UIDocument uidoc, ResultModel model, OverrideGraphicSettings settings)
        {
            Transaction transaction = new Transaction(uidoc.Document, "模型检查结果");
            // The transaction must be open before SetElementOverrides is called. It is committed
            // once after all ids are written.
            transaction.Start();
            foreach (ElementId id in model.Total)
            {
                uidoc.ActiveView.SetElementOverrides(id, settings);
            }
            transaction.Commit();
        }
    }
}
