using System;
using System.Collections.Generic;
using EnvDTE;

namespace AssemblyInfoEditor.Project
{
    /// <summary>
    /// This is the version management component of the plugin.  It deals primaily with the
    /// management of automatic version numbering of all projects in the solution.
    /// </summary>
    public class ProjectManager
    {
        #region Private Class Members
        private DTE ide;
        private SolutionEvents ideSolutionEvents;
        private BuildEvents ideBuildEvents;
        private ProjectAssemblyInfoCollection asmInfoCollection;
        private bool isReadOnly;
        #endregion

        #region Constructors
        /// <summary>
        /// Follows the solution and its builds through the IDE's events.
        /// </summary>
        /// <param name="ide">The Visual Studio IDE global application object.</param>
        public ProjectManager(DTE ide)
        {
            this.ide = ide;
            asmInfoCollection = new ProjectAssemblyInfoCollection();

            // The events objects are held in fields: the IDE stops raising events on one that
            // nobody holds.
            ideSolutionEvents = ide.Events.SolutionEvents;
            ideSolutionEvents.Opened += ideSolutionEvents_Opened;
            ideSolutionEvents.BeforeClosing += ideSolutionEvents_BeforeClosing;
            ideBuildEvents = ide.Events.BuildEvents;
            ideBuildEvents.OnBuildBegin += OnBuildBegin;
        }
        #endregion

        #region Events

        /// <summary>
        /// This event is triggered when the solutio is closed.  It saves all the assembly
        /// information for all open projects.
        /// </summary>
        private void ideSolutionEvents_BeforeClosing()
        {
            // Save all assembly information
            SaveAllProjectAssemblyInfo();
        }


        /// <summary>
        /// This event is triggered when the user opens a soution.  It loads the assembly
        /// information for the new solution.
        /// </summary>
        private void ideSolutionEvents_Opened()
        {
            // Projects of a solution opened before are dropped, so each project is loaded once.
            AssemblyInfoCollection.Clear();
            LoadProjectInfo();
        }

        /// <summary>
        /// This event is triggered before a build is started.  It saves all the assembly information and
        /// used the version management settings to change the version of the assembly.
        /// </summary>
        /// <param name="Scope">Scope of the build.</param>
        /// <param name="Action">Action to be taken.</param>
        protected virtual void OnBuildBegin(EnvDTE.vsBuildScope Scope, EnvDTE.vsBuildAction Action)
        {
            // Save all the assembly info...
            SaveAllProjectAssemblyInfo();

            // Only Build and Rebuild All bump the version; clean, deploy and other actions still
            // save the settings above but leave the numbers unchanged.
            if (Action == vsBuildAction.vsBuildActionBuild || Action == vsBuildAction.vsBuildActionRebuildAll)
            {
                // Every loaded project is incremented on each build, whatever the build scope, and
                // ProjectAssemblyInfo does not consult IsVersionManagementEnabled on this path.
                foreach (ProjectAssemblyInfo asmInfo in asmInfoCollection)
                {
                    // Increment the version then save it
                    asmInfo.Version.Increment(DateTime.Now);
                    // Both attributes get the same string, so the assembly and file versions stay
                    // in step after each increment.
                    asmInfo.SetProjectProperty("AssemblyVersion", asmInfo.Version.ToString());
                    asmInfo.SetProjectProperty("AssemblyFileVersion", asmInfo.Version.ToString());
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns a reference to the collection of project assembly information.
        /// </summary>
        public ProjectAssemblyInfoCollection AssemblyInfoCollection
        {
            get { return asmInfoCollection; }
            set { asmInfoCollection = value; }
        }
        #endregion Public Properties

        #region Public Methods

        public void LoadProjectInfo()
        {
            // With no solution open, nothing is loaded and the collection keeps whatever it
            // already held.
            if (ide.Solution.IsOpen == true)
            {
                foreach (EnvDTE.Project proj in ide.Solution.Projects)
                {
                    // Only C# and VB project kinds get an entry; other project kinds and solution
                    // folders are skipped, so projects nested inside folders are not reached by
                    // this loop.
                    if (proj.Kind == EnvDTEProjectType.prjKindCSharpProject || proj.Kind == EnvDTEProjectType.prjKindVBProject)
                    {
                        // Load assembly info for the project
                        AssemblyInfoCollection.Add(new ProjectAssemblyInfo(proj));
                    }
                }
            }
        }

        /// <summary>
        /// This function saves the assembly infomration for all projects in the current
        /// solution.  It is typically called whenever a solution closes or before a build
        /// begins.
        /// </summary>
        public void SaveAllProjectAssemblyInfo()
        {
            // Saving writes both the project variables and the assembly properties, so the
            // increment styles persist along with the details.
            foreach (ProjectAssemblyInfo asmInfo in asmInfoCollection)
            {
                asmInfo.SaveSettings();
            }
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Wraps an untyped ArrayList, so the indexers cast on read and any object could be stored by a
    /// caller going through innerList.
    /// </summary>
    public class ProjectAssemblyInfoCollection : ICollection<ProjectAssemblyInfo>
    {
        #region Class Members

        protected System.Collections.ArrayList innerList;
        protected bool isReadOnly;

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProjectAssemblyInfoCollection()
            : base()
        {
            this.innerList = new System.Collections.ArrayList();
            this.isReadOnly = false;
        }
        #endregion

        #region Indexers
        public virtual ProjectAssemblyInfo this[int Index]
        {
            get { return (ProjectAssemblyInfo)innerList[Index]; }
            set { innerList[Index] = value; }
        }

        /// <summary>
        /// Matches on Project.Name; if two projects share a name, the getter returns the first
        /// match.
        /// </summary>
        public virtual ProjectAssemblyInfo this[string projectName]
        {
            get
            {
                foreach (ProjectAssemblyInfo item in innerList)
                {
                    if (item.Project.Name == projectName)
                    {
                        return item;
                    }
                }
                return null;
            }
            set
            {
                // Stays -1 when no project has the given name, in which case the index setter
                // below throws on the ArrayList.
                int index = -1;
                foreach (ProjectAssemblyInfo item in innerList)
                {
                    if (item.Project.Name == projectName)
                    {
                        // Overwrites on each match, so with duplicate names the last matching
                        // entry is the one replaced.
                        index = innerList.IndexOf(item);
                    }
                }
                this[index] = value;
            }
        }

        #endregion

        #region ICollection<ProjectAssemblyInfo> Members

        public virtual void Add(ProjectAssemblyInfo item)
        {
            this.innerList.Add(item);
        }

        public virtual void Clear()
        {
            innerList.Clear();
        }

        public virtual bool Contains(ProjectAssemblyInfo item)
        {
            return innerList.Contains(item);
        }

        public virtual void CopyTo(ProjectAssemblyInfo[] array, int arrayIndex)
        {
            innerList.CopyTo(array, arrayIndex);
        }

        public virtual int Count
        {
            get { return innerList.Count; }
        }

        public virtual bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        public virtual bool Remove(ProjectAssemblyInfo item)
        {
            // Contains followed by Remove scans the list twice; only the first equal entry is
            // removed.
            if (innerList.Contains(item))
            {
                innerList.Remove(item);
                return true;
            }
            return false;
        }
        #endregion

        #region IEnumerable<ProjectAssemblyInfo> Members

        public virtual System.Collections.Generic.IEnumerator<ProjectAssemblyInfo> GetEnumerator()
        {
            // The enumerator reads the live collection through its indexer, so items added during
            // a loop are visited and no change-version check is made.
            return new ProjectAssemblyInfoEnumerator(this);
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ProjectAssemblyInfoEnumerator(this);
        }
        #endregion
    }

    public class ProjectAssemblyInfoEnumerator : System.Collections.Generic.IEnumerator<ProjectAssemblyInfo>
    {
        #region Constructors

        /// <summary>
        /// Leaves the collection null, so MoveNext throws on this instance until a collection is
        /// assigned.
        /// </summary>
        public ProjectAssemblyInfoEnumerator()
            : base()
        {

        }

        public ProjectAssemblyInfoEnumerator(ProjectAssemblyInfoCollection enumerableCollection)
        {
            this.collection = enumerableCollection;
            this.currentItemIndex = -1;
            this.currentItem = null;
        }

        #endregion

        #region IEnumerator<ProjectAssemblyInfo> Members

        /// <summary>
        /// Clears the collection reference, so MoveNext after Dispose throws instead of returning
        /// false.
        /// </summary>
        public void Dispose()
        {
            this.collection = null;
            this.currentItem = null;
            this.currentItemIndex = -1;
        }

        #endregion

        #region Public Members

        public virtual ProjectAssemblyInfo Current
        {
            get { return currentItem; }
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return currentItem; }
        }

        /// <summary>
        /// The index keeps advancing past the end on repeated calls, and each call still returns
        /// false because the index stays at or above Count.
        /// </summary>
        public virtual bool MoveNext()
        {
            currentItemIndex++;

            if (currentItemIndex < collection.Count)
            {
                currentItem = collection[currentItemIndex];
            }
            else
            {
                return false;
            }
            return true;
        }

        public virtual void Reset()
        {
            this.currentItem = null;
            this.currentItemIndex = -1;
        }

        #endregion

        #region Protected Members
        protected ProjectAssemblyInfoCollection collection;
        protected ProjectAssemblyInfo currentItem;
        protected int currentItemIndex;
        #endregion
    }

    /// <summary>
    /// This class exports project type GUID's to avoid hardcoding them
    /// throughout the project.
    /// </summary>
    internal abstract class EnvDTEProjectType
    {
        /// <summary>
        /// These are the project-kind GUIDs that EnvDTE reports through Project.Kind, compared as
        /// exact strings.
        /// </summary>
        public const string prjKindCSharpProject = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        public const string prjKindVBProject = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
        public const string prjKindVSAProject = "{13B7A3EE-4614-11D3-9BC7-00C04F79DE25}";

        /// <summary>
        /// The protected constructor with the abstract modifier keeps this class as a holder of
        /// constants only.
        /// </summary>
        protected EnvDTEProjectType()
        {
        }
    }
}
