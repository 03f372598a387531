using System.Collections.Generic;
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    /// <summary>
    /// The assemblies a host must load to take over a database: those that define the classes of its
    /// entities, in the order the entities first use them.
    /// </summary>
    internal class ggDBAssemblyLoadPriority
    {
        private DatabaseIfc mDatabase;
        internal ggDBAssemblyLoadPriority(DatabaseIfc db) { mDatabase = db; }
        internal List<string> PriorityList()
        {
            List<string> result = new List<string>();
            foreach (BaseClassIfc entity in mDatabase)
            {
                string location = entity.GetType().Assembly.Location;
                if (!result.Contains(location))
                    result.Add(location);
            }
            return result;
        }
    }
}
