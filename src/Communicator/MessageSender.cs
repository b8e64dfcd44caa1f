/*
 * Sends one message through the SOAP client using the parsed settings, and turns the outcome into
 * a text plus a flag. SendMessage builds the client with GetSoapService, which applies any proxy
 * settings. It then authenticates either with the key, which it stores in TokenStorage before the
 * call, or with login and password. In debug mode the service URL is replaced and the password is
 * MD5-hashed first by GetMd5Hash.
 */
using Communicator.M2MSoapService;
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services.Protocols;

namespace Communicator
{
    public class MessageSender
    {
        private readonly Settings _stgs;

        public MessageSender(Settings stg) => _stgs = stg;

        public bool SendMessage(out string returnMsg)
        {
            try
            {
                var requestParams = _stgs.SettingsCollection;
                var service = GetSoapService();
                var md5Password = requestParams["M2MMD5Password"];

                // A non-empty Debug value both replaces the service URL and turns on password
                // hashing; outside debug mode the password is sent exactly as given.
                if (!string.IsNullOrEmpty(requestParams["Debug"]))   
                {
                    service.Url = requestParams["Debug"];
                    if(!string.IsNullOrEmpty(md5Password))
                        md5Password = GetMd5Hash(md5Password);
                }

                long id;
                // With a key, login and password go to the service as null, and the key is placed
                // in TokenStorage before the call.
                if (!string.IsNullOrEmpty(requestParams["Key"]))
                {
                    TokenStorage.AuthToken = requestParams["Key"];
                    id = service.SendMessage(requestParams["PhoneNumber"], requestParams["MessageText"],
                        requestParams["Naming"], null, null);
                }
                else
                {
                    id = service.SendMessage(requestParams["PhoneNumber"],
                        requestParams["MessageText"], requestParams["Naming"], 
                        requestParams["M2MLogin"], md5Password);
                }

                returnMsg = string.Format(Resource.MsgSent, id);
                return true;
            }
            catch (SoapException e)
            {
                // A SOAP fault still returns true, reporting the server's message; only other
                // exceptions return false, and they report the whole exception text.
                returnMsg = string.Format(Resource.MsgNotSentServerResponse, e.Message);
                return true;
            }
            catch (Exception e)
            {
                returnMsg = string.Format(Resource.MsgNotSentError, e);
                return false;
            }
        }

        private MTSCommunicatorM2MXMLAPI GetSoapService()
        {
            var service = new MTSCommunicatorM2MXMLAPI();

            // A missing or empty proxy leaves the client's default proxy handling unchanged.
            if (!_stgs.SettingsCollection.TryGetValue("Proxy", out var proxy) || string.IsNullOrEmpty(proxy))
                return service;

            var tokens = proxy.Split(':');

            // "proxy:8080" gives host "proxy" and port 8080; with no colon, or a port that is not
            // a positive integer, the whole string is passed to WebProxy as the address.
            service.Proxy = tokens.Length > 1 && int.TryParse(tokens[1], out var port) && port > 0 ?
                new WebProxy(tokens[0], port) : new WebProxy(proxy);
            // Explicit credentials need both user and password; if either is empty, the default
            // credentials are used.
            service.Proxy.Credentials = string.IsNullOrEmpty(_stgs.SettingsCollection["ProxyUser"]) ||
                                                string.IsNullOrEmpty(_stgs.SettingsCollection["ProxyPassword"]) ?
                CredentialCache.DefaultCredentials :
                new NetworkCredential(_stgs.SettingsCollection["ProxyUser"], 
                    _stgs.SettingsCollection["ProxyPassword"]);
            return service;
        }

        private static string GetMd5Hash(string input)
        {
            // Hashes the input's bytes in the system default encoding and writes them as lowercase
            // two-digit hex, so the result is always 32 characters.
            var data = MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));

            var sBuilder = new StringBuilder();
            foreach (var t in data)
            {
                sBuilder.Append(t.ToString("x2"));
            }

            return sBuilder.ToString();
        }
    }
}
