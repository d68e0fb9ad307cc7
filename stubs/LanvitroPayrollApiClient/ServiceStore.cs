// Stand-in for the online payroll service (the client library's far side): the records of every
// business are kept in memory for the process and shared by every ApiClient. Records that only the
// service itself makes (pay runs and their lines, payslips, timesheets) are read from the JSON file
// named by LANVITRO_PAYROLL_DATA when it is set: { "<scope>": [ records ] }, a scope being
// "<Resource>/<businessId>" or "<Resource>/<businessId>/<parentId>" as the resources below name them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using LanvitroPayrollApiClient.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanvitroPayrollApiClient
{
    public static class ServiceStore
    {
        public const string DataFileVariable = "LANVITRO_PAYROLL_DATA";

        private static readonly object Sync = new object();
        private static Dictionary<string, List<JObject>> Records;
        private static int NextId = 1000;

        /// <summary>Forgets every record and reads the data file again (a new service process).</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                Records = null;
            }
        }

        private static List<JObject> Scope(string psScope)
        {
            if (Records == null)
            {
                Records = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
                string sFile = Environment.GetEnvironmentVariable(DataFileVariable);
                if (!string.IsNullOrEmpty(sFile) && File.Exists(sFile))
                {
                    foreach (JProperty oScope in JObject.Parse(File.ReadAllText(sFile)).Properties())
                    {
                        Records[oScope.Name] = oScope.Value.Children<JObject>().ToList();
                    }
                }
            }
            if (!Records.TryGetValue(psScope, out List<JObject> lstRecords))
            {
                lstRecords = new List<JObject>();
                Records[psScope] = lstRecords;
            }
            return lstRecords;
        }

        private static int IdOf(JObject poRecord)
        {
            JToken oId = poRecord.GetValue("Id", StringComparison.OrdinalIgnoreCase);
            return oId == null || oId.Type == JTokenType.Null ? 0 : oId.Value<int>();
        }

        private static string ExternalIdOf(JObject poRecord)
        {
            JToken oId = poRecord.GetValue("ExternalId", StringComparison.OrdinalIgnoreCase);
            return oId == null || oId.Type == JTokenType.Null ? null : oId.ToString();
        }

        private static JObject Find(string psScope, int piId)
        {
            JObject oRecord = Scope(psScope).FirstOrDefault(r => IdOf(r) == piId);
            if (oRecord == null)
            {
                throw new ApiClientHttpException(HttpStatusCode.NotFound, "{\"message\":\"The record " + piId + " was not found.\"}");
            }
            return oRecord;
        }

        private static JObject Valid(object poModel)
        {
            if (poModel == null)
            {
                throw new ApiClientHttpException(HttpStatusCode.BadRequest, "{\"message\":\"The request is invalid.\"}");
            }
            JObject oRecord = JObject.FromObject(poModel);
            JToken oName = oRecord.GetValue("Name", StringComparison.OrdinalIgnoreCase);
            if (oName != null && string.IsNullOrWhiteSpace(oName.Type == JTokenType.Null ? null : oName.ToString()))
            {
                throw new ApiClientHttpException(HttpStatusCode.BadRequest, "{\"message\":\"The request is invalid.\",\"modelState\":{\"name\":[\"The Name field is required.\"]}}");
            }
            return oRecord;
        }

        public static IList<T> List<T>(string psScope, Func<T, bool> pFilter = null)
        {
            lock (Sync)
            {
                return Scope(psScope).Select(r => r.ToObject<T>()).Where(r => pFilter == null || pFilter(r)).ToList();
            }
        }

        public static T Get<T>(string psScope, int piId)
        {
            lock (Sync)
            {
                return Find(psScope, piId).ToObject<T>();
            }
        }

        /// <summary>Gets the scope's only record, made anew from the model's defaults when there is none.</summary>
        public static T Single<T>(string psScope) where T : new()
        {
            lock (Sync)
            {
                JObject oRecord = Scope(psScope).FirstOrDefault();
                return oRecord == null ? new T() : oRecord.ToObject<T>();
            }
        }

        public static void Replace(string psScope, object poModel)
        {
            lock (Sync)
            {
                List<JObject> lstRecords = Scope(psScope);
                lstRecords.Clear();
                lstRecords.Add(JObject.FromObject(poModel));
            }
        }

        public static T Create<T>(string psScope, T poModel)
        {
            lock (Sync)
            {
                JObject oRecord = Valid(poModel);
                string sExternalId = ExternalIdOf(oRecord);
                if (!string.IsNullOrEmpty(sExternalId) && Scope(psScope).Any(r => ExternalIdOf(r) == sExternalId))
                {
                    throw new ApiClientHttpException(HttpStatusCode.BadRequest, "{\"message\":\"A record with the external id " + sExternalId + " already exists.\"}");
                }
                JProperty oId = oRecord.Properties().FirstOrDefault(p => p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase));
                int iId = NextId++;
                if (oId != null)
                {
                    oId.Value = iId;
                }
                Scope(psScope).Add(oRecord);
                return oRecord.ToObject<T>();
            }
        }

        public static T Update<T>(string psScope, int piId, T poModel)
        {
            lock (Sync)
            {
                JObject oOld = Find(psScope, piId);
                JObject oRecord = Valid(poModel);
                List<JObject> lstRecords = Scope(psScope);
                lstRecords[lstRecords.IndexOf(oOld)] = oRecord;
                return oRecord.ToObject<T>();
            }
        }

        public static void Delete(string psScope, int piId)
        {
            lock (Sync)
            {
                Scope(psScope).Remove(Find(psScope, piId));
            }
        }

        public static int IdOf(object poModel)
        {
            return IdOf(JObject.FromObject(poModel));
        }
    }
}
