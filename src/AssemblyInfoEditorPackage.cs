using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Marshal = System.Runtime.InteropServices.Marshal;
using AssemblyInfoEditor.Project;
using Microsoft.Win32;

namespace AssemblyInfoEditor
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    /// <remarks>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell.
    /// </remarks>
    // This attribute tells the registration utility (regpkg.exe) that this class needs
    // to be registered as a package.
    [PackageRegistration(UseManagedResourcesOnly = true)]
    // This attribute is used to register the informations needed to show the this package
    // in the Help/About dialog of Visual Studio.
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    [ProvideToolWindow(typeof(AssemblyInfoEditorToolWindow))]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    // The following GUID is for the exported package. 
    [Guid(GuidList.guidVersionPackagePkgString)]
    public sealed class AssemblyInfoEditorPackage : Package
    {
        /// <summary>
        /// The save option passed to IVsWindowFrame.CloseFrame: the tool window has no document to save.
        /// </summary>
        private const uint FrameCloseFlags = (uint)__FRAMECLOSE.FRAMECLOSE_NoSave;

        private static EnvDTE.DTE ideAppObject;
        private EnvDTE.DTE ide;
        private EnvDTE.SolutionEvents ideSolutionEvents;
        private EnvDTE.DTEEvents ideDteEvents;
        private static List<ProjectAssemblyInfo> projects;
        private static ProjectManager prjManager;

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        /// not sited yet inside Visual Studio environment. The place to do all the other 
        /// initialization is the Initialize method.
        /// </summary>
        public AssemblyInfoEditorPackage()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        }

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited,
        /// so this is the place for the code that relies on services provided by Visual Studio.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Follow the solution and the IDE's shutdown; the events objects are held in fields,
            // as the IDE stops raising events on one that nobody holds.
            ide = IDEAppObject;
            ideSolutionEvents = ide.Events.SolutionEvents;
            ideSolutionEvents.Opened += ideSolutionEvents_Opened;
            ideSolutionEvents.BeforeClosing += ideSolutionEvents_BeforeClosing;
            ideDteEvents = ide.Events.DTEEvents;
            ideDteEvents.OnBeginShutdown += ideDteEvents_OnBeginShutdown;

            ProjectManager = CreateProjectManager();

            // Add the command handlers for the menu items (the commands are declared in the .vsct file)
            OleMenuCommandService menuCommandService = (OleMenuCommandService)GetService(typeof(IMenuCommandService));
            menuCommandService.AddCommand(new MenuCommand(MenuItemCallback, new CommandID(GuidList.guidVersionPackageCmdSet, (int)PkgCmdIDList.cmdidVersionSettings)));
            menuCommandService.AddCommand(new MenuCommand(ShowToolWindow, new CommandID(GuidList.guidVersionPackageCmdSet, (int)PkgCmdIDList.cmdidVersionSettingsWindow)));
        }



        /// <summary>
        /// Creates the window if needed. A missing window or frame is reported as
        /// NotSupportedException.
        /// </summary>
        private void ShowToolWindow(object sender, EventArgs e)
        {
            // Get the instance number 0 of this tool window. This window is single instance so this instance
            // is actually the only one.
            // The last flag is set to true so that if the tool window does not exists it will be created.
            ToolWindowPane window = this.FindToolWindow(typeof(AssemblyInfoEditorToolWindow), 0, true);
            if ((null == window) || (null == window.Frame))
            {
                throw new NotSupportedException(Resources.CanNotCreateWindow);
            }
            IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }



        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// See the Initialize method to see how the menu item is associated to this function using
        /// the OleMenuCommandService service and the MenuCommand class.
        /// </summary>
        private void MenuItemCallback(object sender, EventArgs e)
        {
            // Now show the tool window
            ShowToolWindow(this, new EventArgs());
        }

        #region Event Handlers

        private void ideSolutionEvents_Opened()
        {
        }

        private void ideSolutionEvents_BeforeClosing()
        {
            CloseToolWindow();
        }

        private void ideDteEvents_OnBeginShutdown()
        {
            CloseToolWindow();
        }



        /// <summary>
        /// Passing false means a closed window is never created only to be closed again.
        /// </summary>
        private void CloseToolWindow()
        {
            ToolWindowPane window = this.FindToolWindow(typeof(AssemblyInfoEditorToolWindow), 0, false);
            if ((null != window) && (null != window.Frame))
            {
                IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
                windowFrame.CloseFrame(FrameCloseFlags);
            }
        }

        #endregion

        #region Objects and Properties

        /// <summary>
        /// Gets the reference to the Visual Studio IDE global application object
        /// </summary>
        public static EnvDTE.DTE IDEAppObject
        {
            get
            {
                // The IDE object is fetched once from the global service provider and then cached.
                if (ideAppObject != null)
                {
                    return ideAppObject;
                }

                ideAppObject = (EnvDTE.DTE)GetGlobalService(typeof(EnvDTE.DTE));

                return ideAppObject;
            }

            // Whichever branch runs, the assigned value ends up stored, because the service lookup
            // result is overwritten.
            set
            {
                if (ideAppObject != null)
                {
                    ideAppObject = value;
                    return;
                }

                ideAppObject = (EnvDTE.DTE)GetGlobalService(typeof(EnvDTE.DTE));
                ideAppObject = value;
            }
        }

        /// <summary>
        /// This is shared state read by the settings editor. It must be assigned before that editor
        /// is opened.
        /// </summary>
        public static ProjectManager ProjectManager { get => prjManager; set => prjManager = value; }

        /// <summary>
        /// Creates a new project manager instance using the <see cref="AssemblyInfoEditorPackage"/> global IDE instance
        /// </summary>
        /// <returns>The project manager instance</returns>
        public static ProjectManager CreateProjectManager()
        {
            // The IDE object is fetched lazily, so this can run before the getter has ever been
            // used.
            if (ideAppObject == null)
            {
                ideAppObject = (EnvDTE.DTE)GetGlobalService(typeof(EnvDTE.DTE));
            }

            return new ProjectManager(ideAppObject);
        }

        #endregion
    }
}
