using System;
using AssemblyInfoEditor.Project;
using EnvDTE;
using VisualStudioStandIn;

namespace VisualStudioHost
{
    /// <summary>
    /// Plays Visual Studio's part for the package's project manager on the Visual Studio stand-in:
    /// opens a solution of the projects named on the command line, raises a Build and a Clean,
    /// closes the solution, opens it again and raises a Build, printing after each step what the
    /// package's code left in the projects.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "usage: VisualStudioHost.exe [vb:|other:]Name=Version[:BuildStyle:RevisionStyle] ...";
        /// <summary>
        /// CreateProject gives an argument without a prefix CSharpKind, a vb: argument VBKind and
        /// an other: argument SolutionFolderKind.
        /// </summary>
        private const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        private const string VBKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
        private const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var ide = new StandInDte();
            foreach (string arg in args)
            {
                StandInProject project = CreateProject(arg);
                // A malformed argument stops the run before any manager exists, so nothing is
                // opened or printed.
                if (project == null)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                ide.Solution.Projects.Add(project);
            }

            // As AssemblyInfoEditorPackage.CreateProjectManager does, on the stand-in's DTE.
            var manager = new ProjectManager(ide);
            // An exception from any step ends the run with exit code 1, and the output of earlier
            // steps is already printed; per the tests, a version that is not four parts throws
            // "Non-standard version format" from Open.
            try
            {
                Step("Open", ide, manager, ide.Solution.Open);
                Step("Build", ide, manager, () => ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionBuild));
                // Per the tests, a Clean saves edits but bumps no version, so this step prints the
                // same versions as the Build before it.
                Step("Clean", ide, manager, () => ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionClean));
                Step("Close", ide, manager, ide.Solution.Close);
                Step("Open", ide, manager, ide.Solution.Open);
                Step("Build", ide, manager, () => ide.Events.BuildEvents.BeginBuild(vsBuildScope.vsBuildScopeSolution, vsBuildAction.vsBuildActionBuild));
            }
            catch (Exception error)
            {
                Console.Error.WriteLine("error: " + error.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// A project from an argument [vb:|other:]Name=Version[:BuildStyle:RevisionStyle], or null
        /// where the argument has no name or version. The styles stand for what an earlier save by
        /// the extension leaves in the project's persisted variables.
        /// </summary>
        private static StandInProject CreateProject(string arg)
        {
            string kind = CSharpKind;
            if (arg.StartsWith("vb:"))
            {
                kind = VBKind;
                arg = arg.Substring("vb:".Length);
            }
            else if (arg.StartsWith("other:"))
            {
                kind = SolutionFolderKind;
                arg = arg.Substring("other:".Length);
            }

            // Split runs before the check; with no '=' the equals index is -1 and Substring(0)
            // keeps the whole argument, which the check below then rejects.
            int equals = arg.IndexOf('=');
            string[] versionAndStyles = arg.Substring(equals + 1).Split(':');
            if (equals < 1 || versionAndStyles[0].Length == 0)
            {
                return null;
            }

            string name = arg.Substring(0, equals);
            var project = new StandInProject(name, kind);
            project.Properties.Add("Title", name);
            foreach (string property in new[] { "Product", "Company", "Copyright", "Trademark" })
            {
                project.Properties.Add(property, "");
            }
            project.Properties.Add("AssemblyVersion", versionAndStyles[0]);
            project.Properties.Add("AssemblyFileVersion", versionAndStyles[0]);
            if (versionAndStyles.Length == 3)
            {
                SetPersisted(project, "AIMgrVersionManagementEnabled", "True");
                SetPersisted(project, "AIMgrBuildIncrementStyle", versionAndStyles[1]);
                SetPersisted(project, "AIMgrRevisionIncrementStyle", versionAndStyles[2]);
            }
            return project;
        }

        private static void SetPersisted(StandInProject project, string name, string value)
        {
            // Marking the variable to persist keeps it through the Close step.
            project.Globals[name] = value;
            project.Globals.set_VariablePersists(name, true);
        }

        private static void Step(string name, StandInDte ide, ProjectManager manager, Action step)
        {
            // The step runs before the printing, so the output shows its effects.
            step();
            Console.WriteLine($"after {name}:");
            foreach (StandInProject project in ide.Solution.Projects)
            {
                Console.WriteLine($"  project {project.Name}: AssemblyVersion {project.Properties.ValueOf("AssemblyVersion")}, AssemblyFileVersion {project.Properties.ValueOf("AssemblyFileVersion")}");
            }
            if (name == "Open")
            {
                Console.WriteLine($"  {manager.AssemblyInfoCollection.Count} projects loaded:");
                foreach (ProjectAssemblyInfo info in manager.AssemblyInfoCollection)
                {
                    Console.WriteLine($"    {info.Project.Name}: version {info.Version}, build {info.Version.BuildIncrementStyle}, revision {info.Version.RevisionIncrementStyle}, enabled {info.IsVersionManagementEnabled}");
                }
            }
        }
    }
}
