using System;
using System.Linq;
using AssemblyInfoEditor.Project;
using AssemblyInfoEditor.VersionManagement;
using EnvDTE;
using VisualStudioStandIn;
using Xunit;

namespace AssemblyInfoEditor.Tests
{
    /// <summary>
    /// Follows the solution's jobs through ProjectManager and ProjectAssemblyInfo on the Visual
    /// Studio stand-in.
    /// </summary>
    public class ProjectManagerTests
    {
        private const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        private const string VBKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
        private const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";

        private readonly StandInDte ide = new StandInDte();
        private readonly ProjectManager manager;

        public ProjectManagerTests()
        {
            manager = new ProjectManager(ide);
        }

        [Fact]
        public void OpeningLoadsTheCSharpAndVBProjectsOnly()
        {
            AddProject("Alpha", CSharpKind, "1.2.3.4");
            AddProject("Gamma", VBKind, "3.1.0.0", "None", "AddOne");
            AddProject("Docs", SolutionFolderKind, "1.0.0.0");

            ide.Solution.Open();

            // Alpha has no persisted variables and so reads as None/None and not enabled; Docs, a
            // solution folder, is in the solution but not in the collection.
            Assert.Equal(new[] { "Alpha 1.2.3.4 None/None False", "Gamma 3.1.0.0 None/AddOne True" }, LoadedProjects());
        }

        [Fact]
        public void BuildBumpsManagedProjectsByTheirStylesAndWritesBothVersions()
        {
            StandInProject alpha = AddProject("Alpha", CSharpKind, "1.2.3.4");
            StandInProject beta = AddProject("Beta", CSharpKind, "2.0.0.0", "AddOne", "AddOne");
            StandInProject gamma = AddProject("Gamma", VBKind, "3.1.0.0", "None", "AddOne");
            ide.Solution.Open();

            ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionBuild);
            ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeProject, vsBuildAction.vsBuildActionRebuildAll);

            Assert.Equal(new[] { "1.2.3.4", "1.2.3.4" }, Versions(alpha));
            Assert.Equal(new[] { "2.0.2.2", "2.0.2.2" }, Versions(beta));
            Assert.Equal(new[] { "3.1.0.2", "3.1.0.2" }, Versions(gamma));
        }

        [Fact]
        public void CleanSavesEditsButBumpsNothing()
        {
            StandInProject beta = AddProject("Beta", CSharpKind, "2.0.0.0", "AddOne", "AddOne");
            ide.Solution.Open();
            // An edit made through the loaded collection before the Clean must reach the project's
            // Company property.
            manager.AssemblyInfoCollection["Beta"].Company = "Contoso";

            ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionClean);

            Assert.Equal("Contoso", beta.Properties.ValueOf("Company"));
            Assert.Equal(new[] { "2.0.0.0", "2.0.0.0" }, Versions(beta));
        }

        [Fact]
        public void ClosingSavesEditsAndReopeningBringsThemBackOnce()
        {
            AddProject("Alpha", CSharpKind, "1.2.3.4");
            AddProject("Gamma", VBKind, "3.1.0.0");
            ide.Solution.Open();
            ProjectAssemblyInfo gamma = manager.AssemblyInfoCollection["Gamma"];
            gamma.Title = "Gamma Library";
            gamma.IsVersionManagementEnabled = true;
            gamma.Version.RevisionIncrementStyle = IncrementStyle.AddOne;

            ide.Solution.Close();
            ide.Solution.Open();

            // Exactly two entries after reopening means the second load replaced the first rather
            // than adding to it.
            Assert.Equal(new[] { "Alpha 1.2.3.4 None/None False", "Gamma Library 3.1.0.0 None/AddOne True" }, LoadedProjects());
        }

        [Fact]
        public void AVersionThatIsNotFourPartsStopsTheLoad()
        {
            AddProject("Delta", CSharpKind, "1.0");

            // Open raises Opened directly, so the manager's load failure comes straight out of
            // Open, with the same message ConvertFromString gives.
            Exception error = Assert.Throws<Exception>(() => ide.Solution.Open());
            Assert.Equal("Non-standard version format", error.Message);
        }

        /// <summary>
        /// A project with the properties that C# and VB projects have; with styles, it also carries
        /// the persisted variables that an earlier save with automatic versioning leaves.
        /// </summary>
        private StandInProject AddProject(string name, string kind, string version, string buildStyle = null, string revisionStyle = null)
        {
            var project = new StandInProject(name, kind);
            project.Properties.Add("Title", name);
            foreach (string property in new[] { "Product", "Company", "Copyright", "Trademark" })
            {
                project.Properties.Add(property, "");
            }
            project.Properties.Add("AssemblyVersion", version);
            project.Properties.Add("AssemblyFileVersion", version);
            // Callers pass both styles or neither; a build style alone would store a null revision
            // style.
            if (buildStyle != null)
            {
                SetPersisted(project, "AIMgrVersionManagementEnabled", "True");
                SetPersisted(project, "AIMgrBuildIncrementStyle", buildStyle);
                SetPersisted(project, "AIMgrRevisionIncrementStyle", revisionStyle);
            }
            ide.Solution.Projects.Add(project);
            return project;
        }

        private static void SetPersisted(StandInProject project, string name, string value)
        {
            project.Globals[name] = value;
            project.Globals.set_VariablePersists(name, true);
        }

        private static string[] Versions(StandInProject project)
        {
            // ValueOf gives null for a missing property, and the cast passes that null through.
            return new[] { (string)project.Properties.ValueOf("AssemblyVersion"), (string)project.Properties.ValueOf("AssemblyFileVersion") };
        }

        private string[] LoadedProjects()
        {
            // The expected arrays rely on the collection keeping the order in which the projects
            // were added to the solution.
            return manager.AssemblyInfoCollection
                .Select(p => $"{p.Title} {p.Version} {p.Version.BuildIncrementStyle}/{p.Version.RevisionIncrementStyle} {p.IsVersionManagementEnabled}")
                .ToArray();
        }
    }
}
