/*
 * Builds, in code, a dialog with six folder boxes that each have a browse button, eight option
 * check boxes and four buttons that each carry a different DialogResult. The static path fields
 * fill the boxes when the form is built and receive the box text when it closes, so paths carry
 * over from one opening to the next. The option flags are instance fields copied from the check
 * boxes on close, so callers read them from the same form object after ShowDialog returns.
 */
using System.IO;
using System.Windows.Forms;

namespace Revit2GFCControls.Test
{
    /// <summary>QTTT工具对话框，选择项目目录、保存目录和选项</summary>
    public class TestToolsForm : Form
    {
        public static string ProjPath, ProjPath1, ProjPath2, ProjPath3, ProjPath4, SavePath;

        public bool bChildFloder, bUpdate, bModelCheck, bCheckLog, bExport = true, bExportLog, bMultiFolder, bOpenPath;

        private readonly TextBox[] _paths = new TextBox[6];
        private readonly CheckBox[] _options = new CheckBox[8];

        public TestToolsForm()
        {
            Text = "QTTT工具";
            ClientSize = new System.Drawing.Size(480, 370);
            string[] paths = { ProjPath, ProjPath1, ProjPath2, ProjPath3, ProjPath4, SavePath };
            for (int i = 0; i < 6; i++)
            {
                // Each row sits 30 pixels below the previous one: box 0 is at Top 10 and box 5,
                // the save folder, at Top 160.
                TextBox box = _paths[i] = new TextBox { Text = paths[i], Left = 90, Top = 10 + 30 * i, Width = 330 };
                Button browse = new Button { Text = "...", Left = 430, Top = 9 + 30 * i, Width = 40 };
                // The lambda captures box, which is declared inside the loop body, so each browse
                // button fills its own row.
                browse.Click += (s, e) =>
                {
                    // The folder dialog starts at the box's current text, and the box changes only
                    // on an OK result.
                    using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = box.Text })
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            box.Text = dialog.SelectedPath;
                        }
                    }
                };
                // Rows 0 to 4 are labelled as project folders 1 to 5, and row 5 as the save
                // folder.
                Controls.Add(new Label { Text = i < 5 ? "项目目录" + (i + 1) : "保存目录", Left = 10, Top = 13 + 30 * i, Width = 80 });
                Controls.Add(box);
                Controls.Add(browse);
            }
            string[] options = { "包含子文件夹", "升级模型", "模型检查", "模型检查日志", "出模型", "出模型日志", "按子文件夹输出", "完成后打开保存目录" };
            for (int i = 0; i < 8; i++)
            {
                // Only index 4, the export option, starts ticked, which matches bExport's default
                // of true. Boxes alternate between two columns, so i = 5 lands at Left 240, Top
                // 250.
                _options[i] = new CheckBox { Text = options[i], Checked = i == 4, Left = 10 + 230 * (i % 2), Top = 190 + 30 * (i / 2), Width = 220 };
                Controls.Add(_options[i]);
            }
            string[] buttons = { "确定", "红显", "重置", "取消" };
            DialogResult[] results = { DialogResult.OK, DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
            for (int i = 0; i < 4; i++)
            {
                // The buttons map in order to OK, Yes, No and Cancel. At 118-pixel steps the last
                // button starts at Left 364.
                Controls.Add(new Button { Text = buttons[i], DialogResult = results[i], Left = 10 + 118 * i, Top = 330, Width = 100 });
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // This copy runs on every close, whichever button was pressed, so edits made before
            // Cancel are kept too.
            ProjPath = _paths[0].Text;
            ProjPath1 = _paths[1].Text;
            ProjPath2 = _paths[2].Text;
            ProjPath3 = _paths[3].Text;
            ProjPath4 = _paths[4].Text;
            SavePath = _paths[5].Text;
            // AutoUpdate拼接子文件夹时要求以分隔符结尾
            if (SavePath != "" && !SavePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                SavePath += Path.DirectorySeparatorChar;
            }
            bChildFloder = _options[0].Checked;
            bUpdate = _options[1].Checked;
            bModelCheck = _options[2].Checked;
            bCheckLog = _options[3].Checked;
            bExport = _options[4].Checked;
            bExportLog = _options[5].Checked;
            bMultiFolder = _options[6].Checked;
            bOpenPath = _options[7].Checked;
            // The base call comes last so that FormClosed handlers see the updated fields.
            base.OnFormClosed(e);
        }
    }
}
