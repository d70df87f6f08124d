/*
 * Helpers for a batch run over model files: opening a file and making it the current model, a
 * check that flags unnamed elements, and writers for logs, CSV tables and error lists. All output
 * goes under TestToolsForm.SavePath, optionally inside a child folder that is created on demand.
 * The methods share state held elsewhere: RevitModel's current document, Global's project name,
 * ResourceManager's check list and ExportReportUtil's statistics. ProjectSet therefore has to run
 * before the check, and an export before ExportLogExcel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelCheck;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitExport;

namespace Revit2GFCControls.Test
{
    /// <summary>QTTT工具的打开、检查、日志方法</summary>
    public static class TestToolsUtil
    {
        /// <summary>输出目录：保存目录加子文件夹，没有时创建</summary>
        private static string GetOutFolder(string childFolder)
        {
            // A null child becomes empty, which gives SavePath itself, while "sub" gives the sub
            // folder under it. CreateDirectory does nothing if the folder already exists.
            string folder = Path.Combine(TestToolsForm.SavePath, childFolder ?? "");
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string GetChildFolder(string dir)
        {
            // Name is the last path segment, so a directory ending in sub gives "sub".
            return new DirectoryInfo(dir).Name;
        }

        /// <summary>打开文档并设置项目，失败时记录并返回null</summary>
        public static Document ProjectSet(ExternalCommandData commandData, FileInfo file, Dictionary<string, string> dicModelCheckException)
        {
            try
            {
                OpenOptions options = new OpenOptions { DetachFromCentralOption = DetachFromCentralOption.ClearTransmittedSaveAsNewCentral };
                Document doc = commandData.Application.Application.OpenDocumentFile(new FilePath(file.FullName), options);
                ProjectInfo projectInfo = doc.ProjectInformation;
                // When there is no project information, the document title is used as the project
                // name.
                Global.Current().ProjectName = projectInfo == null ? doc.Title : projectInfo.Name;
                // The DirectoryInfo wraps the assembly's file, so Parent.Parent is the folder one
                // level above the one that holds the assembly.
                Global.Current().Init(new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.Parent.FullName);
                start(doc);
                return doc;
            }
            catch (Exception e)
            {
                // Any exception, including a failed open, is stored under the file name and
                // replaces an earlier entry for that name. Null tells the caller to skip the file.
                dicModelCheckException[file.Name] = "打开文档：" + e.Message;
                return null;
            }
        }

        public static void start(Document doc)
        {
            RevitModel.Current().Document = doc;
        }

        /// <summary>模型检查：名称为空的构件不通过</summary>
        public static void AutoModelCheck(UIApplication uiApp, bool bModelCheck, bool bCheckLog, Dictionary<string, string> dic, string fileName, string childFolder)
        {
            if (!bModelCheck)
            {
                return;
            }
            try
            {
                // The shared check list is cleared and then refilled, so afterwards it holds only
                // the ids that failed in this document.
                List<ElementId> failed = ResourceManager.MCModel().Total;
                failed.Clear();
                List<string> lines = new List<string>();
                foreach (Element element in new FilteredElementCollector(RevitModel.Current().Document).WhereElementIsNotElementType().ToElements())
                {
                    if (string.IsNullOrEmpty(element.Name))
                    {
                        failed.Add(element.Id);
                        // Line layout is file name, tab, id, tab, message. For example, the third
                        // element of a.rvt gives "a.rvt", tab, "3", tab and the message.
                        lines.Add(fileName + "\t" + element.Id.IntegerValue + "\t构件名称为空");
                    }
                }
                if (bCheckLog)
                {
                    // Lines are appended, so the log builds up across files and runs.
                    // AppendAllLines still creates the file when there are no failures.
                    File.AppendAllLines(Path.Combine(GetOutFolder(childFolder), "ModelCheck.log"), lines);
                }
            }
            catch (Exception e)
            {
                // Errors are keyed by file name, so a later error for the same file overwrites the
                // earlier one.
                dic[fileName] = "模型检查：" + e.Message;
            }
        }

        /// <summary>记录文件名和它第几次出模型</summary>
        public static void WriteNumLog(string fileName, string childFolder)
        {
            string log = Path.Combine(GetOutFolder(childFolder), "ExportNum.log");
            // Counts earlier lines whose first tab-separated field equals fileName, so the third
            // export of a.rvt writes "a.rvt", tab, "3". A missing log counts as zero.
            int count = File.Exists(log) ? File.ReadLines(log).Count(l => l.Split('\t')[0] == fileName) : 0;
            File.AppendAllText(log, fileName + "\t" + (count + 1) + Environment.NewLine);
        }

        public static string GetGfcPath(string docName, string childFolder)
        {
            // For example, docName "a" with product type GTJ gives a.rvt(GTJ).gfc2 in the output
            // folder.
            return Path.Combine(GetOutFolder(childFolder), docName + ".rvt(" + RevitModel.Current().ProductType + ").gfc2");
        }

        public static void ExportTimeExcel(bool append, int elapsedMs, int gld, int gfa, int memoryKb, int peakKb, string childFolder)
        {
            // Writes one row per call. When append is false, any earlier file is deleted first.
            WriteCsv("ExportTime.csv", append, childFolder, new[] { new object[] { Global.Current().ProjectName, elapsedMs, gld, gfa, memoryKb, peakKb } });
        }

        public static void ExportLogExcel(bool append, string childFolder)
        {
            // Writes one row per category from the statistics that GfcExporter.Export refills, for
            // example "Demo","Walls","1".
            WriteCsv("ExportLog.csv", append, childFolder, ExportReportUtil.GLDElementStatistics.Select(s => new object[] { Global.Current().ProjectName, s.Key, s.Value }));
        }

        private static void WriteCsv(string name, bool append, string childFolder, IEnumerable<object[]> rows)
        {
            string path = Path.Combine(GetOutFolder(childFolder), name);
            if (!append)
            {
                // File.Delete does nothing when the file is absent, so the first run needs no
                // existence check.
                File.Delete(path);
            }
            // Every value is quoted and inner quotes are doubled, so the value Say "hi" is written
            // as "Say ""hi""".
            File.AppendAllLines(path, rows.Select(r => string.Join(",", r.Select(v => "\"" + v.ToString().Replace("\"", "\"\"") + "\""))), Encoding.UTF8);
        }

        public static void WriteModelCheckError(Dictionary<string, string> dic)
        {
            // Always writes to SavePath itself, never to a child folder, with one key：value line
            // per entry.
            File.AppendAllLines(Path.Combine(GetOutFolder(null), "ModelCheckError.log"), dic.Select(d => d.Key + "：" + d.Value));
        }

        public static void WriteExportError(Dictionary<string, string> dic)
        {
            File.AppendAllLines(Path.Combine(GetOutFolder(null), "ExportError.log"), dic.Select(d => d.Key + "：" + d.Value));
        }

        public static void AutoOpenFile(bool bOpenPath)
        {
            if (bOpenPath)
            {
                // Process.Start with a folder path opens that folder in the shell.
                Process.Start(TestToolsForm.SavePath);
            }
        }
    }
}
