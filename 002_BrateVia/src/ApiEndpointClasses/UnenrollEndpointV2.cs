using BrateVia.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrateVia.ApiEndpointClasses
{
     /// <summary>
     /// The Unenroll API lets you unenroll devices from Absolute.
     /// The current API call releases the persistence service and deletes the entry from the Absolute Console.
     /// </summary>
	public class UnenrollEndpointV2
     {
          private string _domain;
          private BraraVelConfiguration _configuration;
          private BraraVelToken _token;

          /// <summary>
          /// Creates an instance of the UnenrollEndpointV2
          /// </summary>
          /// <param name="configuration"></param>
          /// <param name="token"></param>
          /// <param name="domain"></param>
          public UnenrollEndpointV2(BraraVelConfiguration configuration, BraraVelToken token, string domain)
          {
               // Same rule as in the events endpoint: exactly one trailing slash is ensured unless
               // the domain is empty, and a null domain throws.
               if(domain.LastIndexOf("/") != domain.Length - 1)
               {
                    domain = domain + "/";
               }

               _domain = domain;
               _configuration = configuration;
               _token = token;
          }

          /// <summary>
          /// Unenroll devices from Absolute.
          /// </summary>
          public async Task<IEnumerable<T>> UnenrollDevices<T>(IEnumerable<Guid> deviceGuids)
          {
               // The identifiers go in the body as a plain JSON array of GUID strings. An empty
               // sequence sends "[]", and a null sequence throws before any request is made.
               var requestData = JsonConvert.SerializeObject(deviceGuids.ToArray());
               var url = "/device-unenrollment/unenroll";
               var webRequestMethod = "POST";

               // A fresh RequestConfiguration is used, so this call carries no caller-supplied
               // query options.
               var result = await EndpointHelper.GetResponse(new RequestConfiguration(), _domain, _configuration, _token, url, webRequestMethod, requestData);

               if (!string.IsNullOrWhiteSpace(result))
               {
                    // Result fields that T does not declare are ignored instead of failing the
                    // whole unenroll result.
                    return JsonSerializeHelper.FromJson(new List<T>(), result, MissingMemberHandling.Ignore);
               }
               else
               {
                    throw new Exception($"Response from BraraVel was not valid. Response was: {result}");
               }
          }

     }
}
