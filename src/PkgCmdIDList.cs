namespace AssemblyInfoEditor
{
    /// <summary>
    /// Helper class that exposes all command IDs used across VS Package.
    /// </summary>
    internal static class PkgCmdIDList
    {
        /// <summary>
        /// These values must match the command IDs declared for the package's menu commands.
        /// </summary>
        public const uint cmdidVersionSettings = 0x100;
        public const uint cmdidVersionSettingsWindow = 0x101;
    };
};
