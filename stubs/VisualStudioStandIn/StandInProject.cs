// A stand-in for Visual Studio: a plain in-memory model of a project with its properties and
// variables, not Visual Studio itself. Only what the package's code uses works; every other member
// throws NotImplementedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;

namespace VisualStudioStandIn
{
    public class StandInProject : EnvDTE.Project
    {
        public StandInProject(string name, string kind)
        {
            Name = name;
            Kind = kind;
        }

        public string Name { get; set; }
        public string Kind { get; }
        /// <summary>
        /// The Properties collection starts empty and holds only what callers add, whereas a Visual
        /// Studio project comes with its full property set.
        /// </summary>
        public StandInProperties Properties { get; } = new StandInProperties();
        public StandInGlobals Globals { get; } = new StandInGlobals();
        Properties EnvDTE.Project.Properties => Properties;
        Globals EnvDTE.Project.Globals => Globals;

        // Not used by the code that runs on this stand-in.
        public CodeModel CodeModel => throw new NotImplementedException();
        public Projects Collection => throw new NotImplementedException();
        public ConfigurationManager ConfigurationManager => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public string ExtenderCATID => throw new NotImplementedException();
        public object ExtenderNames => throw new NotImplementedException();
        public string FileName => throw new NotImplementedException();
        public string FullName => throw new NotImplementedException();
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public object Object => throw new NotImplementedException();
        public ProjectItem ParentProjectItem => throw new NotImplementedException();
        public ProjectItems ProjectItems => throw new NotImplementedException();
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string UniqueName => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public void Save(string FileName) => throw new NotImplementedException();
        public void SaveAs(string NewFileName) => throw new NotImplementedException();
    }

    public class StandInProperties : Properties
    {
        private readonly List<StandInProperty> properties = new List<StandInProperty>();

        public void Add(string name, object value) => properties.Add(new StandInProperty(name, value));

        /// <summary>
        /// The value of the named property, or null where the project has none.
        /// </summary>
        public object ValueOf(string name) => properties.FirstOrDefault(p => p.Name == name)?.Value;

        public IEnumerator GetEnumerator() => properties.GetEnumerator();

        // Not used by the code that runs on this stand-in.
        public object Application => throw new NotImplementedException();
        public int Count => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public object Parent => throw new NotImplementedException();
        public Property Item(object index) => throw new NotImplementedException();
    }

    public class StandInProperty : Property
    {
        public StandInProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        /// <summary>
        /// Setting Value here only stores it in this object, whereas in Visual Studio setting a
        /// project property's Value changes that project's property.
        /// </summary>
        public object Value { get; set; }

        // Not used by the code that runs on this stand-in.
        public object Application => throw new NotImplementedException();
        public Properties Collection => throw new NotImplementedException();
        public DTE DTE => throw new NotImplementedException();
        public short NumIndices => throw new NotImplementedException();
        public object Object { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public Properties Parent => throw new NotImplementedException();
        public object get_IndexedValue(object Index1, object Index2, object Index3, object Index4) => throw new NotImplementedException();
        public void set_IndexedValue(object Index1, object Index2, object Index3, object Index4, object Val) => throw new NotImplementedException();
        public void let_Value(object lppvReturn) => throw new NotImplementedException();
    }

    public class StandInGlobals : Globals
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly HashSet<string> persisted = new HashSet<string>();

        public object this[string VariableName]
        {
            get => values[VariableName];
            set => values[VariableName] = value;
        }

        public bool get_VariableExists(string Name) => values.ContainsKey(Name);

        public object VariableNames => values.Keys.Cast<object>().ToArray();

        public bool get_VariablePersists(string VariableName) => persisted.Contains(VariableName);

        public void set_VariablePersists(string VariableName, bool Persists)
        {
            if (Persists)
            {
                persisted.Add(VariableName);
            }
            else
            {
                persisted.Remove(VariableName);
            }
        }

        /// <summary>
        /// Drops the variables not marked to persist, as Visual Studio does when the solution closes.
        /// </summary>
        internal void DropUnpersisted()
        {
            foreach (string name in values.Keys.Where(n => !persisted.Contains(n)).ToList())
            {
                values.Remove(name);
            }
        }

        // Not used by the code that runs on this stand-in.
        public DTE DTE => throw new NotImplementedException();
        public object Parent => throw new NotImplementedException();
    }
}
