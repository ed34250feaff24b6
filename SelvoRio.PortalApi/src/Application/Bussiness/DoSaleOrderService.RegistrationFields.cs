/*
 * Derives the summary fields of a sale order from its service registration collections: an
 * estimated start date, bill of lading and booking numbers, and a total container quantity. Each
 * helper checks the registration collections in a fixed order and reads only the first item of a
 * collection. The start date and the quantity come from the first non-empty collection in that
 * order. The number helpers gather one value per non-empty collection and feed the comma-joined
 * string helpers.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.D365Client;
using SelvoRio.Domain;
using SelvoRio.EntityFramework.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Application.Bussiness
{
    /// <summary>
    /// DoSaleOrderService
    /// </summary>
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        #region HELPER METHODS

        /// <summary>
        /// Get sale order estimated start date from service registrations
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private DateTime? GetEstimatedStartDate(DoSaleOrder saleOrder)
        {
            // Collections are checked in this fixed order, and only the first item of the first
            // non-empty one is used. If the cut-and-press-seal and forklift lists both have items,
            // the forklift date is never considered.
            if (saleOrder.DoSaleOrderCutAndPressSealServiceRegistrations.Any())
                return saleOrder.DoSaleOrderCutAndPressSealServiceRegistrations.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderForkliftServiceRegistrations.Any())
                return saleOrder.DoSaleOrderForkliftServiceRegistrations.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderFumigationRegistrations.Any())
                return saleOrder.DoSaleOrderFumigationRegistrations.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderInspections.Any())
                return saleOrder.DoSaleOrderInspections.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderReceivingEmptyContainers.Any())
                return saleOrder.DoSaleOrderReceivingEmptyContainers.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderReceivingShippingContainers.Any())
                return saleOrder.DoSaleOrderReceivingShippingContainers.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderSealServiceRegistrations.Any())
                return saleOrder.DoSaleOrderSealServiceRegistrations.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderUnloadingEmptyContainers.Any())
                return saleOrder.DoSaleOrderUnloadingEmptyContainers.First().EstimatedStartDate;

            if (saleOrder.DoSaleOrderUnloadingShippingContainers.Any())
                return saleOrder.DoSaleOrderUnloadingShippingContainers.First().EstimatedStartDate;

            // Reached only when all nine registration collections are empty, so the order's
            // creation date stands in as its start.
            return saleOrder.CreatedDate;
        }

        /// <summary>
        /// Get Bill of Lading numbers from sale order service registrations
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private List<string> GetBillOfLadingNumbers(DoSaleOrder saleOrder)
        {
            // One candidate per non-empty collection is collected here, so the list holds at most
            // five entries before filtering.
            var numbers = new List<string>();

            // Only these five registration types are read for bill of lading numbers. The seal,
            // cut-and-press-seal, receiving-empty and unloading-shipping registrations are not
            // consulted.
            if (saleOrder.DoSaleOrderForkliftServiceRegistrations.Any())
                numbers.Add(saleOrder.DoSaleOrderForkliftServiceRegistrations.First().BillOfLadingNumber);

            if (saleOrder.DoSaleOrderFumigationRegistrations.Any())
                numbers.Add(saleOrder.DoSaleOrderFumigationRegistrations.First().BillOfLadingNumber);

            if (saleOrder.DoSaleOrderInspections.Any())
                numbers.Add(saleOrder.DoSaleOrderInspections.First().BillOfLadingNumber);

            if (saleOrder.DoSaleOrderReceivingShippingContainers.Any())
                numbers.Add(saleOrder.DoSaleOrderReceivingShippingContainers.First().BillOfLadingNumber);

            if (saleOrder.DoSaleOrderUnloadingEmptyContainers.Any())
                numbers.Add(saleOrder.DoSaleOrderUnloadingEmptyContainers.First().BillOfLadingNumber);

            // Null and empty values are dropped and repeats removed. A forklift "BL1", a
            // fumigation "" and an inspection "BL1" give a single "BL1".
            return numbers.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
        }

        /// <summary>
        /// Get booking numbers from sale order service registrations
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private List<string> GetBookingNumbers(DoSaleOrder saleOrder)
        {
            // The same gathering scheme as the bill of lading numbers, but over a different set of
            // five registration types.
            var numbers = new List<string>();

            if (saleOrder.DoSaleOrderForkliftServiceRegistrations.Any())
                numbers.Add(saleOrder.DoSaleOrderForkliftServiceRegistrations.First().BookingNumber);

            if (saleOrder.DoSaleOrderFumigationRegistrations.Any())
                numbers.Add(saleOrder.DoSaleOrderFumigationRegistrations.First().BookingNumber);

            if (saleOrder.DoSaleOrderInspections.Any())
                numbers.Add(saleOrder.DoSaleOrderInspections.First().BookingNumber);

            // Booking numbers take receiving-empty and unloading-shipping registrations where bill
            // of lading numbers take receiving-shipping and unloading-empty ones.
            if (saleOrder.DoSaleOrderReceivingEmptyContainers.Any())
                numbers.Add(saleOrder.DoSaleOrderReceivingEmptyContainers.First().BookingNumber);

            if (saleOrder.DoSaleOrderUnloadingShippingContainers.Any())
                numbers.Add(saleOrder.DoSaleOrderUnloadingShippingContainers.First().BookingNumber);

            // Null and empty values are removed and duplicates dropped, so an order with no
            // registrations yields an empty list.
            return numbers.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
        }


        /// <summary>
        /// Get booking number as joined string
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private string GetBookingNumber(DoSaleOrder saleOrder)
        {
            var bookingNumbers = GetBookingNumbers(saleOrder);
            // An empty list joins to an empty string. Two numbers "A" and "B" join to "A, B".
            return string.Join(", ", bookingNumbers);
        }

        /// <summary>
        /// Get Bill of Lading number as joined string
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private string GetBillOfLadingNumber(DoSaleOrder saleOrder)
        {
            var blNumbers = GetBillOfLadingNumbers(saleOrder);
            // Uses the same ", " separator as the booking number string and likewise returns an
            // empty string when no numbers remain.
            return string.Join(", ", blNumbers);
        }

        /// <summary>
        /// TotalQuantity is the sum of all iso quantities
        /// </summary>
        /// <param name="saleOrder"></param>
        /// <returns></returns>
        private int CalculateTotalQuantity(DoSaleOrder saleOrder)
        {
            // Only the first non-empty registration type in this chain is summed, and only its
            // first registration's ISO details count. Forklift, seal and cut-and-press-seal
            // registrations are not checked.
            if (saleOrder.DoSaleOrderFumigationRegistrations.Any())
            {
                // A null quantity counts as zero, so detail quantities 2, null and 3 give 5.
                return saleOrder.DoSaleOrderFumigationRegistrations.First().DoSaleOrderFumigationRegistrationDetailIsos.Sum(x => x.Quantity ?? 0);
            }
            else if (saleOrder.DoSaleOrderInspections.Any())
            {
                return saleOrder.DoSaleOrderInspections.First().DoSaleOrderInspectionDetailIsos.Sum(x => x.Quantity ?? 0);
            }
            else if (saleOrder.DoSaleOrderReceivingEmptyContainers.Any())
            {
                return saleOrder.DoSaleOrderReceivingEmptyContainers.First().DoSaleOrderReceivingEmptyContainerDetailIsos.Sum(x => x.Quantity ?? 0);
            }
            else if (saleOrder.DoSaleOrderReceivingShippingContainers.Any())
            {
                return saleOrder.DoSaleOrderReceivingShippingContainers.First().DoSaleOrderReceivingShippingContainerDetailIsos.Sum(x => x.Quantity ?? 0);
            }
            else if (saleOrder.DoSaleOrderUnloadingEmptyContainers.Any())
            {
                return saleOrder.DoSaleOrderUnloadingEmptyContainers.First().DoSaleOrderUnloadingEmptyContainerDetailIsos.Sum(x => x.Quantity ?? 0);
            }
            else if (saleOrder.DoSaleOrderUnloadingShippingContainers.Any())
            {
                return saleOrder.DoSaleOrderUnloadingShippingContainers.First().DoSaleOrderUnloadingShippingContainerDetailIsos.Sum(x => x.Quantity);
            }

            // Returned when none of the six checked collections has items.
            return 0;
        }
        #endregion
    }
}
