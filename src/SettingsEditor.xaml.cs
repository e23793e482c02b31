/*
 * Code-behind for the tool window's editor: it lists the solution's projects from the package's
 * shared project manager, shows the selected project's assembly fields and version settings, and
 * writes them back. Selecting a project first saves the one shown before, then loads the new one
 * with LoadSettings and fills the controls. Saving copies the controls into that same object and
 * calls SaveSettings. The version checkbox switches between a typed four-part version and
 * generated build and revision numbers, whose next value the preview label shows. While the
 * control is loaded, the start of a build also saves the shown project.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using AssemblyInfoEditor.Project;
using AssemblyInfoEditor.VersionManagement;
using EnvDTE;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace AssemblyInfoEditor
{
    /// <summary>
    /// Interaction logic for SettingsEditor.xaml
    /// </summary>
    public partial class SettingsEditor : UserControl
    {
        private DTE ideObject;
        /// <summary>
        /// The project whose values the controls show; null until the first selection, and the
        /// object every save writes into.
        /// </summary>
        private ProjectAssemblyInfo currentProject;
        private BuildEvents ideBuildEvents;

        public SettingsEditor()
        {
            InitializeComponent();

            ideObject = AssemblyInfoEditorPackage.IDEAppObject;
            // Followed while the editor is shown (see Loaded and Unloaded), so an editor that was
            // replaced does not save its closed solution's project at a later build.
            ideBuildEvents = ideObject.Events.BuildEvents;

            // The combos hold the style names as strings, which are read back with Enum.Parse.
            foreach (string style in Enum.GetNames(typeof(IncrementStyle)))
            {
                // Both combos get every enum name in declaration order, so a lookup of an index by
                // name finds each style in either combo.
                buildFormatCombo.Items.Add(style);
                revFormatCombo.Items.Add(style);
            }

            // Runs last, since selecting the first entry fills the text fields and combos, which
            // must already exist and hold their style names.
            PopulateProjectSelectorBox();
        }

        #region Event Handlers (DTE)

        private void WindowEvents_WindowClosing(EnvDTE.Window Window)
        {

        }

        private void BuildEvents_OnBuildBegin(vsBuildScope Scope, vsBuildAction Action)
        {
            // Save the settings for the selected project
            SaveOpenProjectSettings();
        }

        #endregion

        private void PopulateProjectSelectorBox()
        {
            projectSelector.Items.Clear();
            
            // Project info is loaded from the IDE only when the shared collection is empty, so a
            // later editor reuses what an earlier one loaded and saved into it.
            if (AssemblyInfoEditorPackage.ProjectManager.AssemblyInfoCollection.Count == 0)
            {
                AssemblyInfoEditorPackage.ProjectManager.LoadProjectInfo();
            }

            // Each entry shows the project name and keeps the info object in Tag, but the
            // selection handler looks the info up again by that name rather than through Tag.
            foreach (ProjectAssemblyInfo project in AssemblyInfoEditorPackage.ProjectManager.AssemblyInfoCollection)
            {
                ComboBoxItem newEntry = new ComboBoxItem();
                newEntry.Content = project.Project.Name;
                newEntry.Tag = project;
                projectSelector.Items.Add(newEntry);
            }

            if (projectSelector.Items.Count > 0)
            {
                // Selecting the first entry raises SelectionChanged, which loads that project into
                // the controls; with no projects the controls stay as they are and currentProject
                // stays null.
                projectSelector.SelectedIndex = 0;
            }
        }

        private void projectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The outgoing project is saved from the controls before they are overwritten; at the
            // first selection there is none to save.
            if (currentProject != null)
            {
                // Save the type the user entered to the project
                SaveOpenProjectSettings();
            }
            
            // Clearing the list leaves no project selected, so there is nothing to show.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            ComboBoxItem selectedItem = (ComboBoxItem)e.AddedItems[0];
            // The shown name is the collection key, the same key SaveOpenProjectSettings writes
            // under.
            ProjectAssemblyInfo newProject = AssemblyInfoEditorPackage.ProjectManager.AssemblyInfoCollection[selectedItem.Content.ToString()];
            newProject.LoadSettings();

            currentProject = newProject;

            titleText.Text = newProject.Title;
            productText.Text = newProject.Product;
            companyText.Text = newProject.Company;
            copyrightText.Text = newProject.Copyright;
            trademarkText.Text = newProject.Trademark;
            manualVersionText.Text = newProject.Version.ToString();
            // Filled before the checkbox and the combos, whose handlers parse them for the preview.
            majorText.Text = newProject.Version.MajorVersion.ToString();
            minorText.Text = newProject.Version.MinorVersion.ToString();
            // IsChecked raises Checked or Unchecked only when its value changes, so the enabling
            // of fields is redone only when the new project's setting differs from the one shown.
            enableVersionIncrementCheckbox.IsChecked = newProject.IsVersionManagementEnabled;

            // Set after the checkbox because unchecking forces both combos to None, so the
            // project's own styles are put back here; each change also refreshes the preview.
            buildFormatCombo.SelectedIndex = buildFormatCombo.Items.IndexOf(Enum.GetName(typeof(IncrementStyle), newProject.Version.BuildIncrementStyle));
            revFormatCombo.SelectedIndex = revFormatCombo.Items.IndexOf(Enum.GetName(typeof(IncrementStyle), newProject.Version.RevisionIncrementStyle));
        }

        #region Checkbox change handling

        /// <summary>
        /// Enabled means generated numbers: major, minor and both style combos are editable and the
        /// typed version is not; disabled is the reverse.
        /// </summary>
        private void ChangeVersionIncrementEnabled(bool Enabled)
        {
            if (Enabled)
            {
                manualVersionText.IsEnabled = false;

                majorText.IsEnabled = true;
                minorText.IsEnabled = true;
                buildFormatCombo.IsEnabled = true;
                revFormatCombo.IsEnabled = true;
            }
            else
            {
                manualVersionText.IsEnabled = true;
                majorText.IsEnabled = false;
                minorText.IsEnabled = false;

                // Setting None raises SelectionChanged, so the preview shows the version with
                // build and revision left at 0.
                buildFormatCombo.SelectedIndex = buildFormatCombo.Items.IndexOf("None");
                revFormatCombo.SelectedIndex = revFormatCombo.Items.IndexOf("None");

                buildFormatCombo.IsEnabled = false;
                revFormatCombo.IsEnabled = false;
            }
        }

        private void enableVersionIncrementCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            ChangeVersionIncrementEnabled(false);
        }

        private void enableVersionIncrementCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            ChangeVersionIncrementEnabled(true);
        }

        #endregion

        /// <summary>
        /// Saves the shown project on demand, through the same path used on a project switch and at
        /// build start.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SaveOpenProjectSettings();
        }

        /// <summary>
        /// Copies every control into currentProject, stores it in the shared collection under its
        /// name and persists it.
        /// </summary>
        private void SaveOpenProjectSettings()
        {
            ProjectAssemblyInfo project = currentProject;
            project.Title = titleText.Text;
            project.Product = productText.Text;
            project.Company = companyText.Text;
            project.Copyright = copyrightText.Text;
            project.Trademark = trademarkText.Text;
            project.IsVersionManagementEnabled = enableVersionIncrementCheckbox.IsChecked.Value;

            // With generation off the whole version comes from the typed text, which
            // ConvertFromString needs as four dot-separated numbers such as 1.2.3.4.
            if (!project.IsVersionManagementEnabled)
            {
                // copy the data out of the manual version box
                project.Version = ManagedVersion.ConvertFromString(manualVersionText.Text);

                // and turn off version incrementing for the project
                project.Version.BuildIncrementStyle = IncrementStyle.None;
                project.Version.RevisionIncrementStyle = IncrementStyle.None;
            }
            else
            {
                // With generation on, major, minor and both styles are read only when each combo
                // has a selection; Build and Revision keep the values already in the version.
                if (buildFormatCombo.SelectedItem != null && revFormatCombo.SelectedItem != null)
                {
                    IncrementStyle buildStyle = (IncrementStyle)Enum.Parse(typeof(IncrementStyle), buildFormatCombo.SelectedItem.ToString());
                    IncrementStyle revStyle = (IncrementStyle)Enum.Parse(typeof(IncrementStyle), revFormatCombo.SelectedItem.ToString());

                    project.Version.MajorVersion = int.Parse(majorText.Text);
                    project.Version.MinorVersion = int.Parse(minorText.Text);
                    project.Version.BuildIncrementStyle = buildStyle;
                    project.Version.RevisionIncrementStyle = revStyle;
                }
            }

            // The project is written back under its name, which replaces any entry with the same
            // key, and to the project itself, as selecting it again reloads it from there.
            AssemblyInfoEditorPackage.ProjectManager.AssemblyInfoCollection[project.Project.Name] = project;
            project.SaveSettings();
        }

        /// <summary>
        /// Shows what the next generated version would be for the current major, minor and styles,
        /// without touching currentProject.
        /// </summary>
        private void UpdateVersionPreviewLabel()
        {
            if (buildFormatCombo.SelectedItem != null && revFormatCombo.SelectedItem != null)
            {
                IncrementStyle buildStyle = (IncrementStyle)Enum.Parse(typeof(IncrementStyle), buildFormatCombo.SelectedItem.ToString());
                IncrementStyle revStyle = (IncrementStyle)Enum.Parse(typeof(IncrementStyle), revFormatCombo.SelectedItem.ToString());
                // A fresh version starts with Build and Revision at 0, so AddOne previews as 1 and
                // None as 0; date and time styles use the current clock.
                ManagedVersion previewVersion = new ManagedVersion();
                previewVersion.MajorVersion = int.Parse(majorText.Text);
                previewVersion.MinorVersion = int.Parse(minorText.Text);
                previewVersion.BuildIncrementStyle = buildStyle;
                previewVersion.RevisionIncrementStyle = revStyle;
                previewVersion.Increment(DateTime.Now);
                versionPreview.Text = previewVersion.ToString();
            }
        }

        private void buildFormatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateVersionPreviewLabel();
        }

        private void revFormatCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateVersionPreviewLabel();
        }

        /// <summary>
        /// Subscribing on Loaded and unsubscribing on Unloaded limits build-start saving to the
        /// time this editor is on screen.
        /// </summary>
        private void AssemblyInfoHelperWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ideBuildEvents.OnBuildBegin += BuildEvents_OnBuildBegin;
        }

        private void AssemblyInfoHelperWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            ideBuildEvents.OnBuildBegin -= BuildEvents_OnBuildBegin;
        }
    }
}
