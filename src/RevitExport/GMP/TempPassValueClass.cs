/*
 * Plain holder for a project name passed between export steps.
 */
namespace RevitExport.GMP
{
    /// <summary>两次出模型之间传递的值</summary>
    public class TempPassValueClass
    {
        public string ProjectName;
    }
}
