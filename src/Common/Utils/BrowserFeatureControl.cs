/*
 * Writes a per-user registry value under Internet Explorer's FEATURE_BROWSER_EMULATION key, named
 * after this program's executable file, so that browser controls in this process use IE11 mode.
 */
using System.Reflection;
using Microsoft.Win32;

namespace Common.Utils
{
    public static class BrowserFeatureControl
    {
        private const string FeatureKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const int Ie11Mode = 11001;

        /// <summary>
        /// Lets the browser control of this process render pages in IE11 mode.
        /// </summary>
        public static void SetBrowserFeatureControl()
        {
            string exeName = System.IO.Path.GetFileName(Assembly.GetEntryAssembly().Location);
            // CreateSubKey opens the key, or creates it when it is missing, under the current
            // user's hive.
            using (var key = Registry.CurrentUser.CreateSubKey(FeatureKey))
            {
                key.SetValue(exeName, Ie11Mode, RegistryValueKind.DWord);
            }
        }
    }
}
