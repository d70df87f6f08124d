/*
 * Process-wide settings object, created on the first Current call. Init only stores the folder it
 * is given.
 */
namespace Revit2GFCCore
{
    /// <summary>全局设置</summary>
    public class Global
    {
        private static Global _current;

        public bool IsBatchExport;

        public string ProjectName;

        public string Folder;

        public static Global Current()
        {
            return _current ?? (_current = new Global());
        }

        public void Init(string folder)
        {
            Folder = folder;
        }
    }
}
