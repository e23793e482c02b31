using System;

namespace AssemblyInfoEditor
{
    /// <summary>
    /// The package and command set strings must stay identical to the GUIDs in
    /// AssemblyInfoEditor.vsct.
    /// </summary>
    static class GuidList
    {
        /// <summary>
        /// Package GUID string
        /// </summary>
        public const string guidVersionPackagePkgString = "5edb8965-9270-463f-9515-283f8df38c95";

        /// <summary>
        /// Command Set GUID string
        /// </summary>
        public const string guidVersionPackageCmdSetString = "99f6df3b-cf49-4bd5-a89d-2668de127ed9";

        /// <summary>
        /// ToolWindow GUID string
        /// </summary>
        public const string guidToolWindowPersistanceString = "f78bf026-6626-4169-b393-1682f6911156";

        /// <summary>
        /// The command set associated with the tool window
        /// </summary>
        public static readonly Guid guidVersionPackageCmdSet = new Guid(guidVersionPackageCmdSetString);
    }
}
