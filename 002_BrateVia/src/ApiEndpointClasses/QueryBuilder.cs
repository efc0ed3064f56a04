using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

namespace BrateVia.ApiEndpointClasses
{
    /// <summary>
    /// Helper class to assist with building query string parameters
    /// </summary>
    public static class QueryBuilder
    {
        public static string BuildQueryString(RequestConfiguration configuration)
        {
            bool appendAfterOData = false; //Determines whether a delimiter will need to be used to write more parameters

            StringBuilder query = new StringBuilder();

            // When OData is applied, $top is always written, even if no other OData option is set.
            if (configuration.ApplyOData)
            {
                if (!string.IsNullOrWhiteSpace(configuration.Filter)) //Ensures validity of this action
                {
                    query.Append($"$filter={configuration.Filter}");
                    appendAfterOData = true;
                }

                if (!string.IsNullOrWhiteSpace(configuration.OrderBy)) //Ensures validity of this action
                {
                    if (appendAfterOData)
                    {
                        query.Append("&");
                    }

                    query.Append($"$orderby={configuration.OrderBy}");
                    appendAfterOData = true;
                }

                if (!string.IsNullOrWhiteSpace(configuration.Select)) //Ensures validity of this action
                {
                    if (appendAfterOData)
                    {
                        query.Append("&");
                    }

                    query.Append($"$select={configuration.Select}");
                    appendAfterOData = true;
                }

                // Skip values of zero are omitted, but negative values are sent as given.
                if (configuration.Skip != 0)
                {
                    if (appendAfterOData)
                    {
                        query.Append("&");
                    }

                    //skip is only written when it is not 0, since 0 wouldn't be useful.
                    query.Append($"$skip={configuration.Skip}");
                    appendAfterOData = true;
                }

                // The separator is added here because $top follows any earlier option
                // unconditionally.
                if (appendAfterOData)
                {
                    query.Append("&");
                }

                // Top is capped at 5000; a request for 10000 sends $top=5000. WithTop returns a
                // copy, leaving the caller's configuration unchanged.
                if (configuration.Top > 5000)
                {
                    configuration = configuration.WithTop(5000);
                } 

                query.Append($"$top={configuration.Top}");
                appendAfterOData = true;
            }

            // ConstructQueryString returns null for an empty collection, which IsNullOrWhiteSpace
            // treats as nothing to append.
            if (!string.IsNullOrWhiteSpace(ConstructQueryString(configuration.Parameters)))
            {
                if (appendAfterOData)
                {
                    query.Append("&");
                }

                query.Append(ConstructQueryString(configuration.Parameters));
            }

            return query.ToString();
        }

        /// <summary>
        /// Returns a queryString parseable string from parameters as KeyValue of &;
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string ConstructQueryString(NameValueCollection parameters)
        {
            List<string> items = new List<string>();

            foreach (string parameterName in parameters)
            {
                // Names and values are inserted unencoded; encoding happens later only for the
                // characters UrlEncodeApiMatched handles. A name with several values gets them
                // comma-joined by NameValueCollection.
                items.Add(parameterName + "=" + parameters[parameterName]);
            }

            if (items.Any())
            {
                return String.Join("&", items.ToArray());
            }

            return null;
        }
    }
}
