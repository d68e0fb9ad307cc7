/*
 * Collapses wages posting records into one record per distinct combination of supplier, job, cost
 * centre and GL, with the amounts summed and the results sorted by supplier.
 */
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System.Collections.Generic;
using System.Linq;

namespace Lanvitro.Common
{
    public static class PayRunGroupByWagesCategory
    {
        /// <summary>
        /// Returns null when the list is empty, and a null argument throws on Count. Example:
        /// (S1,J1,C1,GL 600, amount 100), (S1,J1,C1,600, amount 50) and (S1,J1,C1,700, amount 25)
        /// differ only in GL for the last record, so the result is two records of 150 and 25. Any
        /// difference in any of the four key fields, including letter case, starts a new group.
        /// </summary>
        public static List<PayRunPaySetupWagesDataModel> GetGroupedListGroupByWagesCategory(List<PayRunPaySetupWagesDataModel> plstPaySetupWages)
        {
            List<PayRunPaySetupWagesDataModel> arrWagesPaySetup = null;
            if (plstPaySetupWages.Count > 0)
            {
                arrWagesPaySetup = new List<PayRunPaySetupWagesDataModel>();

                var query = from r in plstPaySetupWages
                             group r by new
                             {
                                 WagesSupplier = r.WagesSupplier,
                                 WagesJob = r.WagesJob,
                                 WagesCostCentre = r.WagesCostCentre,
                                 WagesGL = r.WagesGl
                             } into g
                             orderby g.Key.WagesSupplier
                             select new
                             {
                                 Key = g.Key,
                                 RecCount = g.Count(),
                                 Elements = g.ToArray()
                             };

                // The grouping query is deferred, so it is evaluated once for Count() and again by
                // the foreach.
                if (query.Count() > 0)
                {
                    foreach (var q in query)
                    {
                        double dTotalAmt = 0;

                        PayRunPaySetupWagesDataModel objPaySetupWages = new PayRunPaySetupWagesDataModel();
                        for (int i = 0; i < q.Elements.Count(); i++)
                        {
                            dTotalAmt += q.Elements.ElementAt(i).Amount;
                        }

                        objPaySetupWages.Amount = dTotalAmt;
                        // All elements of a group have the same key fields, so the first element
                        // supplies the category for the summed record.
                        objPaySetupWages.WagesSupplier = q.Elements.ElementAt(0).WagesSupplier;
                        objPaySetupWages.WagesCostCentre = q.Elements.ElementAt(0).WagesCostCentre;
                        objPaySetupWages.WagesJob = q.Elements.ElementAt(0).WagesJob;
                        objPaySetupWages.WagesGl = q.Elements.ElementAt(0).WagesGl;
                        arrWagesPaySetup.Add(objPaySetupWages);
                    }
                }
            }

            return arrWagesPaySetup;
        }
    }
}
