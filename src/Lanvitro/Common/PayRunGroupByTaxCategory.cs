/*
 * Collapses tax posting records into one record per distinct combination of supplier, job, cost
 * centre and GL, summing their amounts and ordering the results by supplier.
 */
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvitro.Common
{
    public static class PayRunGroupByTaxCategory
    {
        /// <summary>
        /// Returns null for an empty list, and a null list throws on the Count call. Example:
        /// (S1,J1,C1,500, amount 10), (S1,J1,C1,500, amount 5) and (S2,J1,C1,500, amount 20) give
        /// two records, S1 with 15 and S2 with 20. The anonymous-type key compares all four values,
        /// and string matching is case-sensitive.
        /// </summary>
        public static List<PayRunPaySetupTaxDataModel> GetGroupedListGroupByTaxCategory(List<PayRunPaySetupTaxDataModel> plstPaySetupTax)
        {
            List<PayRunPaySetupTaxDataModel> arrTaxPaySetup = null;
            if (plstPaySetupTax.Count > 0)
            {
                arrTaxPaySetup = new List<PayRunPaySetupTaxDataModel>();
                var query = from r in plstPaySetupTax
                            group r by new
                            {
                                TaxSupplier = r.TaxSupplier,
                                TaxJob = r.TaxJob,
                                TaxCostCentre = r.TaxCostCentre,
                                TaxGL = r.TaxGl
                            } into g
                            orderby g.Key.TaxSupplier
                            select new
                            {
                                Key = g.Key,
                                RecCount = g.Count(),
                                Elements = g.ToArray()
                            };

                // The query is deferred, so Count() runs the grouping once and the foreach runs it
                // again.
                if (query.Count() > 0)
                {
                    foreach (var q in query)
                    {
                        double dTotalAmt = 0;

                        PayRunPaySetupTaxDataModel objPaySetupTax = new PayRunPaySetupTaxDataModel();
                        // Each group's amounts are summed in element order, as doubles.
                        for (int i = 0; i < q.Elements.Count(); i++)
                        {
                            dTotalAmt += q.Elements.ElementAt(i).Amount;
                        }
                        objPaySetupTax.Amount = dTotalAmt;
                        // Every element in a group shares the key values, so copying them from the
                        // first element gives the group's category.
                        objPaySetupTax.TaxSupplier = q.Elements.ElementAt(0).TaxSupplier;
                        objPaySetupTax.TaxCostCentre = q.Elements.ElementAt(0).TaxCostCentre;
                        objPaySetupTax.TaxJob = q.Elements.ElementAt(0).TaxJob;
                        objPaySetupTax.TaxGl = q.Elements.ElementAt(0).TaxGl;
                        arrTaxPaySetup.Add(objPaySetupTax);
                    }
                }
            }
            return arrTaxPaySetup;
        }
    }
}
