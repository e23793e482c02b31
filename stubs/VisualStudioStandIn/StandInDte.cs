// A stand-in for Visual Studio: a plain in-memory model of its automation object, not Visual Studio
// itself. Only what the package's code uses works; every other member throws NotImplementedException.
using System;
using EnvDTE;

namespace VisualStudioStandIn
{
    public class StandInDte : DTE
    {
        public StandInDte()
        {
            Events = new StandInEvents();
            Solution = new StandInSolution(Events.SolutionEvents);
        }

        public StandInEvents Events { get; }
        public StandInSolution Solution { get; }
        Events DTE.Events => Events;
        Solution DTE.Solution => Solution;

        // Not used by the code that runs on this stand-in.
        public Document ActiveDocument => throw new NotImplementedException();
        public object ActiveSolutionProjects => throw new NotImplementedException();
        public Window ActiveWindow => throw new NotImplementedException();
        public AddIns AddIns => throw new NotImplementedException();
        public DTE Application => throw new NotImplementedException();
        public object CommandBars => throw new NotImplementedException();
        public string CommandLineArguments => throw new NotImplementedException();
        public Commands Commands => throw new NotImplementedException();
        public ContextAttributes ContextAttributes => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public Debugger Debugger => throw new NotImplementedException();
        public vsDisplay DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Documents Documents => throw new NotImplementedException();
        public string Edition => throw new NotImplementedException();
        public string FileName => throw new NotImplementedException();
        public Find Find => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public Globals Globals => throw new NotImplementedException();
        public ItemOperations ItemOperations => throw new NotImplementedException();
        public int LocaleID => throw new NotImplementedException();
        public Macros Macros => throw new NotImplementedException();
        public DTE MacrosIDE => throw new NotImplementedException();
        public Window MainWindow => throw new NotImplementedException();
        public vsIDEMode Mode => throw new NotImplementedException();
        public string Name => throw new NotImplementedException();
        public ObjectExtenders ObjectExtenders => throw new NotImplementedException();
        public string RegistryRoot => throw new NotImplementedException();
        public SelectedItems SelectedItems => throw new NotImplementedException();
        public SourceControl SourceControl => throw new NotImplementedException();
        public StatusBar StatusBar => throw new NotImplementedException();
        public bool SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public UndoContext UndoContext => throw new NotImplementedException();
        public bool UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string Version => throw new NotImplementedException();
        public WindowConfigurations WindowConfigurations => throw new NotImplementedException();
        public Windows Windows => throw new NotImplementedException();
        public void ExecuteCommand(string CommandName, string CommandArgs) => throw new NotImplementedException();
        public object GetObject(string Name) => throw new NotImplementedException();
        public bool get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();
        public Window OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public Properties get_Properties(string Category, string Page) => throw new NotImplementedException();
        public void Quit() => throw new NotImplementedException();
        public string SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();
    }

    public class StandInEvents : Events
    {
        public StandInSolutionEvents SolutionEvents { get; } = new StandInSolutionEvents();
        public StandInBuildEvents BuildEvents { get; } = new StandInBuildEvents();
        SolutionEvents Events.SolutionEvents => SolutionEvents;
        BuildEvents Events.BuildEvents => BuildEvents;

        // Not used by the code that runs on this stand-in.
        public DTEEvents DTEEvents => throw new NotImplementedException();
        public DebuggerEvents DebuggerEvents => throw new NotImplementedException();
        public FindEvents FindEvents => throw new NotImplementedException();
        public ProjectItemsEvents MiscFilesEvents => throw new NotImplementedException();
        public SelectionEvents SelectionEvents => throw new NotImplementedException();
        public ProjectItemsEvents SolutionItemsEvents => throw new NotImplementedException();
        public object GetObject(string Name) => throw new NotImplementedException();
        public CommandBarEvents get_CommandBarEvents(object CommandBarControl) => throw new NotImplementedException();
        public CommandEvents get_CommandEvents(string Guid, int ID) => throw new NotImplementedException();
        public DocumentEvents get_DocumentEvents(Document Document) => throw new NotImplementedException();
        public OutputWindowEvents get_OutputWindowEvents(string Pane) => throw new NotImplementedException();
        public TaskListEvents get_TaskListEvents(string Filter) => throw new NotImplementedException();
        public TextEditorEvents get_TextEditorEvents(TextDocument TextDocumentFilter) => throw new NotImplementedException();
        public WindowEvents get_WindowEvents(Window WindowFilter) => throw new NotImplementedException();
    }

    public class StandInSolutionEvents : SolutionEvents
    {
        public event _dispSolutionEvents_OpenedEventHandler Opened;
        public event _dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;

        /// <summary>
        /// Opened and BeforeClosing fire here only when StandInSolution's Open and Close call these
        /// methods, whereas Visual Studio raises them itself when a solution opens or begins to
        /// close.
        /// </summary>
        internal void RaiseOpened() => Opened?.Invoke();
        internal void RaiseBeforeClosing() => BeforeClosing?.Invoke();

        // Not used by the code that runs on this stand-in.
        public event _dispSolutionEvents_AfterClosingEventHandler AfterClosing { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispSolutionEvents_ProjectAddedEventHandler ProjectAdded { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispSolutionEvents_ProjectRemovedEventHandler ProjectRemoved { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispSolutionEvents_ProjectRenamedEventHandler ProjectRenamed { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispSolutionEvents_QueryCloseSolutionEventHandler QueryCloseSolution { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispSolutionEvents_RenamedEventHandler Renamed { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
    }

    public class StandInBuildEvents : BuildEvents
    {
        /// <summary>
        /// Only BeginBuild raises this event here, and nothing is built; Visual Studio raises
        /// OnBuildBegin when a real build starts and follows it with OnBuildDone, which this stub
        /// never raises.
        /// </summary>
        public event _dispBuildEvents_OnBuildBeginEventHandler OnBuildBegin;

        /// <summary>
        /// Raises OnBuildBegin as Visual Studio does when a build of this scope and action starts.
        /// </summary>
        public void BeginBuild(vsBuildScope scope, vsBuildAction action) => OnBuildBegin?.Invoke(scope, action);

        // Not used by the code that runs on this stand-in.
        public event _dispBuildEvents_OnBuildDoneEventHandler OnBuildDone { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispBuildEvents_OnBuildProjConfigBeginEventHandler OnBuildProjConfigBegin { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
        public event _dispBuildEvents_OnBuildProjConfigDoneEventHandler OnBuildProjConfigDone { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
    }
}
