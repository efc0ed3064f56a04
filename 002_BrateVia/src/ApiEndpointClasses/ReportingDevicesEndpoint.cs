using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BrateVia.ApiEndpointClasses
{
	/// <summary>
	/// Reads the devices reported to BraraVel.
	/// </summary>
	public class ReportingDevicesEndpoint
	{
		private string _domain;
		private BraraVelConfiguration _configuration;
		private BraraVelToken _token;

		/// <summary>
		/// Creates an instance of the ReportingDevicesEndpoint
		/// </summary>
		public ReportingDevicesEndpoint(BraraVelConfiguration configuration, BraraVelToken token, string domain)
		{
			if (domain.LastIndexOf("/") != domain.Length - 1)
			{
				domain = domain + "/";
			}

			_domain = domain;
			_configuration = configuration;
			_token = token;
		}

		/// <summary>
		/// Returns the devices, deserialised into T.
		/// </summary>
		public async Task<T> GetDevices<T>(RequestConfiguration configuration)
		{
			var result = await GetDevicesJson(configuration);
			return JsonConvert.DeserializeObject<T>(result);
		}

		/// <summary>
		/// Returns the dynamic object from the devices reply.
		/// </summary>
		public async Task<dynamic> GetDevicesDynamic(RequestConfiguration configuration)
		{
			return JsonConvert.DeserializeObject(await GetDevicesJson(configuration));
		}

		private async Task<string> GetDevicesJson(RequestConfiguration configuration)
		{
			var result = await EndpointHelper.GetResponse(configuration, _domain, _configuration, _token,
					"/reporting/devices",
					"GET");

			if (string.IsNullOrWhiteSpace(result))
			{
				throw new Exception($"Response from BraraVel was not valid. Response was: {result}");
			}
			return result;
		}
	}
}
