/*
 * Runs the System API search: it builds an HttpPost from the target URI and optional filter, sends
 * it with the caller's HttpClient, and converts the returned property-bag elements into
 * PropertyBag objects.
 */
using NationalInstruments.Internal.SystemApi;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NationalInstruments.SystemApi
{
    public class SystemApiClient
    {
        public const int SchemaVersion = 0x150000;
        private readonly string _baseAddress;

        public SystemApiClient(string baseAddress)
        {
            _baseAddress = baseAddress;
        }

        public Task<IReadOnlyList<PropertyBag>> SearchForItemsAndPropertiesAsync(string targetURI, HttpClient client)
        {
            return SearchForItemsAndPropertiesFilteredAsync(targetURI, client, FilterMode.ValueMatchAll, null);
        }

        public async Task<IReadOnlyList<PropertyBag>> SearchForItemsAndPropertiesFilteredAsync(string targetURI, HttpClient client, FilterMode mode, PropertyBag filter)
        {
            // Items in the target URI are rejected here.
            var post = HttpPost.CreateOpenPost(new SysUri(targetURI, allowItemsInURI: false), Constants.SearchForItemsAndProperties, _baseAddress, Constants.PropertyBagsElementName);

            post.AddPostInput(Constants.FilterModeInputName, (int)mode);
            // Sends "1" with a filter or "0" without; the filter goes in as bag 0.
            post.AddPostInput(Constants.NbrPropertyBagsInputName, filter != null);
            post.AddPostInput(filter);

            // Every PropertyBag element at any depth under each kept result is converted.
            IReadOnlyList<XElement> xPropertyBags = (await post.SendRequestAsync(client)).SelectMany(x => x.Descendants(Constants.PropertyBagElementName)).ToList();

            return xPropertyBags.Select(PropertyBag.FromXElement).ToList();
        }
    }
}
