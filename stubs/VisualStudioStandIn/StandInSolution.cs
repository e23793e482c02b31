// A stand-in for Visual Studio: a plain in-memory model of its solution and project list, not
// Visual Studio itself. Only what the package's code uses works; every other member throws
// NotImplementedException.
using System;
using System.Collections;
using System.Collections.Generic;
using EnvDTE;

namespace VisualStudioStandIn
{
    public class StandInSolution : Solution
    {
        private readonly StandInSolutionEvents events;

        public StandInSolution(StandInSolutionEvents events)
        {
            this.events = events;
        }

        public bool IsOpen { get; private set; }
        public StandInProjects Projects { get; } = new StandInProjects();
        Projects _Solution.Projects => Projects;

        /// <summary>
        /// Opens the solution: IsOpen turns true, then SolutionEvents.Opened is raised.
        /// </summary>
        public void Open()
        {
            IsOpen = true;
            events.RaiseOpened();
        }

        /// <summary>
        /// Closes the solution: SolutionEvents.BeforeClosing is raised, then IsOpen turns false and
        /// each project drops the variables that are not marked to persist.
        /// </summary>
        public void Close()
        {
            events.RaiseBeforeClosing();
            IsOpen = false;
            foreach (StandInProject project in Projects)
            {
                project.Globals.DropUnpersisted();
            }
        }

        // Not used by the code that runs on this stand-in.
        public AddIns AddIns => throw new NotImplementedException();
        public int Count => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public string FileName => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public Globals Globals => throw new NotImplementedException();
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public DTE Parent => throw new NotImplementedException();
        public Properties Properties => throw new NotImplementedException();
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public SolutionBuild SolutionBuild => throw new NotImplementedException();
        public EnvDTE.Project AddFromFile(string FileName, bool Exclusive) => throw new NotImplementedException();
        public EnvDTE.Project AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive) => throw new NotImplementedException();
        public void Close(bool SaveFirst) => throw new NotImplementedException();
        public void Create(string Destination, string Name) => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public ProjectItem FindProjectItem(string FileName) => throw new NotImplementedException();
        public IEnumerator GetEnumerator() => throw new NotImplementedException();
        public EnvDTE.Project Item(object index) => throw new NotImplementedException();
        public void Open(string FileName) => throw new NotImplementedException();
        public string ProjectItemsTemplatePath(string ProjectKind) => throw new NotImplementedException();
        public void Remove(EnvDTE.Project proj) => throw new NotImplementedException();
        public void SaveAs(string FileName) => throw new NotImplementedException();
        public string get_TemplatePath(string ProjectType) => throw new NotImplementedException();
    }

    public class StandInProjects : Projects
    {
        private readonly List<StandInProject> projects = new List<StandInProject>();

        public void Add(StandInProject project) => projects.Add(project);

        public IEnumerator GetEnumerator() => projects.GetEnumerator();

        // Not used by the code that runs on this stand-in.
        public int Count => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string Kind => throw new NotImplementedException();
        public DTE Parent => throw new NotImplementedException();
        public Properties Properties => throw new NotImplementedException();
        public EnvDTE.Project Item(object index) => throw new NotImplementedException();
    }
}
