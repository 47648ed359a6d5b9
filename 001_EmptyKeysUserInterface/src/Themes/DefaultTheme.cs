using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// The library's default styles and templates, keyed by the type they style. FindResource
    /// falls back to them when no element on the way up defines the key.
    /// </summary>
    internal static partial class DefaultTheme
    {
        private static Dictionary<object, object> resources;

        /// <summary>
        /// Gets the default resources, built on first use.
        /// </summary>
        internal static Dictionary<object, object> Resources
        {
            get
            {
                if (resources == null)
                {
                    var created = new Dictionary<object, object>();
                    AddContentStyles(created);
                    AddButtonStyles(created);
                    AddItemsStyles(created);
                    AddDataGridStyles(created);
                    AddTextBoxStyles(created);
                    AddRootStyles(created);
                    resources = created;
                }

                return resources;
            }
        }

        static partial void AddContentStyles(Dictionary<object, object> resources);

        static partial void AddButtonStyles(Dictionary<object, object> resources);

        static partial void AddItemsStyles(Dictionary<object, object> resources);

        static partial void AddDataGridStyles(Dictionary<object, object> resources);

        static partial void AddTextBoxStyles(Dictionary<object, object> resources);

        static partial void AddRootStyles(Dictionary<object, object> resources);
    }
}
