namespace RevitAnalyzer
{
    /// <summary>进度前进到position</summary>
    public delegate void ProceedDelegate(int position);

    /// <summary>取消</summary>
    public delegate void CancelDelegate();

    /// <summary>设置进度最大值</summary>
    public delegate void SetMaxCountDelegate(int count);
}
