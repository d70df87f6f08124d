/*
 * Export only wraps the current global project name in a new TempPassValueClass, which a later
 * export step can read.
 */
using System;
using Revit2GFCCore;

namespace RevitExport.GMP
{
    /// <summary>出模型准备：记开始时间，给出PassValueClass，不写文件</summary>
    public class GfcModelExporter
    {
        public DateTime startTime;

        public TempPassValueClass PassValueClass;

        public GfcModelExporter(string path, string productType, bool flag)
        {
        }

        public void Export()
        {
            PassValueClass = new TempPassValueClass { ProjectName = Global.Current().ProjectName };
        }
    }
}
