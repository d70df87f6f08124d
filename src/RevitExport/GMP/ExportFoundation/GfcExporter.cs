/*
 * Writes a tab-separated text file: a header with the project name and product type, then one line
 * per element with its id, category name and name. While writing, it rebuilds the shared
 * per-category counts and the shared export id list from scratch, so both describe only this
 * export.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using ModelCheck;

namespace RevitExport.GMP.ExportFoundation
{
    /// <summary>把分析得到的构件写成gfc2文件</summary>
    public class GfcExporter
    {
        private readonly string _path;
        private readonly string _productType;

        /// <summary>
        /// This must be set before Export is called, since Export reads ProjectName from it.
        /// </summary>
        public TempPassValueClass PassValueClass;

        public GfcExporter(string path, string productType, bool flag)
        {
            _path = path;
            _productType = productType;
        }

        public void Export(IEnumerable<Element> db)
        {
            Dictionary<string, int> statistics = ExportReportUtil.GLDElementStatistics;
            List<ElementId> total = ResourceManager.ExportModel().Total;
            statistics.Clear();
            total.Clear();
            List<string> lines = new List<string> { "GFC2\t" + PassValueClass.ProjectName + "\t" + _productType };
            foreach (Element element in db)
            {
                string category = element.Category.Name;
                lines.Add(element.Id.IntegerValue + "\t" + category + "\t" + element.Name);
                int count;
                // TryGetValue leaves count at 0 for a new category, so two walls end as Walls = 2.
                statistics.TryGetValue(category, out count);
                statistics[category] = count + 1;
                total.Add(element.Id);
            }
            // The target file is overwritten rather than appended to.
            File.WriteAllLines(_path, lines);
        }
    }
}
