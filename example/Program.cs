using NationalInstruments.Internal.SystemApi;
using NationalInstruments.SystemApi;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Example
{
    /// <summary>
    /// Searches a target's items and prints each item's property bag.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the search.
        /// </summary>
        /// <param name="args">The base address, the target URI and, for a filtered search, the filter mode and the filter bag's XML.</param>
        /// <returns>0 when the search succeeded, 1 when it failed, 2 for wrong arguments.</returns>
        public static async Task<int> Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: <base address> <target URI> [<filter mode> <filter bag XML>]");
                return 2;
            }
            var client = new SystemApiClient(args[0]);
            using var httpClient = new HttpClient();
            try
            {
                IReadOnlyList<PropertyBag> bags = args.Length == 2
                    ? await client.SearchForItemsAndPropertiesAsync(args[1], httpClient)
                    : await client.SearchForItemsAndPropertiesFilteredAsync(args[1], httpClient, Enum.Parse<FilterMode>(args[2]), PropertyBag.FromXElement(XElement.Parse(args[3])));
                Console.WriteLine("{0} items found", bags.Count);
                foreach (var bag in bags)
                {
                    Console.WriteLine(bag.ToXElement());
                }
                return 0;
            }
            catch (Exception e) when (e is SysApiException || e is UriFormatException)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
