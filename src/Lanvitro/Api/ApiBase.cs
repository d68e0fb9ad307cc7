/*
 * Creates the payroll API client that each derived data class uses through PayrollApi, and decides
 * where its key comes from. A key passed to the constructor is used as given. The user and company
 * constructor reads the static ApiKeySource instead: it takes either the fixed ApiKey or a
 * decrypted PayrollAdminKey from the common Settings table. ApiKeySource is shared by the whole
 * process, so its mode and key must be set before any ApiBase is constructed.
 */
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.Auth;
using Lanvitro.Common;
using System.Data;
using System.Net;

namespace Lanvitro.Api
{
    public abstract class ApiBase
    {
        private ApiClient mPayrollApi;

        protected ApiClient PayrollApi
        {
            get
            {
                return mPayrollApi;
            }
        }

        private const string csBaseUrl = @"https://payroll.example/api/v2";

        public ApiBase(string psApiKey)
        {
            InstantiateApiClient(psApiKey);
        }

        /// <summary>
        /// The mode is read once, at construction, so changing ApiKeySource later does not affect
        /// clients that already exist.
        /// </summary>
        public ApiBase(string psUserId, int piCompanyNumber)
        {
            if (ApiKeySource.SourceMode == ApiKeySourceMode.CommonDatabase)
            {
                InstantiateApiClient(GetApiKeyFromCommonSettings(psUserId, piCompanyNumber));
            }
            else
            {
                InstantiateApiClient(ApiKeySource.ApiKey);
            }
            
        }

        /// <summary>
        /// Reads only the first Settings row. It returns null when the query gives no valid data
        /// set or no row, and it returns a null or empty stored value unchanged, without decrypting
        /// it.
        /// </summary>
        private string GetApiKeyFromCommonSettings(string psUserId, int piCompanyNumber)
        {
            string LsApiKey = null;

            string LsLookupSql = @"SELECT [Counter], [PayrollAdminKey] FROM [Settings]";
            DataHandler LoDh = new DataHandler(DatabaseTypeEnum.Common, psUserId,
                piCompanyNumber, LsLookupSql, true);
            try
            {
                if (LoDh.IsValidDataSet())
                {
                    DataRow LoSettings = LoDh.FirstDataRow;
                    if (LoSettings != null)
                    {
                        LsApiKey = DataMethods.GetString(LoSettings, "PayrollAdminKey");
                        if (!string.IsNullOrEmpty(LsApiKey))
                        {
                            AesEncryption LoAes = new AesEncryption();
                            LsApiKey = LoAes.Decrypt(LsApiKey, "");
                        }

                    }
                }
            }
            finally
            {
                // This runs even if the lookup or the decryption throws, so the handler is always
                // closed.
                LoDh.CloseDataHandler();
            }

            return LsApiKey;
        }

        private void InstantiateApiClient(string psApiKey)
        {
            // Only Direct mode rejects a blank key; in CommonDatabase mode a missing key from
            // Settings still reaches the ApiClient constructor.
            if (ApiKeySource.SourceMode == ApiKeySourceMode.Direct && string.IsNullOrWhiteSpace(psApiKey))
            {
                throw new System.Exception("Invalid payroll API key in InstantiateApiClient.");
            }

            // ServicePointManager is process-wide, so this protocol setting applies to every
            // connection made through it, not only to this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            mPayrollApi = new ApiClient(csBaseUrl, new ApiKeyAuthenticationDetails(psApiKey));

        } 


    }

    public static class ApiKeySource
    {
        private static ApiKeySourceMode meSourceMode = ApiKeySourceMode.CommonDatabase;
        private static string msApiKey = string.Empty;

        public static ApiKeySourceMode SourceMode
        {
            get
            {
                return meSourceMode;
            }
            set
            {
                meSourceMode = value;
            }
        }
        public static string ApiKey
        {
            get { return msApiKey; }
            set { msApiKey = value; }
        }
    }
}
