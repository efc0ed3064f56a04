using System;
using CydaVan;

namespace IxmeLix
{
    /// <summary>
    /// A user of a management-service environment and the API token it signs requests with.
    /// </summary>
    public class QuasaliaEnvUser
    {
        public static event EventHandler Updated;

        public string Name { get; set; }
        public QuasaliaToken Token { get; set; }

        public QuasaliaEnvUser(string name)
        {
            Name = name;
        }

        /// <summary>Raises Updated: the selected user or its token changed.</summary>
        public static void Update()
        {
            Updated?.Invoke(null, EventArgs.Empty);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
