using System;
using System.Windows;

namespace CommonNetLib.Common
{
    /// <summary>
    /// Gives the code access to the theme's resources (label texts, styles) by key. The dictionary
    /// is loaded from Themes/Generic.xaml on first use; other assemblies merge theirs into it.
    /// </summary>
    public static class ResourceDictionaries
    {
        private static ResourceDictionary _resourceDictionary;

        public static ResourceDictionary ResourceDictionary
        {
            get
            {
                if (null == _resourceDictionary)
                {
                    _resourceDictionary = (ResourceDictionary)Application.LoadComponent(
                        new Uri("/CommonNetLib;component/Themes/Generic.xaml", UriKind.Relative));
                }
                return _resourceDictionary;
            }
        }
    }
}
