using System;
using System.Text.RegularExpressions;
using Common.Objects;

namespace Common.Utils
{
    public static class CommonAppDataManager
    {
        /// <summary>
        /// Fills the templates {appId} and {source} (any case) of a URL with the app's values, escaped.
        /// </summary>
        public static string ParseTemplateUrl(CommonAppData data, string templateUrl)
        {
            if (string.IsNullOrEmpty(templateUrl))
            {
                return templateUrl;
            }

            string url = Regex.Replace(templateUrl, @"\{appId\}", Uri.EscapeDataString(data?.AppId ?? string.Empty), RegexOptions.IgnoreCase);
            return Regex.Replace(url, @"\{source\}", Uri.EscapeDataString(data?.Source ?? string.Empty), RegexOptions.IgnoreCase);
        }
    }
}
