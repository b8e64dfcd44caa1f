/*
 * Probes a list of web addresses one at a time and stops at the first that answers. Any HTTP
 * reply, including an error status, counts as an answer.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;

namespace Common.Utils
{
    /// <summary>
    /// Tells whether any of the given sites answers, as a check of the Internet connection.
    /// </summary>
    public class SiteConnectionChecker
    {
        private const int TimeoutMs = 3000;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly string[] siteAddresses;

        public SiteConnectionChecker(string[] siteAddresses)
        {
            this.siteAddresses = siteAddresses;
        }

        public bool IsAnyResponse()
        {
            // Blank entries are skipped and the rest are trimmed. Unreachable addresses are tried
            // in turn, each waiting up to its timeout. An empty list gives false.
            return siteAddresses.Where(s => !string.IsNullOrWhiteSpace(s)).Any(s => IsResponding(s.Trim()));
        }

        private static bool IsResponding(string address)
        {
            try
            {
                // WebRequest.Create throws for a malformed or unsupported address, and the general
                // catch turns that into false.
                var request = WebRequest.Create(address);
                request.Timeout = TimeoutMs;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                // An HTTP error is still an answer.
                e.Response.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // Logged at debug level and returned as false, so the next address is tried.
                log.Debug($"No response from '{address}'. {e.Message}");
                return false;
            }
        }
    }
}
