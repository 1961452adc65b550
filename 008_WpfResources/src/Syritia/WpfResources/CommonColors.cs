namespace Syritia.WpfResources
{
    /// <summary>
    /// Common resource keys used within the application.
    /// </summary>
    public static class CommonColors
    {
        /// <summary>
        /// Copy image resource key.
        /// </summary>
        public static readonly string CopyImageKey = "SyritiaCopyImageKey";

        /// <summary>
        /// Cut image resource key.
        /// </summary>
        public static readonly string CutImageKey = "SyritiaCutImageKey";

        /// <summary>
        /// Paste image resource key.
        /// </summary>
        public static readonly string PasteImageKey = "SyritiaPasteImageKey";

        /// <summary>
        /// Delete image resource key.
        /// </summary>
        public static readonly string DeleteImageKey = "SyritiaDeleteImageKey";
    }
}
