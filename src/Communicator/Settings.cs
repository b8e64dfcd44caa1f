/*
 * Parses command-line arguments into a fixed dictionary of named settings, which MessageSender
 * then reads. A flag such as -x takes the next argument as its value. Every other argument is a
 * positional required field, filled in the order of _requiredFieldsOrder. The -k flag switches to
 * a shorter list of required fields. Parsing succeeds only when exactly the required count of
 * positionals has been filled.
 */
using System.Collections.Generic;

namespace Communicator
{
    public class Settings
    {
        private const int _requiredFieldsNumWhenKeyIsPresent = 2;
        /// <summary>
        /// Changed together with _requiredFieldsOrder when -k is seen.
        /// </summary>
        private int _requiredFieldsNum = 4;
        /// <summary>
        /// Counts the positionals read so far, and is also the index of the next field to fill.
        /// </summary>
        private int _requiredFieldsCounter;

        private string[] _requiredFieldsOrder = { "M2MLogin", "M2MMD5Password", "PhoneNumber", "MessageText" };
        private readonly string[] _requiredFieldsOrderWhenKeyIsPresent = { "PhoneNumber", "MessageText" };
        
        /// <summary>
        /// Every key the sender reads starts out as an empty string, so an indexer lookup finds a
        /// value even for an option that was never given.
        /// </summary>
        public IDictionary<string, string> SettingsCollection = new Dictionary<string, string>
        {
            {"Proxy", string.Empty} ,
            {"ProxyUser", string.Empty},
            {"ProxyPassword", string.Empty},
            {"Naming", string.Empty},
            {"Key", string.Empty},
            {"M2MLogin", string.Empty},
            {"M2MMD5Password", string.Empty},
            {"PhoneNumber", string.Empty},
            {"MessageText", string.Empty},
            {"Debug", string.Empty}
        };
        
        public bool ParseSettings(string[] args, ref string errorMsg)
        {
            // An empty argument list fails without setting errorMsg.
            if (args.Length == 0)
                return false;
            
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-d": //debug
                        // The ++i consumes the next argument as the value whatever it is, so "-d
                        // -n" stores "-n" as the debug value; a flag in last position fails.
                        if (!SetSettingField(args, "Debug", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-d (debug)");
                            return false;
                        }
                        break;
                    case "-n": //naming
                        if (!SetSettingField(args, "Naming", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-n (naming)");
                            return false;
                        }
                        break;
                    case "-x": //proxy
                        if (!SetSettingField(args, "Proxy", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-x (proxy)");
                            return false;
                        }
                        break;
                    case "-u": //proxy user
                        if (!SetSettingField(args, "ProxyUser", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-u (proxy user)");
                            return false;
                        }
                        break;
                    case "-p": //proxy password
                        if (!SetSettingField(args, "ProxyPassword", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-p (proxy password)");
                            return false;
                        }
                        break;
                    case "-k": //key
                        if (!SetSettingField(args, "Key", ++i))
                        {
                            errorMsg = string.Format(Resource.ParamInitError, "-k (key)");
                            return false;
                        }
                        // Positionals read before -k still count, and move to the shorter list's
                        // fields in the same order; more than it holds fail in the count check.
                        for (var j = 0; j < _requiredFieldsCounter && j < _requiredFieldsNumWhenKeyIsPresent; j++)
                            SettingsCollection[_requiredFieldsOrderWhenKeyIsPresent[j]] = SettingsCollection[_requiredFieldsOrder[j]];
                        // From here on, positionals fill only PhoneNumber and then MessageText.
                        _requiredFieldsOrder = _requiredFieldsOrderWhenKeyIsPresent;
                        _requiredFieldsNum = _requiredFieldsNumWhenKeyIsPresent;
                        break;
                    // Any argument that is not one of the listed flags is taken as a positional,
                    // including unknown words that start with a dash.
                    default:
                        if (!SetRequiredField(args[i], ref errorMsg))
                            return false;
                        break;
                }
            }

            // Example: "-k KEY 79001234567 hi" fills two of two fields and succeeds; "user hash
            // 79001234567" fills three of four and fails.
            if (_requiredFieldsCounter == _requiredFieldsNum)
                return true;

            errorMsg = Resource.ErrorRequiredFields;
            return false;
        }

        private bool SetSettingField(string[] args, string fieldName, int index)
        {
            if (index >= args.Length) return false;

            // A repeated flag overwrites the earlier value.
            SettingsCollection[fieldName] = args[index];
            return true;
        }

        private bool SetRequiredField(string value, ref string errorMsg)
        {
            // A positional beyond the required count is rejected as unsupported, which stops
            // parsing at once.
            if (_requiredFieldsCounter >= _requiredFieldsNum)
            {
                errorMsg = string.Format(Resource.UnsupportedParam, value);
                return false;
            }

            var fieldName = _requiredFieldsOrder[_requiredFieldsCounter++];
            SettingsCollection[fieldName] = value;
            return true;
        }
    }
}
