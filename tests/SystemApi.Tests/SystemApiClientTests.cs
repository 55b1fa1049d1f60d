using NationalInstruments.Internal.SystemApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace NationalInstruments.SystemApi.Tests
{
    public class SystemApiClientTests
    {
        /// <summary>
        /// The part after the host is a comma-separated plugin list that is posted as the Plugins
        /// field. The request itself goes to the client's own base address, as the first test
        /// checks.
        /// </summary>
        private const string TargetUri = "http://localhost/ni-rt,ni-net";
        /// <summary>
        /// Each tag pairs a numeric id with a PropertyType, and the reader uses that type to
        /// convert the property's text into a typed value.
        /// </summary>
        private static readonly AttributeTag _name = new AttributeTag(0x101D000, PropertyType.UnicodeString);
        private static readonly AttributeTag _present = new AttributeTag(0x1000, PropertyType.Bool);
        private static readonly AttributeTag _slot = new AttributeTag(0x1001, PropertyType.Int);
        private static readonly AttributeTag _serial = new AttributeTag(0x1002, PropertyType.UnsignedInt);
        private static readonly AttributeTag _temperature = new AttributeTag(0x1003, PropertyType.Double);
        private static readonly AttributeTag _id = new AttributeTag(0x1004, PropertyType.Guid);
        private static readonly AttributeTag _bootTime = new AttributeTag(0x1005, PropertyType.Timestamp);
        /// <summary>
        /// The 500 ms fraction is part of the value, so the exact equality check below fails if
        /// sub-second precision is lost on parsing or posting.
        /// </summary>
        private static readonly DateTime _bootTimeValue = new DateTime(2024, 1, 2, 3, 4, 5, 500, DateTimeKind.Utc);

        /// <summary>
        /// Tags are written in hex without a prefix, the same form the filter posts in its Tag
        /// fields. The value 4000000000 is above int.MaxValue, so it tests unsigned parsing, while
        /// -3 tests signed parsing.
        /// </summary>
        private const string Bag = "<PropertyBag>"
            + "<Property tag=\"101D000\" type=\"6\">eth0</Property>"
            + "<Property tag=\"1000\" type=\"1\">1</Property>"
            + "<Property tag=\"1001\" type=\"2\">-3</Property>"
            + "<Property tag=\"1002\" type=\"3\">4000000000</Property>"
            + "<Property tag=\"1003\" type=\"4\">3.14159</Property>"
            + "<Property tag=\"1004\" type=\"5\">{0b4a6f4e-2f1c-4e8a-9a0e-5c2b7d3e1f00}</Property>"
            + "<Property tag=\"1005\" type=\"7\">0 80000000 E1B92DA5 0</Property>"
            + "</PropertyBag>";

        [Fact]
        public async Task UnfilteredSearchPostsTheSearchAndReadsTypedBags()
        {
            // The trailing empty PropertyBag checks that an empty element still produces a list
            // entry, one with no tags.
            var handler = new TargetHandler(HttpStatusCode.OK, Results("0", Bag + "<PropertyBag/>"));

            var bags = await Client().SearchForItemsAndPropertiesAsync(TargetUri, new HttpClient(handler));

            Assert.Equal("http://target/nisysapi/server", handler.RequestUri);
            Assert.Equal("SearchForItemsAndProperties", handler.Form["Function"]);
            Assert.Equal("150000", handler.Form["Version"]);
            Assert.Equal("ni-rt,ni-net", handler.Form["Plugins"]);
            // With no filter, the client posts no Items field, FilterMode 1 and zero bags.
            Assert.False(handler.Form.ContainsKey("Items"));
            Assert.Equal("1", handler.Form["FilterMode"]);
            Assert.Equal("0", handler.Form["NbrBags"]);
            Assert.Equal(2, bags.Count);
            var bag = bags[0];
            Assert.Equal("eth0", bag[_name].ToString());
            Assert.True((bool)bag[_present]);
            Assert.Equal(-3, (int)bag[_slot]);
            Assert.Equal(4000000000u, (uint)bag[_serial]);
            Assert.Equal(3.14159, (double)bag[_temperature]);
            Assert.Equal("{0b4a6f4e-2f1c-4e8a-9a0e-5c2b7d3e1f00}", bag[_id].ToString());
            Assert.Equal(_bootTimeValue, (DateTime)bag[_bootTime]);
            Assert.Empty(bags[1].AttributeTagIDs);
        }

        /// <summary>
        /// Each FilterMode is posted as its number, from 1 to 4.
        /// </summary>
        [Theory]
        [InlineData(FilterMode.ValueMatchAll, "1")]
        [InlineData(FilterMode.ValueMatchAny, "2")]
        [InlineData(FilterMode.ValueMatchNone, "3")]
        [InlineData(FilterMode.AllPropertiesExist, "4")]
        public async Task FilteredSearchPostsTheFilterBag(FilterMode mode, string postedMode)
        {
            var handler = new TargetHandler(HttpStatusCode.OK, Results("0", Bag));
            var filter = new PropertyBag();
            filter[_name] = "eth0";
            filter[_temperature] = 3.14159;
            filter[_bootTime] = _bootTimeValue;

            var bags = await Client().SearchForItemsAndPropertiesFilteredAsync(TargetUri, new HttpClient(handler), mode, filter);

            Assert.Single(bags);
            Assert.Equal(postedMode, handler.Form["FilterMode"]);
            Assert.Equal("1", handler.Form["NbrBags"]);
            // Filter fields are indexed as Tag_bag_tag. These assertions expect the tags in the
            // order they were set on the filter.
            Assert.Equal("3", handler.Form["NbrTags_0"]);
            Assert.Equal(new[] { "101D000", "1003", "1005" }, new[] { handler.Form["Tag_0_0"], handler.Form["Tag_0_1"], handler.Form["Tag_0_2"] });
            Assert.Equal(new[] { "6", "4", "7" }, new[] { handler.Form["Type_0_0"], handler.Form["Type_0_1"], handler.Form["Type_0_2"] });
            // Values are posted in the same text forms that Bag uses, so the timestamp goes out as
            // the same four-field string it was read from.
            Assert.Equal(new[] { "eth0", "3.14159", "0 80000000 E1B92DA5 0" }, new[] { handler.Form["Value_0_0"], handler.Form["Value_0_1"], handler.Form["Value_0_2"] });
        }

        /// <summary>
        /// HTTP error statuses map to fixed codes. A 200 reply whose body is not XML, or has a
        /// different root element, maps to the XML parsing error.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, "", SysApiErrorCode.SysAPI_ERR_ACCESS_DENIED)]
        [InlineData(HttpStatusCode.Forbidden, "", SysApiErrorCode.SysAPI_ERR_ACCESS_DENIED)]
        [InlineData(HttpStatusCode.NotFound, "", SysApiErrorCode.SysAPI_ERR_REQ_NOT_RECEIVED)]
        [InlineData(HttpStatusCode.InternalServerError, "", SysApiErrorCode.SysAPI_ERR_INVALID_REQUEST)]
        [InlineData(HttpStatusCode.OK, "not xml", SysApiErrorCode.SysAPI_ERR_XMLPARSING_FAILED)]
        [InlineData(HttpStatusCode.OK, "<Other hr=\"0\"/>", SysApiErrorCode.SysAPI_ERR_XMLPARSING_FAILED)]
        public async Task FailedAnswersSurfaceAsSysApiException(HttpStatusCode status, string body, SysApiErrorCode code)
        {
            var exception = await Assert.ThrowsAsync<SysApiException>(() => Search(new TargetHandler(status, body)));

            // The error code travels in HResult, and the message contains the enum name.
            Assert.Equal((int)code, exception.HResult);
            Assert.Contains(code.ToString(), exception.Message);
        }

        [Fact]
        public async Task ServiceAndTransportFailuresSurfaceWithTheirCodes()
        {
            // A nonzero hr attribute in an otherwise valid reply is read as hex and becomes the
            // HResult. A handler that throws instead of answering surfaces as a request that was
            // not received.
            var service = await Assert.ThrowsAsync<SysApiException>(() => Search(new TargetHandler(HttpStatusCode.OK, Results("80004005", Bag))));
            var transport = await Assert.ThrowsAsync<SysApiException>(() => Search(new TargetHandler(null, null)));

            Assert.Equal(unchecked((int)0x80004005), service.HResult);
            Assert.Equal((int)SysApiErrorCode.SysAPI_ERR_REQ_NOT_RECEIVED, transport.HResult);
        }

        [Fact]
        public async Task ItemsInTheTargetUriAreRejected()
        {
            // Anything after the plugin list in the target URI is rejected before a search result
            // is returned.
            await Assert.ThrowsAsync<UriFormatException>(() => Client().SearchForItemsAndPropertiesAsync(TargetUri + "/eth0", new HttpClient(new TargetHandler(HttpStatusCode.OK, Results("0", Bag)))));
        }

        private static SystemApiClient Client()
        {
            return new SystemApiClient("http://target");
        }

        private static Task<IReadOnlyList<PropertyBag>> Search(TargetHandler handler)
        {
            return Client().SearchForItemsAndPropertiesAsync(TargetUri, new HttpClient(handler));
        }

        private static string Results(string hr, string bags)
        {
            // hr is inserted verbatim as the envelope attribute, so tests can supply either
            // success ("0") or a hex failure code.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><NISysAPI_Results hr=\"" + hr + "\"><PropertyBags>" + bags + "</PropertyBags></NISysAPI_Results>";
        }

        /// <summary>
        /// Records the posted form and answers as the target would; with no status it fails the
        /// transport instead.
        /// </summary>
        private class TargetHandler : HttpMessageHandler
        {
            private readonly HttpStatusCode? _status;
            private readonly string _body;

            public TargetHandler(HttpStatusCode? status, string body)
            {
                _status = status;
                _body = body;
            }

            public string RequestUri { get; private set; }

            public Dictionary<string, string> Form { get; private set; }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // With no status set, the handler fails before recording anything, so RequestUri
                // and Form stay null.
                if (_status == null)
                {
                    throw new HttpRequestException("connection refused");
                }
                RequestUri = request.RequestUri.ToString();
                string form = await request.Content.ReadAsStringAsync(cancellationToken);
                // This relies on form URL-encoding, so any '&' or '=' inside a value arrives
                // escaped and is restored by UrlDecode. For example, "3.14159" stays as it is, and
                // the timestamp's spaces decode back to spaces.
                Form = form.Split('&').Select(pair => pair.Split('=')).ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => WebUtility.UrlDecode(pair[1]));
                // The body is returned as UTF-8 text/xml with the chosen status, so the client's
                // status mapping and XML parsing both run on it.
                return new HttpResponseMessage(_status.Value) { Content = new StringContent(_body, Encoding.UTF8, "text/xml") };
            }
        }
    }
}
