/*
 * Builds a form-encoded request for the System API server, posts it, and returns the reply's XML
 * result elements that the caller asked for. CreateOpenPost fills the common inputs, callers add
 * more through the AddPostInput overloads, and SendRequestAsync then posts them all. Every input
 * lives in one dictionary, so each name can be added only once. HTTP, XML and status failures all
 * surface as a SysApiException carrying an error code.
 */
using NationalInstruments.Internal.SystemApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NationalInstruments.SystemApi
{
    internal class HttpPost
    {
        private readonly ISet<string> _expectedResultElements;
        private readonly string _baseAddress;
        /// <summary>
        /// Form fields posted by SendRequestAsync; Dictionary.Add throws ArgumentException if a
        /// name is added twice.
        /// </summary>
        private readonly Dictionary<string, string> _postData = new Dictionary<string, string>();

        private HttpPost(string function, SysUri uri, string baseAddress,params string[] expectedResultElements)
        {
            _baseAddress = baseAddress;

            _expectedResultElements = expectedResultElements.ToHashSet();

            AddPostInput(Constants.FunctionInputName, function);
            // SchemaVersion is an int, so it goes through the hex overload: 0x150000 is sent as
            // "150000".
            AddPostInput(Constants.VersionInputName, SystemApiClient.SchemaVersion);
            // Plugins and items are string arrays, so a null or empty list adds no field, while a
            // non-empty one is joined with commas.
            AddPostInput(Constants.PluginsInputName, uri.Plugins);
            AddPostInput(Constants.ItemsInputName, uri.Items);
            AddPostInput(Constants.ResponseEncodingName, Constants.Utf8EncodingName);
        }

        public static HttpPost CreateOpenPost(SysUri uri,string function, string baseAddress, params string[] expectedResultElements)
        {
            return new HttpPost(function, uri, baseAddress, expectedResultElements);
        }

        //name/value pair adders
        public void AddPostInput(string name, string value)
        {
            _postData.Add(name, value);
        }

        public void AddPostInput(string name, int value)
        {
            // Integers are sent as uppercase hex without prefix, e.g. 26 becomes "1A" and -1
            // becomes "FFFFFFFF".
            _postData.Add(name, value.ToString("X"));
        }

        public void AddPostInput(string name, bool value)
        {
            _postData.Add(name, value ? "1" : "0");
        }

        //tags
        public void AddPostInput(IEnumerable<AttributeTag> tags)
        {
            // Tags are numbered from zero in enumeration order and then counted, e.g. three tags
            // give fields with suffixes 0 to 2 and a count of "3".
            var i = 0;
            foreach (var tag in tags)
            {
                AddPostInput(Constants.TagInputName + i, (int)tag);
                i++;
            }
            AddPostInput(Constants.NbrTagsInputName, i);
        }

        public void AddPostInput(string name, string[] array)
        {
            if (array != null && array.Length > 0)
            {
                _postData.Add(name, string.Join(",", array));
            }
        }

        //property bags
        public void AddPostInput(PropertyBag bag, int bagIndex = 0)
        {
            // A null bag adds no fields, not even a count.
            if (bag == null)
            {
                return;
            }
            int i = 0;
            foreach (var tag in bag.AttributeTagIDs)
            {
                // The suffix combines bag and tag position, e.g. "0_1" for the second tag of bag
                // 0, so tag, type and value fields line up; the bag's count goes under
                // NbrTagsInputName plus "_0".
                string suffix = string.Format("{0}_{1}", bagIndex, i);
                AddPostInput(Constants.TagInputName + suffix, (int)tag);
                AddPostInput(Constants.TypeInputName + suffix, (int)tag.PropertyType);
                AddPostInput(Constants.PropertyValueInputName + suffix, bag.GetProperty(tag));

                i++;
            }
            AddPostInput(string.Format("{0}_{1}", Constants.NbrTagsInputName, bagIndex), i);
        }

        private void AddPostInput(string name, SysProperty value)
        {
            AddPostInput(name, SysProperty.ToValueText(value));
        }

        public async Task<IReadOnlyList<XElement>> SendRequestAsync(HttpClient client)
        {
            using var content = new FormUrlEncodedContent(_postData);
            HttpResponseMessage response;
            try
            {
                // All fields are posted to a fixed server path appended to the base address.
                response = await client.PostAsync(_baseAddress + "/nisysapi/server", content);
                ThrowOnFailedResponse(response);
                string responseContent = await response.Content.ReadAsStringAsync();
                return ParseResponse(responseContent);
            }
            catch (HttpRequestException)
            {
                throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_REQ_NOT_RECEIVED);
            }
            catch (System.Xml.XmlException)
            {
                throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_XMLPARSING_FAILED);
            }
            catch (System.ArgumentException)
            {
                throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_INVALID_REQUEST);
            }
        }

        //finds the expected responses, and throws on any status errors
        private IReadOnlyList<XElement> ParseResponse(string responseContent)
        {
            // Only the first node of the document is used, and it must be the results element.
            var xTree = XDocument.Parse(responseContent).FirstNode as XElement;
            if (xTree.Name != Constants.ResultsElementName)
            {
                throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_XMLPARSING_FAILED);
            }

            // The HRESULT is read as hex into a signed int, so a top bit set makes it negative:
            // "FFFFFFFF" gives -1 and is thrown, while "0" passes.
            int status = Convert.ToInt32(xTree.Attribute(Constants.HRESULTAttributeName).Value, 16);
            if (status < 0)
            {
                throw new SysApiException(status);
            }

            // Keeps the direct children whose local name was expected, in document order.
            return xTree.Elements().Where(x => _expectedResultElements.Contains(x.Name.LocalName)).ToList();
        }

        private static void ThrowOnFailedResponse(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }

            // Any failing status other than 401, 403 or 404 counts as an invalid request.
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.Forbidden: // 403
                case System.Net.HttpStatusCode.Unauthorized: // 401
                    throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_ACCESS_DENIED);
                case System.Net.HttpStatusCode.NotFound: // 404
                    throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_REQ_NOT_RECEIVED);
                default:
                    throw new SysApiException((int)SysApiErrorCode.SysAPI_ERR_INVALID_REQUEST);
            }
        }
    }
}
