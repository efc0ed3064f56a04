using BrateVia.Json;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BrateVia.ApiEndpointClasses
{
	/// <summary>
	/// Represents an Absolute SIEM Event.
	/// </summary>
	public class SiemEvent
	{
		/// <summary>
		/// SIEM event data.
		/// </summary>
		[JsonProperty("eventDate")]
		public DateTime eventDate { get; set; }

		/// <summary>
		/// Summary of the action that was performed to cause this SIEM event.
		/// </summary>
		[JsonProperty("eventType")]
		public string eventType { get; set; }

		/// <summary>
		/// The type of entity that performed the action
		/// </summary>
		[JsonProperty("actorObjectType")]
		public string actorObjectType { get; set; }

		/// <summary>
		/// A display value for the actorObjectDisplayId, represents the main actor involved in the event
		/// </summary>
		[JsonProperty("actorDisplayName")]
		public string actorDisplayName { get; set; }

		/// <summary>
		/// Unique identifier for the actor involved in the event
		/// </summary>
		[JsonProperty("actorDisplayId")]
		public string actorDisplayId { get; set; }

		/// <summary>
		/// The type of entity that was acted upon.
		/// </summary>
		[JsonProperty("objectObjectType")]
		public string objectObjectType { get; set; }

		/// <summary>
		/// A display value for the objectDisplayId. This display value reflects the main object being acted upon.
		/// </summary>
		[JsonProperty("objectDisplayName")]
		public string objectDisplayName { get; set; }

		/// <summary>
		/// Unique identifier for the object that is being acted upon
		/// </summary>
		[JsonProperty("objectDisplayId")]
		public string objectDisplayId { get; set; }

		/// <summary>
		/// Object specific properties like operating system name or Device name. Stored as a key-value pair. For example: memberOf={“key”: Group 1, “key”: Group 2}
		/// </summary>
		[JsonProperty("objectProperties")]
		public string objectProperties { get; set; }

		/// <summary>
		/// The action that took place, e.g. deleted, edited, added, removed
		/// </summary>
		[JsonProperty("verb")]
		public string verb { get; set; }

		/// <summary>
		/// The type of entity that was acted upon
		/// </summary>
		[JsonProperty("secondaryObjectType")]
		public string secondaryObjectType { get; set; }

		/// <summary>
		/// A display value for the secondaryObjectDisplayId. This display value reflects the secondary object being acted upon.
		/// </summary>
		[JsonProperty("secondaryObjectDisplayName")]
		public string secondaryObjectDisplayName { get; set; }

		/// <summary>
		/// Unique identifier for the object that is acted upon
		/// </summary>
		[JsonProperty("secondaryObjectDisplayId")]
		public string secondaryObjectDisplayId { get; set; }

		/// <summary>
		/// The timestamp of the event, in ISO 8601 datetime format
		/// </summary>
		[JsonProperty("createdUtc")]
		public string createdUtc { get; set; }
	}

	/// <summary>
	/// SIEM Event provides a single event type with basic descriptions and associated metadata. These can be used for polling OOTB or custom SIEM integrations.
	/// </summary>
	public class SiemEventsEndpoint
	{
		private string _domain;
		private BraraVelConfiguration _configuration;
		private BraraVelToken _token;

		/// <summary>
		/// Creates an instance of the SiemEventsEndpoint
		/// </summary>
		/// <param name="configuration"></param>
		/// <param name="token"></param>
		/// <param name="domain"></param>
		public SiemEventsEndpoint(BraraVelConfiguration configuration, BraraVelToken token, string domain)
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
		/// Returns SiemEvents
		/// </summary>
		public async Task<T> GetSiemEvents<T>(RequestConfiguration configuration) where T : SiemEvents
		{
			// The query options come from the caller's RequestConfiguration, while the endpoint's
			// own configuration and token supply the credentials.
			var result = await EndpointHelper.GetResponse(configuration, _domain, _configuration, _token,
					"/siem/events",
					"GET");

			// A null, empty or whitespace-only reply counts as invalid. It is never passed to the
			// deserializer, which would otherwise return null or a default T in place of an error.
			if (!string.IsNullOrWhiteSpace(result))
			{
				// Any type derived from SiemEvents can be filled from the same payload. Fields
				// that T does not declare follow the serializer's default handling.
				return JsonConvert.DeserializeObject<T>(result);
			}
			else
			{
				// The reply is embedded in the message so the caller can tell an empty reply from
				// a whitespace-only one.
				throw new Exception($"Response from BraraVel was not valid. Response was: {result}");
			}
		}

		/// <summary>
		/// Returns the dynamic object from SiemEvents
		/// </summary>
		public async Task<dynamic> GetSiemEventsDynamic(RequestConfiguration configuration)
		{
			var result = await EndpointHelper.GetResponse(configuration, _domain, _configuration, _token,
					"/siem/events",
					"GET");

			if (!string.IsNullOrWhiteSpace(result))
			{
				// Without a target type the reply is parsed into a loose JSON object, so a change
				// in the payload shape surfaces only when its members are read.
				return JsonConvert.DeserializeObject(result);
			}
			else
			{
				throw new Exception($"Response from BraraVel was not valid. Response was: {result}");
			}
		}
	}
}
