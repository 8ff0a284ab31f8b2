// Stand-in for the Chaos framework, which no package registry serves: only the part
// that the business objects of Core.BO call, the record of their modified fields.
using System.Collections.Generic;

namespace Chaos
{
    public class BasicBO
    {
        private readonly List<string> modifiedProperties = new List<string>();

        public IReadOnlyList<string> ModifiedProperties
        {
            get { return modifiedProperties; }
        }

        protected void AddModifiedProperty(string field)
        {
            if (!modifiedProperties.Contains(field))
                modifiedProperties.Add(field);
        }
    }
}
