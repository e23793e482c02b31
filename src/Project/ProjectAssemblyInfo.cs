using AssemblyInfoEditor.VersionManagement;
using EnvDTE;

namespace AssemblyInfoEditor.Project
{
    /// <summary>
    /// This class is used for storing assembly information for a single project.  Version
    /// info, company, copyright and all the other info is stored here.
    /// </summary>
    public class ProjectAssemblyInfo
    {
        #region Constructors

        /// <summary>
        /// Default constructor. It creates a version management object.
        /// </summary>
        public ProjectAssemblyInfo(EnvDTE.Project project)
        {
            this.Project = project;
            Version = new ManagedVersion();

            // Load settings
            LoadSettings();
        }
        #endregion

        #region Public Properties
        public EnvDTE.Project Project { get; set; }
        public string Title { get; set; }

        public string Product { get; set; }

        public string Company { get; set; }

        public string Copyright { get; set; }

        public string Trademark { get; set; }
        
        public ManagedVersion Version { get; set; }
        public bool IsVersionManagementEnabled { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// This function saves settings associated with this class to the
        /// project variables.
        /// </summary>
        public void SaveSettings()
        {
            // Save settings
            SetProjectVariable("AIMgrVersionManagementEnabled", IsVersionManagementEnabled.ToString());
            SetProjectVariable("AIMgrBuildIncrementStyle", Version.BuildIncrementStyle.ToString());
            SetProjectVariable("AIMgrRevisionIncrementStyle", Version.RevisionIncrementStyle.ToString());

            // Save Assembly Information
            SetProjectProperty("Title", Title);
            SetProjectProperty("Product", Product);
            SetProjectProperty("Company", Company);
            SetProjectProperty("Copyright", Copyright);
            SetProjectProperty("Trademark", Trademark);

            // Save Assembly Version
            SetProjectProperty("AssemblyVersion", Version.ToString());
            SetProjectProperty("AssemblyFileVersion", Version.ToString());
        }

        /// <summary>
        /// This function loads the settings for the management of this object.
        /// </summary>
        public void LoadSettings()
        {
            // Load AssemblyInformation
            Title = (string)GetProjectProperty("Title").Value;
            Product = (string)GetProjectProperty("Product").Value;
            Company = (string)GetProjectProperty("Company").Value;
            Copyright = (string)GetProjectProperty("Copyright").Value;
            Trademark = (string)GetProjectProperty("Trademark").Value;

            // The version always comes from the project; the saved settings add its styles.
            Version = ManagedVersion.ConvertFromString((string)GetProjectProperty("AssemblyVersion").Value);

            // Find out if version management settings have been saved previously to the project
            if (Project.Globals.VariableExists["AIMgrVersionManagementEnabled"] && Project.Globals.VariableExists["AIMgrBuildIncrementStyle"])
            {
                // Grab all the variables
                IsVersionManagementEnabled = bool.Parse(GetProjectVariable("AIMgrVersionManagementEnabled"));
                Version.BuildIncrementStyle = (IncrementStyle)System.Enum.Parse(typeof(IncrementStyle), GetProjectVariable("AIMgrBuildIncrementStyle"));
                Version.RevisionIncrementStyle = (IncrementStyle)System.Enum.Parse(typeof(IncrementStyle), GetProjectVariable("AIMgrRevisionIncrementStyle"));
            }
            else
            {
                // No version management settings set: manual mode, so builds leave the version as it is.
                IsVersionManagementEnabled = false;
                Version.BuildIncrementStyle = IncrementStyle.None;
                Version.RevisionIncrementStyle = IncrementStyle.None;
            }
        }
        /// <summary>
        /// This function allows for the grabbing of a property from a project.
        /// </summary>
        /// <param name="PropertyName">Name of the project property to grab.</param>
        /// <returns>Returns the IDE property object.</returns>
        public Property GetProjectProperty(string PropertyName)
        {
            foreach (Property p in Project.Properties)
            {
                if (p.Name == PropertyName)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// This function allows for setting a project propery directly.
        /// </summary>
        /// <param name="PropertyName">Name of the property to set</param>
        /// <param name="PropertyValue">Value of the property</param>
        public void SetProjectProperty(string PropertyName, string PropertyValue)
        {
            foreach (Property p in Project.Properties)
            {
                if (p.Name == PropertyName)
                {
                    p.Value = PropertyValue;
                }
            }
        }

        /// <summary>
        /// This function allows for grabbing a project variable.
        /// </summary>
        /// <param name="VariableName">Name of the project variable to retrieve.</param>
        /// <returns>Returns the variable string</returns>
        public string GetProjectVariable(string VariableName)
        {
            object[] names = (object[])Project.Globals.VariableNames;

            if (Project.Globals.VariableExists[VariableName])
            {
                foreach (object name in names)
                {
                    if (name.ToString() == VariableName)
                    {
                        return (string)Project.Globals[VariableName];
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// This function sets the project variable to the specified value
        /// </summary>
        /// <param name="VariableName">Variable name</param>
        /// <param name="Value">Value of the variable</param>
        public void SetProjectVariable(string VariableName, string Value)
        {
            Project.Globals[VariableName] = Value;
            Project.Globals.VariablePersists[VariableName] = true;
        }
        #endregion
    }
}
