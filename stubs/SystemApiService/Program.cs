// A stand-in for the target's system API web service, which runs on the embedded controller and is
// not rebuilt here. It serves the search for items and properties over the sample items of a file,
// so that the library and its example can run on a machine without the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace SystemApiService
{
    /// <summary>
    /// Serves POST &lt;prefix&gt;nisysapi/server with the items of an items file.
    /// </summary>
    public static class Program
    {
        private const string NotImplemented = "80004001";
        private const string InvalidArgument = "80070057";

        /// <summary>
        /// Listens on the prefix until the process is ended.
        /// </summary>
        /// <param name="args">The listen prefix, such as http://127.0.0.1:8089/, and the items file.</param>
        public static void Main(string[] args)
        {
            var items = XElement.Load(args[1]).Elements("PropertyBag").ToList();
            using var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            string path = new Uri(args[0]).AbsolutePath + "nisysapi/server";
            Console.WriteLine("Listening on {0} with {1} items", args[0], items.Count);
            while (true)
            {
                var context = listener.GetContext();
                using var response = context.Response;
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != path)
                {
                    response.StatusCode = 404;
                    continue;
                }
                using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
                var form = reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split('='))
                    .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => WebUtility.UrlDecode(pair.Length > 1 ? pair[1] : string.Empty));
                var results = new XElement("NISysAPI_Results", new XAttribute("version", form.GetValueOrDefault("Version", "0")));
                try
                {
                    results.Add(Search(items, form));
                    results.SetAttributeValue("hr", "0");
                }
                catch (NotSupportedException)
                {
                    results.SetAttributeValue("hr", NotImplemented);
                }
                catch (Exception e) when (e is KeyNotFoundException || e is FormatException || e is OverflowException || e is ArgumentException)
                {
                    results.SetAttributeValue("hr", InvalidArgument);
                }
                byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XDeclaration("1.0", "utf-8", null), results).Declaration + results.ToString(SaveOptions.DisableFormatting));
                response.ContentType = "text/xml; charset=utf-8";
                response.OutputStream.Write(body);
            }
        }

        private static XElement Search(List<XElement> items, Dictionary<string, string> form)
        {
            if (form.GetValueOrDefault("Function") != "SearchForItemsAndProperties")
            {
                throw new NotSupportedException();
            }
            var plugins = form.ContainsKey("Plugins") ? form["Plugins"].Split(',') : null;
            int mode = Convert.ToInt32(form["FilterMode"], 16);
            var filter = new List<(string Tag, int Type, string Value)>();
            if (Convert.ToInt32(form["NbrBags"], 16) > 0)
            {
                for (int i = 0; i < Convert.ToInt32(form["NbrTags_0"], 16); i++)
                {
                    filter.Add((Convert.ToInt32(form["Tag_0_" + i], 16).ToString("X"), Convert.ToInt32(form["Type_0_" + i], 16), form["Value_0_" + i]));
                }
            }
            if (mode < 1 || mode > 4)
            {
                throw new ArgumentException("Unknown filter mode");
            }
            var found = items.Where(item => plugins == null || plugins.Contains((string)item.Attribute("plugin")))
                .Where(item => filter.Count == 0 || Matches(item, mode, filter));
            return new XElement("PropertyBags", found);
        }

        private static bool Matches(XElement item, int mode, List<(string Tag, int Type, string Value)> filter)
        {
            var properties = item.Elements("Property").ToDictionary(p => Convert.ToInt32((string)p.Attribute("tag"), 16).ToString("X"), p => p.Value);
            var equal = filter.Select(f => properties.ContainsKey(f.Tag) && Equals(Comparable(f.Type, properties[f.Tag]), Comparable(f.Type, f.Value)));
            switch (mode)
            {
                case 1:
                    return equal.All(e => e);
                case 2:
                    return equal.Any(e => e);
                case 3:
                    return !equal.Any(e => e);
                default:
                    return filter.All(f => properties.ContainsKey(f.Tag));
            }
        }

        /// <summary>
        /// Gives a value text in the form that it is compared by: numbers and timestamp words as
        /// numbers, a Guid as a Guid, anything else as text.
        /// </summary>
        private static object Comparable(int type, string text)
        {
            switch (type)
            {
                case 1:
                case 2:
                case 3:
                    return long.Parse(text, CultureInfo.InvariantCulture);
                case 4:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case 5:
                    return Guid.Parse(text);
                case 7:
                    return string.Join(" ", text.Split(' ').Select(word => Convert.ToUInt32(word, 16)));
                default:
                    return text;
            }
        }
    }
}
