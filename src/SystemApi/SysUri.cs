using System;

namespace NationalInstruments.SystemApi
{
    internal class SysUri
    {
        //fields
        private string _scheme;
        private string _host;
        private int _port;
        private string[] _plugins;
        private string[] _items;

        public SysUri(string uri, bool allowItemsInURI)
        {
            var uriParsed = uri.Split('/');
            if (uriParsed.Length > 5)
            {
                throw new UriFormatException("Uri contains too many sections");
            }
            if (uriParsed.Length > 4)
            {
                // When items are not allowed, even an empty fifth segment from a trailing slash is
                // rejected.
                if (allowItemsInURI)
                {
                    _items = uriParsed[4].Split(',');
                }
                else
                {
                    throw new UriFormatException("Uri should not contain items");
                }
            }
            if (uriParsed.Length > 3)
            {
                _plugins = uriParsed[3].Split(',');
            }
            if (uriParsed.Length > 2)
            {
                // An empty first segment, as in "//box/...", leaves the scheme empty.
                if (String.IsNullOrEmpty(uriParsed[0]))
                {
                    _scheme = "";
                }
                else if (uriParsed[0] == "http:")
                {
                    _scheme = "http";
                }
                else if (uriParsed[0] == "https:")
                {
                    _scheme = "https";
                }
                else
                {
                    throw new UriFormatException("Uri does not contain a valid scheme");
                }

                if (!String.IsNullOrEmpty(uriParsed[1]))
                {
                    throw new UriFormatException("Uri has an invalid format");
                }

                var hostport = uriParsed[2].Split(':');
                // More than one colon, or nothing before it, counts as no host.
                if (hostport.Length > 2 || String.IsNullOrEmpty(hostport[0]))
                {
                    throw new UriFormatException("Uri does not contain a host name");
                }
                _host = hostport[0];
                _port = -1;
                if (hostport.Length == 2)
                {
                    try
                    {
                        // UInt16 limits ports to 0–65535; "70000" overflows and an empty or
                        // non-numeric port fails to parse.
                        _port = Convert.ToUInt16(hostport[1]);
                    }
                    catch (FormatException)
                    {
                        throw new UriFormatException("Uri does not contain a valid port");
                    }
                    catch (OverflowException)
                    {
                        throw new UriFormatException("Uri does not contain a valid port");
                    }
                }
            }
            else
            {
                throw new UriFormatException("Uri does not contain a host name");
            }
        }

        public string Scheme
        {
            get { return _scheme; }
        }

        public string Host
        {
            get { return _host; }
        }

        public int Port
        {
            get { return _port; }
        }

        public string[] Plugins
        {
            get { return _plugins; }
        }

        public string[] Items
        {
            get { return _items; }
        }

        public static string ChangeHost(string uri, string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return uri;
            }

            if (host.Contains("//"))
            {
                return uri.Replace("//localhost/", host + "/");
            }

            return uri.Replace("//localhost/", "//" + host + "/");
        }

    }
}
