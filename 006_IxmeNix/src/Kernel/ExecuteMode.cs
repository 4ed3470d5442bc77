namespace IxmeNix.Kernel
{
    /// <summary>
    /// 表示当前程序的运行标准参数因素
    /// </summary>
    public enum ExecuteMode
    {
        /// <summary>
        /// 自动更新
        /// </summary>
        AutoUpdate,

        /// <summary>
        /// 手动手动
        /// </summary>
        ManualUpdate,

        /// <summary>
        /// 响应Toast Action启动
        /// </summary>
        ToastActivated,

        /// <summary>
        /// 显示帮助并退出
        /// </summary>
        Help
    }
}
