using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls.Test;
using Revit2GFCUI;
using Xunit;

namespace Tests
{
    public class TestToolsCommandTests
    {
        /// <summary>
        /// Each test instance gets a new GUID folder, and xUnit builds one instance per test, so
        /// tests never share files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private string Write(string path, string text)
        {
            path = Path.Combine(_root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        private string[] Saved(string name)
        {
            return File.ReadAllLines(Path.Combine(_root, "save", name));
        }

        /// <summary>Runs the command; its dialog, on Application.Idle, toggles the boxes named and clicks the button.</summary>
        private void Run(UIApplication app, string button, params string[] toggles)
        {
            // Both static paths are set before the command runs, because the form reads them when
            // it is built.
            TestToolsForm.ProjPath = Path.Combine(_root, "p");
            TestToolsForm.SavePath = Directory.CreateDirectory(Path.Combine(_root, "save")).FullName;
            EventHandler idle = null;
            idle = (s, e) =>
            {
                Form form = Application.OpenForms.OfType<TestToolsForm>().Single();
                Application.Idle -= idle;
                // Each named box is flipped, so passing 出模型 turns export off, since that box
                // starts ticked.
                foreach (CheckBox box in form.Controls.OfType<CheckBox>().Where(b => toggles.Contains(b.Text)))
                {
                    box.Checked = !box.Checked;
                }
                form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
            Application.Idle += idle;
            string message = "";
            // Failed is expected only when no document is active and the button is not 确定, as with
            // 红显 and nothing open.
            Assert.Equal(app.ActiveUIDocument == null && button != "确定" ? Result.Failed : Result.Succeeded, new TestToolsCommand().Execute(new ExternalCommandData { Application = app }, ref message, new ElementSet()));
        }

        [Fact]
        public void ExportChecksAndSkipsExported()
        {
            // a.rvt gives ids 1 to 3 (project information Demo, Wall 1 and an unnamed door) and
            // also holds a warning and an error. The assertions below still expect a.rvt to be
            // exported. c.rvt has no bar and cannot be read.
            Write("p/a.rvt", "Project Information|Demo\nWalls|Wall 1\nDoors|\nWarning|w\nError|e\n");
            Write("p/b.rvt", "Walls|W2\n");
            Write("p/c.rvt", "not a model\n");

            Run(new UIApplication(), "确定", "模型检查", "模型检查日志", "出模型日志");
            // The unnamed door is id 3, so it is the line in the check log, and its element line
            // in the export ends empty.
            Assert.Equal(new[] { "GFC2\tDemo\tGTJ", "1\tProject Information\tDemo", "2\tWalls\tWall 1", "3\tDoors\t" }, Saved("a.rvt(GTJ).gfc2"));
            Assert.Equal(new[] { "a.rvt\t3\t构件名称为空" }, Saved("ModelCheck.log"));
            // The unreadable c.rvt is reported under its file name with the document-open prefix.
            Assert.StartsWith("c.rvt：打开文档：", Saved("ModelCheckError.log").Single());
            Assert.Contains("\"Demo\",\"Walls\",\"1\"", Saved("ExportLog.csv"));
            // Two rows are expected, matching the two files that could be read.
            Assert.Equal(2, Saved("ExportTime.csv").Length);

            UIApplication app = new UIApplication();
            Run(app, "确定");
            // The repeat run with default options adds no row, and afterwards no document is left
            // open.
            Assert.Equal(2, Saved("ExportTime.csv").Length);
            Assert.Empty(app.Application.Documents);
        }

        [Fact]
        public void UpdateResavesModelsIntoChildFolder()
        {
            Write("p/sub/a.rvt", "Walls|A\n");
            Write("p/sub/b.rvt", "Walls|B\nError|e\n");

            // Update and subfolders are switched on, and export keeps its default tick.
            Run(new UIApplication(), "确定", "升级模型", "包含子文件夹");
            Assert.Equal(new[] { "Walls|A" }, Saved("sub/a.rvt"));
            Assert.Equal(new[] { "Walls|B" }, Saved("sub/b.rvt"));
            // Each file is counted once in the child folder's log. Line order is not fixed, hence
            // the sort.
            Assert.Equal(new[] { "a.rvt\t1", "b.rvt\t1" }, Saved("sub/ExportNum.log").OrderBy(l => l));
            Assert.Empty(Directory.GetFiles(_root, "*.gfc2", SearchOption.AllDirectories));
        }

        [Fact]
        public void RedShowAndResetColourTheUnnamedElement()
        {
            UIApplication app = new UIApplication();
            Run(app, "红显");
            Assert.Throws<InvalidOperationException>(() => app.OpenAndActivateDocument(Write("e.rvt", "Error|e\n")));
            // Walls|W gets id 1 and the unnamed door gets id 2.
            var view = app.OpenAndActivateDocument(Write("p/a.rvt", "Walls|W\nDoors|\n")).ActiveView;
            // Check is on and export is flipped off, so only the check result for id 2 feeds the
            // colouring.
            Run(app, "确定", "模型检查", "出模型");

            Run(app, "红显");
            // Only the unnamed element turns red; id 1 keeps no colour.
            Color red = view.GetElementOverrides(new ElementId(2)).ProjectionLineColor;
            Assert.Equal(new byte[] { 255, 0, 0 }, new[] { red.Red, red.Green, red.Blue });
            Assert.Null(view.GetElementOverrides(new ElementId(1)).ProjectionLineColor);

            Run(app, "重置");
            // After reset the stored settings carry no colour.
            Assert.Null(view.GetElementOverrides(new ElementId(2)).ProjectionLineColor);
        }
    }
}
