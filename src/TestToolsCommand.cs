/*
 * Batch-processes folders of Revit project files. A dialog collects up to five source folders and
 * a set of options, then each *.rvt file is opened and either upgraded and saved under the save
 * folder, or model-checked and exported to a GFC file. While the batch runs, the application event
 * response is disabled, a global batch flag is set, and a FailuresProcessing handler suppresses
 * warnings and resolves errors so no dialogs stop the loop; all three are restored on both the
 * normal and the exception exit. Per-file errors are collected in dictionaries keyed by file name
 * and written out after each folder. Export runs a model exporter, then an analysis engine
 * reporting to a shared progress bar, then a second exporter that receives the value object
 * produced by the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;
using System.Diagnostics;
using Revit2GFCControls;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.UIControl;
using RevitExport;
using Revit2GFCControls.Test;
using Revit2GFCModel;
using Revit2GFCCore;
using RevitExport.GMP;
using RevitExport.GMP.ExportFoundation;
namespace Revit2GFCUI
{
    /// <summary>
    /// QTTT工具脚本，选择项目目录和保存目录进行批量出模型。
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class TestToolsCommand : IExternalCommand
    {
        /// <summary>
        /// Assigned in AutoExport before the analysis delegates are built; Progress and SetMaxCount
        /// dereference it, so they may only be reached through those delegates.
        /// </summary>
        private ExportProgressBar _progressBar;

        /// <summary>
        /// True when any *.gfc2 file under the save folder, at any depth, is named "&lt;doc
        /// name&gt;.rvt(GTJ).gfc2". Only the name is compared, so a match in any
        /// subfolder counts.
        /// </summary>
        private bool hasGfcFile(Document doc)
        {
            SearchOption subdir = SearchOption.AllDirectories;
            // Uses the static save path chosen in the form; if that folder does not exist GetFiles
            // throws, and in Execute this lands in the per-file catch and is recorded for that
            // file.
            DirectoryInfo folder = new DirectoryInfo(TestToolsForm.SavePath);
            foreach (FileInfo NextFile in folder.GetFiles("*.gfc2", subdir))
            {

                // Example: a document named Tower matches only a file named exactly
                // Tower.rvt(GTJ).gfc2; CompareTo returning 0 means the two names are equal.
                if (NextFile.Name.CompareTo(RevitController.GetDocName(doc) + ".rvt(GTJ).gfc2") == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// external command执行本方法时自动调用，同时传入CommandData对象、Element对象
        /// </summary>
        /// <param name="commandData">CommandData对象</param>
        /// <param name="messages">运行发生异常后，提示信息</param>
        /// <param name="elements">Element对象</param>
        /// <returns>external command结果</returns>
        public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
        {
                // Disabled before the try block and re-enabled on both exit paths, so document
                // events raised while batch files open and close are not acted on.
                ApplicationEventResponse.GetInstance().Enable = false;
            try
            {
                // Global batch flag stays set for the whole run and is cleared in both the success
                // and the failure branch.
                Global.Current().IsBatchExport = true;
                // The handler is attached before any model is opened, so failures raised while
                // opening, upgrading or exporting are handled without dialogs.
                commandData.Application.Application.FailuresProcessing += Application_FailuresProcessing;


                // The dialog result picks the mode: OK runs the batch, Yes and No act on the
                // active document's check results, and any other result goes straight to cleanup.
                TestToolsForm form = new TestToolsForm();
                DialogResult dialogResult = form.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {

                    // Only non-empty path fields are collected, in fixed order, so at most five
                    // folders are processed; the same folder entered twice is processed twice.
                    List<string> listProjPath = new List<string>();

                    if (!string.IsNullOrEmpty(TestToolsForm.ProjPath))
                    {
                        listProjPath.Add(TestToolsForm.ProjPath);
                    }

                    if (!string.IsNullOrEmpty(TestToolsForm.ProjPath1))
                    {
                        listProjPath.Add(TestToolsForm.ProjPath1);
                    }

                    if (!string.IsNullOrEmpty(TestToolsForm.ProjPath2))
                    {
                        listProjPath.Add(TestToolsForm.ProjPath2);
                    }

                    if (!string.IsNullOrEmpty(TestToolsForm.ProjPath3))
                    {
                        listProjPath.Add(TestToolsForm.ProjPath3);
                    }

                    if (!string.IsNullOrEmpty(TestToolsForm.ProjPath4))
                    {
                        listProjPath.Add(TestToolsForm.ProjPath4);
                    }

                    foreach (string strPath in listProjPath)
                    {
                        // Created fresh for each folder so each folder's errors are written out
                        // separately once its files are done.
                        Dictionary<string, string> dicModelCheckException = new Dictionary<string, string>();
                        Dictionary<string, string> dicExportException = new Dictionary<string, string>();


                        //遍历文件夹下所有rvt文件
                        DirectoryInfo folder = new DirectoryInfo(strPath);
                        // The subfolder flag controls both recursion and whether the containing
                        // folder's name is carried into logs and output paths.
                        SearchOption subdir = (form.bChildFloder) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                        foreach (FileInfo file in folder.GetFiles("*.rvt", subdir))
                        {
                            Document doc = null;
                            try
                            {

                                //获得项目文件信息，输出日志时需要用到
                                string strChildFolder = TestToolsUtil.GetChildFolder(file.DirectoryName);
                                // With a null subfolder name, AutoUpdate saves straight into the
                                // save folder instead of a subfolder.
                                if (!form.bChildFloder)
                                {
                                    strChildFolder = null;
                                }

                                // Upgrade mode replaces check and export: AutoUpdate opens, saves
                                // and closes the file itself, and the loop moves to the next file.
                                if (form.bUpdate)
                                {
                                    AutoUpdate(commandData, file, strChildFolder);
                            continue;
                        }

                                //获得项目文件信息，输出日志时需要用到
                                string strFileName = file.Name;



                                //设置项目，打开文档，获得文档对象doc
                                doc = TestToolsUtil.ProjectSet(commandData, file, dicModelCheckException);

                                // A null document means nothing was opened, so there is nothing to
                                // close before skipping.
                                if(doc==null)
                                {
                                    continue;
                                }

                                // Models with an existing export file are skipped before model
                                // check.
                                if (hasGfcFile(doc))
                                {
                                    // Close(false) discards changes; the document must be closed
                                    // here because the loop's own close step is bypassed by
                                    // continue.
                                    doc.Close(false);
                                    continue;
                                }

                                //modelcheck
                                TestToolsUtil.AutoModelCheck(commandData.Application, form.bModelCheck, form.bCheckLog, dicModelCheckException, strFileName, strChildFolder);

                                //export
                                if (form.bExport)
                                {
                                    //记录出模型次数
                                    TestToolsUtil.WriteNumLog(strFileName, strChildFolder);
                                    // The multi-folder flag only affects export output; the count
                                    // log written just above still receives the subfolder name.
                                    if (!form.bMultiFolder)
                                    {
                                        strChildFolder = null;
                                    }
                            // AutoExport catches its own exceptions into the export dictionary, so
                            // an export failure does not reach the outer catch and the document is
                            // still closed below.
                            AutoExport(doc, form.bExportLog, dicExportException, strFileName, strChildFolder);
                        }


                                //关闭文档
                                doc.Close(false);

                                //reset GMonitorDatabase
                                RevitAnalyzer.RevitMonitor.GMonitorDatabase.Instance().Clear();
                        }
                            catch (Exception e)
                            {
                                // Keyed by file name only, so a later failure overwrites an
                                // earlier message for that key, and same-named files in different
                                // subfolders share one entry.
                                dicModelCheckException[file.Name] = "总体流程：" + e.Message;
                                // The null-conditional covers a failure thrown before ProjectSet
                                // returned a document.
                                doc?.Close(false);
                            }
                        }

                        // Errors are written once per folder, after every file in it has been
                        // tried.
                        TestToolsUtil.WriteModelCheckError(dicModelCheckException);
                        TestToolsUtil.WriteExportError(dicExportException);
                        TestToolsUtil.AutoOpenFile(form.bOpenPath);


                    }

                }
                else if (dialogResult == DialogResult.Yes)
                {

                        // Yes highlights the stored check results in the active document.
                        ModelCheck.CheckResultController.RedShow(commandData.Application.ActiveUIDocument, ModelCheck.ResourceManager.MCModel());

                }
                else if (dialogResult == DialogResult.No)
                {
                        // No clears the highlighted check results from the active document.
                        ModelCheck.CheckResultController.Reset(commandData.Application.ActiveUIDocument, ModelCheck.ResourceManager.MCModel());

                }

                // Cleanup mirrors the setup and runs before the external script, so the script
                // starts with batch mode already off.
                commandData.Application.Application.FailuresProcessing -= Application_FailuresProcessing;
                ApplicationEventResponse.GetInstance().Enable = true;
                Global.Current().IsBatchExport = false;

                // Starts a batch script in a fixed working directory with a fixed argument and
                // blocks until it exits; any failure to start it is swallowed, so the command
                // still returns Succeeded.
                Process process = null;
                try
                {
                    process = new Process();
                    process.StartInfo.WorkingDirectory = "E:\\IntegrationTest_New\\test\\03非功能TestCase\\01效率和内存监测TestCase\\03小版本升级效率测试\\";
                    process.StartInfo.FileName = "run.bat";
                    process.StartInfo.Arguments = "10";
                    process.Start();
                    process.WaitForExit();
                }
                catch (Exception)
                {
                }
                return Result.Succeeded;
            }
            catch (Exception)
            {
                // Same cleanup as the normal path; the command then reports Failed.
                commandData.Application.Application.FailuresProcessing -= Application_FailuresProcessing;
                ApplicationEventResponse.GetInstance().Enable = true;
                Global.Current().IsBatchExport = false;
                return Result.Failed;
            }
        }

        /// <summary>
        /// 错误处理事件
        /// </summary>
        /// <param name="sender">系统架构</param>
        /// <param name="e">以其他方式操作参数e</param>

        public void Application_FailuresProcessing(Object sender, FailuresProcessingEventArgs e)
        {

            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            // With no failure messages the transaction continues unchanged.
            if (failureMessages.Count < 1)
            {

                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            foreach (FailureMessageAccessor message in failureMessages)
            {

                switch (message.GetSeverity())
                {

                    case FailureSeverity.Warning:
                        // Deletes every warning in the accessor the first time any warning is met,
                        // so no warning dialog appears.
                        failuresAccessor.DeleteAllWarnings();
                        break;
                    case FailureSeverity.Error:
                        // Asks Revit to resolve the error with its resolution, so the pending
                        // change can go through instead of being rolled back.
                        failuresAccessor.ResolveFailure(message);
                        break;
                    default: break;
                }
            }


            // ProceedWithCommit lets the transaction commit after warnings are removed and errors
            // resolved, which keeps opening, upgrading and exporting going unattended.
            e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);

        }


        /// <summary>
        /// 执行更新模型操作
        /// </summary>
        /// <param name="commandData">CommandData对象</param>
        /// <param name="file">rvt文件</param>
        /// <param name="strChildFolder">rvt文件所在文件夹的最后一级文件夹名</param>
        public void AutoUpdate(ExternalCommandData commandData, FileInfo file, string strChildFolder)
        {

            OpenOptions oo = new OpenOptions();
            // Opens workshared files detached from their central model with the transmitted flag
            // cleared, so the copy can be saved elsewhere as a new central.
            oo.DetachFromCentralOption = DetachFromCentralOption.ClearTransmittedSaveAsNewCentral;
            FilePath fp = new FilePath(file.FullName);
            Document newDoc = commandData.Application.Application.OpenDocumentFile(fp, oo);

            // The project name comes from the project information, falling back to the document
            // title when there is none.
            ProjectInfo projectInfo = newDoc.ProjectInformation;
            if (projectInfo == null)
            {
                Global.Current().ProjectName = newDoc.Title;
            }
            else
            {
                Global.Current().ProjectName = projectInfo.Name;
            }
            // Location is the assembly file path, so Parent is its folder and Parent.Parent the
            // folder above it; for C:\a\b\x.dll this gives C:\a.
            Global.Current().Init(new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.Parent.FullName);

            TestToolsUtil.start(newDoc);
            TestToolsUtil.WriteNumLog(file.Name, strChildFolder);

            SaveAsOptions saveOption = new SaveAsOptions();
            // Overwriting allows the batch to be rerun into the same save folder; one backup is
            // kept.
            saveOption.OverwriteExistingFile = true;
            saveOption.MaximumBackups = 1;
            string filepath = TestToolsForm.SavePath;
            if (!string.IsNullOrEmpty(strChildFolder))
            {
                // The subfolder name is appended with no separator, so the save path must end with
                // one; D:\out\ plus Proj gives D:\out\Proj.
                filepath += strChildFolder;
            }
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            // The upgraded file keeps its original file name inside the target folder.
            filepath = filepath + "//" + file.Name;
            newDoc.SaveAs(filepath, saveOption);
            newDoc.Close();
        }

        /// <summary>
        /// Passed to the analysis engine as the cancel callback; it does nothing, so the analysis
        /// cannot be stopped from here.
        /// </summary>
        private void Cancel()
        {

        }

        private void Progress(int position)
        {

            // Called by the analysis engine through the progress delegate with the current
            // position.
            _progressBar.UpdateProgressBar(position, "正在进行模型分析");
        }

        private void SetMaxCount(int count)
        {

            // Called by the analysis engine to set the bar's upper bound before positions are
            // reported.
            _progressBar.SetMax(count);
        }
        /// <summary>
        /// 执行出模型操作
        /// </summary>
        /// <param name="doc">doc对象</param>
        /// <param name="bExportLog">是否记录输出模型日志</param>
        /// <param name="dicExportException">写出模型产生异常后，保存提示信息</param>
        /// <param name="strFileName">rvt文件</param>
        /// <param name="strChildFolder">rvt文件所在文件夹的最后一级文件夹名</param>
        public void AutoExport(Document doc, bool bExportLog, Dictionary<string, string> dicExportException, string strFileName, string strChildFolder)
        {
            // The output path is built from the document name and, when given, the subfolder name.
            string gfcpath = TestToolsUtil.GetGfcPath(RevitController.GetDocName(doc), strChildFolder);

            Process proc = Process.GetCurrentProcess();
            // Baseline working set in bytes; the memory figures reported later are growth above
            // this value.
            long mem = proc.WorkingSet64;


            try
            {
                string strProductType = RevitModel.Current().ProductType;

                // The first exporter's PassValueClass is handed to the second exporter, so this
                // export must finish before the second one starts.
                GfcModelExporter gfcModelExport = new GfcModelExporter(gfcpath, strProductType, false);
                gfcModelExport.startTime = DateTime.Now;
                gfcModelExport.Export();
                TempPassValueClass myPassValueClass = gfcModelExport.PassValueClass;
                // The singleton bar must be assigned before the delegates below can call Progress
                // or SetMaxCount.
                _progressBar = ExportProgressBar.instanceSingle();
                _progressBar.SetMin(0);
                RevitAnalyzer.ProceedDelegate proceed = new RevitAnalyzer.ProceedDelegate(Progress);
                RevitAnalyzer.CancelDelegate cancel = new RevitAnalyzer.CancelDelegate(Cancel);
                RevitAnalyzer.SetMaxCountDelegate setMax = new RevitAnalyzer.SetMaxCountDelegate(SetMaxCount);
                RevitAnalyzer.ProgessBarDelegate pbd = new RevitAnalyzer.ProgessBarDelegate(setMax, proceed, cancel);
                // The same singleton database is fetched before analysis and passed to the second
                // exporter once analysis is done.
                RevitAnalyzer.GDatabase db = RevitAnalyzer.GDatabase.Instance();
                RevitAnalyzer.ModelAnalysisEngine engine = new RevitAnalyzer.ModelAnalysisEngine(pbd);
                engine.Analysis();

                var exporter = new GfcExporter(gfcpath, strProductType, false);
                exporter.PassValueClass = myPassValueClass;
                exporter.Export(db);

                // Elapsed milliseconds from the first exporter's start through the end of the
                // second export.
                int exportTime = Convert.ToInt32((DateTime.Now - gfcModelExport.startTime).TotalMilliseconds);
                int gldCount = ExportReportUtil.GLDElementStatistics.Sum(e => e.Value);
                int gfaCount = ModelCheck.ResourceManager.ExportModel().Total.Count;

                // Each difference is cast to int and then divided by 1024 to give kilobytes;
                // 52,428,800 bytes of growth reports as 51,200, and the value is negative if the
                // working set shrank.
                TestToolsUtil.ExportTimeExcel(true, exportTime, gldCount, gfaCount, (int)(Process.GetCurrentProcess().WorkingSet64 - mem) / 1024, (int)(Process.GetCurrentProcess().PeakWorkingSet64 - mem) / 1024, strChildFolder);
                if (bExportLog)
                {
                    TestToolsUtil.ExportLogExcel(true, strChildFolder);
                }

            }
            catch (Exception e)
            {
                // Only the message is kept, keyed by file name, and the batch continues with the
                // next file.
                dicExportException[strFileName] = e.Message;
            }
        }
    }
}
