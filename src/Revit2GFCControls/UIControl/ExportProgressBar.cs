/*
 * A single reusable progress window. instanceSingle returns the live window, or builds a new one
 * when there is none or the last one has been disposed. UpdateProgressBar shows the window, moves
 * the bar and updates the label, then hides the window once the maximum is reached.
 */
using System.Windows.Forms;

namespace Revit2GFCControls.UIControl
{
    /// <summary>出模型进度条</summary>
    public class ExportProgressBar : Form
    {
        private static ExportProgressBar _instance;
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label _label = new Label { Dock = DockStyle.Fill };

        private ExportProgressBar()
        {
            Height = 100;
            // The bar is added last, so it is docked first and takes the top edge, and the label
            // fills the rest.
            Controls.Add(_label);
            Controls.Add(_bar);
        }

        public static ExportProgressBar instanceSingle()
        {
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new ExportProgressBar();
            }
            return _instance;
        }

        public void SetMin(int min)
        {
            _bar.Minimum = min;
        }

        public void SetMax(int max)
        {
            _bar.Maximum = max;
        }

        public void UpdateProgressBar(int position, string text)
        {
            Show();
            // ProgressBar throws if Value falls outside Minimum..Maximum, so SetMin and SetMax
            // must come before any update.
            _bar.Value = position;
            _label.Text = text;
            Refresh();
            if (position >= _bar.Maximum)
            {
                Hide();
            }
        }
    }
}
