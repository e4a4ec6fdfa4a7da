// Stand-in for the DevToDev SDK's DevToDev.CustomEventParams: the named values sent with a custom event.
using System.Collections.Generic;
using System.Globalization;

namespace DevToDev
{
    public class CustomEventParams
    {
        readonly List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

        public void AddParam(string name, string value)
        {
            _params.Add(new KeyValuePair<string, string>(name, value));
        }

        public void AddParam(string name, int value)
        {
            _params.Add(new KeyValuePair<string, string>(name, value.ToString(CultureInfo.InvariantCulture)));
        }

        public void AddParam(string name, float value)
        {
            _params.Add(new KeyValuePair<string, string>(name, value.ToString(CultureInfo.InvariantCulture)));
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> param in _params)
            {
                parts.Add(param.Key + "=" + param.Value);
            }

            return string.Join(", ", parts);
        }
    }
}
