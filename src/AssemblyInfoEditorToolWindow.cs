using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Windows.Controls;

namespace AssemblyInfoEditor
{
    /// <summary>
    /// This class implements the tool window exposed by this package and hosts a user control.
    ///
    /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
    /// usually implemented by the package implementer.
    ///
    /// This class derives from the ToolWindowPane class provided from the MPF in order to use its
    /// implementation of the IVsWindowPane interface.
    /// </summary>
    [Guid(GuidList.guidToolWindowPersistanceString)]
    public class AssemblyInfoEditorToolWindow : ToolWindowPane
    {
        private EnvDTE.DTE ideObject;
        private EnvDTE.SolutionEvents ideSolutionEvents;
        /// <summary>
        /// This flag keeps repeated project-added or opened events from replacing an editor that is
        /// already shown.
        /// </summary>
        private bool isEditorOpen = false;

        /// <summary>
        /// Shows the editor while a solution is open and the placeholder otherwise, and follows the
        /// solution to swap them.
        /// </summary>
        public AssemblyInfoEditorToolWindow() :
            base(null)
        {
            Caption = Resources.ToolWindowTitle;

            ideObject = AssemblyInfoEditorPackage.IDEAppObject;
            ideSolutionEvents = ideObject.Events.SolutionEvents;
            ideSolutionEvents.ProjectAdded += SolutionEvents_ProjectAdded;
            ideSolutionEvents.BeforeClosing += SolutionEvents_BeforeClosing;
            ideSolutionEvents.Opened += SolutionEvents_Opened;

            if (ideObject.Solution.IsOpen)
            {
                openEditor();
            }
            else
            {
                Content = new SettingsUnavailableControl();
            }
        }

        private void SolutionEvents_ProjectAdded(EnvDTE.Project Project)
        {
            openEditor();
        }

        private void SolutionEvents_BeforeClosing()
        {
            closeEditor();
        }

        private void SolutionEvents_Opened()
        {
            openEditor();
        }

        /// <summary>
        /// Swaps the tool window content between the editor and the placeholder. Each method acts
        /// only on a real state change.
        /// </summary>
        private void openEditor()
        {
            if (!isEditorOpen)
            {
                Content = null;
                Content = new SettingsEditor();
                isEditorOpen = true;
            }
        }

        private void closeEditor()
        {
            if (isEditorOpen)
            {
                Content = null;
                Content = new SettingsUnavailableControl();
                isEditorOpen = false;
            }
        }
    }
}
