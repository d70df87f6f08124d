/*
 * Shared on/off switch whose Enable flag starts true. GetInstance creates the instance on first
 * use and returns that same object afterwards.
 */
namespace Revit2GFCControls.DocumentChanged
{
    /// <summary>文档事件响应开关</summary>
    public class ApplicationEventResponse
    {
        private static ApplicationEventResponse _instance;

        public bool Enable = true;

        public static ApplicationEventResponse GetInstance()
        {
            return _instance ?? (_instance = new ApplicationEventResponse());
        }
    }
}
