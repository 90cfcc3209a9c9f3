using System.Resources;

namespace Cloud.Drive.UI.Properties
{
    /// <summary>
    /// The activation pages' strings (ActivationStrings.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return s_resourceManager ?? (s_resourceManager = new ResourceManager("Cloud.Drive.UI.Properties.Resources", typeof(Resources).Assembly)); }
        }
    }
}
