using BrateVia.ApiEndpointClasses;
using BrateVia.Json;
using System;

namespace BrateVia
{
    /// <summary>
    /// Used to access the BraraVel
    /// </summary>
    public class BraraVel
    {
        /// <summary>
        /// The API configuration that was used to set this instance up
        /// </summary>
        public BraraVelConfiguration Configuration { get; private set; }

        /// <summary>
        /// Lets the instance access the Reporting Devices API Endpoint
        /// </summary>
        public ReportingDevicesEndpoint ReportingDevices { get; private set; }

        /// <summary>
        /// Lets the instance access the Custom Device Fields API Endpoint
        /// </summary>
        public CustomDeviceFieldsEndpoint CustomDeviceFields { get; private set; }

        /// <summary>
        /// Lets the instance access the SIEM Events Endpoint
        /// </summary>
        public SiemEventsEndpoint SiemEvents { get; private set; }

        /// <summary>
        /// Lets the instance access the Unenroll V2 API Endpoint
        /// </summary>
        public UnenrollEndpointV2 UnenrollEndpointV2 { get; private set; }

        /// <summary>
        /// Current API Token
        /// </summary>
        public BraraVelToken Token { get { return _token; } }

        private BraraVelToken _token;
        private string _domain;

        /// <summary>
        /// Creates an instance of the BrateVia client from a token directly. Optionally provide a domain and custom configuration.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="secret"></param>
        /// <param name="domain"></param>
        /// <param name="configurationPath">Path to an appsettings.json file with custom configuration settings</param>
        public BraraVel(string token, string secret, string domain = null, string configurationPath = null)
        {
            // The token name is fixed to "Unknown" because only the key pair is supplied here.
            _token = new BraraVelToken() { Name = "Unknown", Token = token, Secret = secret };
            // Configuration must be loaded before the endpoints are built, since it supplies the
            // default domain they need.
            LoadConfiguration(domain, configurationPath);
            InitializeAPIClasses();
        }

        /// <summary>
        /// Creates an instance of the BrateVia client from a token file path. Optionally provide a domain and custom configuration.
        /// </summary>
        /// <param name="tokenFilePath">The Token in the form of a JSON File path.</param>
        /// <param name="domain"></param>
        /// <param name="configurationPath">Path to an appsettings.json file with custom configuration settings</param>
        public BraraVel(string tokenFilePath, string domain = null, string configurationPath = null)
        {
            _token = new BraraVelToken().FromFile(tokenFilePath);
            LoadConfiguration(domain, configurationPath);
            InitializeAPIClasses();
        }

        /// <summary>
        /// Any failure reading or parsing the configuration file is swallowed; the explicit domain
        /// is then used and Configuration stays null.
        /// </summary>
        private void LoadConfiguration(string domain, string configurationPath)
        {
            try
            {
                if (configurationPath == null)
                {
                    // With no path given, appsettings.json is resolved against the process working
                    // directory.
                    Configuration = new BraraVelConfiguration().FromFile("appsettings.json");
                }
                else
                {
                    Configuration = new BraraVelConfiguration().FromFile(configurationPath);
                }

                // An explicit non-blank domain always wins over the configured DefaultDomain.
                if (string.IsNullOrWhiteSpace(domain))
                {
                    _domain = Configuration.DefaultDomain;
                }
                else
                {
                    _domain = domain;
                }
            }
            catch
            {
                // If domain is also null or blank here, InitializeAPIClasses throws the domain
                // error.
                _domain = domain;
            }
        }

        /// <summary>
        /// Creates an instance of the BrateVia client with a custom configuration and BraraVel token.
        /// </summary>
        /// <remarks>
        /// You may configure your own object, or use the default configuration factory
        /// </remarks>
        /// <param name="configuration"></param>
        /// <param name="token"></param>
        public BraraVel(BraraVelConfiguration configuration, BraraVelToken token)
        {
            Configuration = configuration;
            _token = token;
            // This constructor ignores no domain argument: the domain comes only from the supplied
            // configuration.
            _domain = Configuration.DefaultDomain;
            InitializeAPIClasses();
        }

        /// <summary>
        /// Every endpoint gets the same configuration, token and domain references, so later
        /// changes to the token object affect all of them.
        /// </summary>
        private void InitializeAPIClasses()
        {
            // Checked here so all three constructors fail the same way on a missing domain.
            if (string.IsNullOrWhiteSpace(_domain))
            {
                throw new Exception("Invalid domain, domain is required to initialize BrateVia");
            }

            #region Initialize API Endpoint Classes
            ReportingDevices = new ReportingDevicesEndpoint(Configuration, _token, _domain);
            CustomDeviceFields = new CustomDeviceFieldsEndpoint(Configuration, _token, _domain);
            SiemEvents = new SiemEventsEndpoint(Configuration, _token, _domain);
            UnenrollEndpointV2 = new UnenrollEndpointV2(Configuration, _token, _domain);
            #endregion
        }
    }
}
