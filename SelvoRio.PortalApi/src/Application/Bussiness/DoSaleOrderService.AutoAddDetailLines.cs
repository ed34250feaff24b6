/*
 * Builds the billable detail lines for a sale order from a container request, choosing catalogue
 * items by the type code of the requested service. The method loads the service and the whole
 * product catalogue, then runs the single branch for that type. The branch turns the request's ISO
 * rows, cold container entries, out-of-gauge and dangerous cargo entries, seal containers or
 * forklift figures into item numbers with quantities. Each pair goes through CreateDetailLine and
 * is appended to one shared list. Lines with the same item number are then folded into one whose
 * quantity is the group's sum, and the merged list goes back through ReturnResultModel. When a
 * service, enum value or catalogue item that is looked up does not exist, Single or First throws
 * and no partial list is returned.
 */
using Autofac;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Authentication;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Models;
using SelvoRio.Common.Specification;
using SelvoRio.D365Client;
using SelvoRio.EntityFramework;
using SelvoRio.EntityFramework.Models;
using SelvoRio.OracleDB;
using SelvoRio.PaymentOnlineClient;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MimeKit;
using Newtonsoft.Json;
using QRCoder;
using System.Data;
using System.Transactions;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {

        /// <summary>
        /// Returns the detail lines for the service in request.ServiceId. Which parts of the
        /// request are read depends on the type. Most types use the ISO rows. ColdContainerDetails,
        /// OutOfGaugeDetails and DangerousOfGoodDetails are read only by USC and RSC.
        /// SealServiceTypeId is read by SSR, the forklift fields by FSR and
        /// CutAndPressSealContainers by CPS. Both repository reads go through TableNoTracking, so
        /// the loaded entities are not tracked by the context.
        /// </summary>
        public ResultModel<List<DoSaleOrderDetailLine>> AutoAddDetailLines(AutoAddDetailLineRequest request)
        {
            // Every branch appends to this one list, and nothing is merged until the branch has
            // finished, so the same item number may be added several times along the way.
            List<DoSaleOrderDetailLine> detailLine = new List<DoSaleOrderDetailLine>();
            // Single throws when the ServiceId matches no service or more than one, so an unknown
            // service stops the whole build before any line is made. The Type code read here picks
            // exactly one of the branches below. A type that matches none of them returns an empty
            // list.
            var serviceType = _uow.Repository<DoService>().TableNoTracking.Single(x => x.Id == request.ServiceId);
            // The whole product catalogue is loaded once and searched in memory. Every later First
            // call throws if an item number is missing from the catalogue, so each code used below
            // has to exist as a DoProductItem.
            List<DoProductItem> listProduct = _uow.Repository<DoProductItem>().TableNoTracking.ToList();

            // USC bills lifting per ISO row, reefer plugging and power, non-powered reefers,
            // out-of-gauge and dangerous cargo. RSC below repeats the same steps in the same
            // order.
            if (serviceType.Type == "USC")
            {
                // USC
                // [1]Hàng lạnh
                foreach (var item in request.ISODetails)
                {
                    // The size test is a substring match on the ISO name and runs 20, then 40,
                    // then 45. A name that contains none of the three adds nothing. A name that
                    // contains more than one is billed only under the first size that matches.
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        // The new instance is replaced in both branches below, so the product that
                        // is billed is always one taken from the catalogue.
                        DoProductItem product20 = new DoProductItem();
                        // Reefer detection uses an exact match against the size's reefer list, not
                        // a substring match. The chosen product is billed with the row's own
                        // Quantity.
                        if (ListContainerReefer20.Contains(item.ISOName))
                        {
                            // An ISO name that appears in ListContainerReefer20 is billed as the
                            // reefer lift. For example, such a row with Quantity 2 adds one
                            // LOLO_20RF line of 2.
                            product20 = listProduct.First(x => x.ItemNumber == "LOLO_20RF");
                        }
                        else
                        {
                            // Any other 20' name falls back to the standard LOLO20F lift,
                            // including a name that resembles a reefer code but is absent from the
                            // list.
                            product20 = listProduct.First(x => x.ItemNumber == "LOLO20F");
                        }
                        // One line is created per ISO row. Rows that map to the same product are
                        // combined only by the merge at the end.
                        var detailLine20 = CreateDetailLine(product20, item.Quantity);
                        detailLine.Add(detailLine20);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        DoProductItem product40 = new DoProductItem();
                        // This is the same exact-name test as the 20' case, run against the 40'
                        // reefer list.
                        if (ListContainerReefer40.Contains(item.ISOName))
                        {
                            product40 = listProduct.First(x => x.ItemNumber == "LOLO_40RF");
                        }
                        else
                        {
                            product40 = listProduct.First(x => x.ItemNumber == "LOLO40F");
                        }
                        // The row's Quantity is used as given, with no zero check, so a row with
                        // Quantity 0 still adds a line of 0.
                        var detailLine40 = CreateDetailLine(product40, item.Quantity);
                        detailLine.Add(detailLine40);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        DoProductItem product45 = new DoProductItem();
                        if (ListContainerReefer45.Contains(item.ISOName))
                        {
                            product45 = listProduct.First(x => x.ItemNumber == "LOLO_45RF");
                        }
                        else
                        {
                            product45 = listProduct.First(x => x.ItemNumber == "LOLO45F");
                        }
                        var detailLine45 = CreateDetailLine(product45, item.Quantity);
                        detailLine.Add(detailLine45);
                    }
                }

                // [2]Cắm rút điện
                int quantity20 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == true).Count();
                // These counts use Count, so each cold container entry counts as one plug,
                // whatever its other fields hold. Unlike the ISO loop, the three size filters are
                // independent of each other, so a name that contains two of the size constants is
                // counted under both sizes.
                int quantity40 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == true).Count();
                int quantity45 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == true).Count();
                // The hour totals sum Duration over the same plugged-in entries. For example,
                // three plugged-in 20' entries with Duration 10, 12.5 and 4 give quantity20 = 3
                // and hours20 = 26.5. They later yield PLUG20 3, UNPLUG20 3 and ELECTRIC20 26.5.
                decimal hours20 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == true).Sum(x => x.Duration);
                decimal hours40 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == true).Sum(x => x.Duration);
                decimal hours45 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == true).Sum(x => x.Duration);
                // A plug line is always paired with an unplug line of the same count.
                if (quantity20 > 0)
                {
                    // CẮM 20
                    var plug20 = listProduct.First(x => x.ItemNumber == "PLUG20");
                    // The entry count sets the quantity of both the plug line and the unplug line.
                    // The hours do not affect either line.
                    var detailLineplug20 = CreateDetailLine(plug20, quantity20);
                    detailLine.Add(detailLineplug20);
                    // RÚT 20
                    var unplug20 = listProduct.First(x => x.ItemNumber == "UNPLUG20");
                    var detailLineunplug20 = CreateDetailLine(unplug20, quantity20);
                    detailLine.Add(detailLineunplug20);
                }

                if (quantity40 > 0)
                {
                    // CẮM 40
                    var plug40 = listProduct.First(x => x.ItemNumber == "PLUG40");
                    var detailLineplug40 = CreateDetailLine(plug40, quantity40);
                    detailLine.Add(detailLineplug40);
                    // RÚT 40
                    var unplug40 = listProduct.First(x => x.ItemNumber == "UNPLUG40");
                    var detailLineunplug40 = CreateDetailLine(unplug40, quantity40);
                    detailLine.Add(detailLineunplug40);
                }

                if (quantity45 > 0)
                {
                    // CẮM 45
                    var plug45 = listProduct.First(x => x.ItemNumber == "PLUG45");
                    var detailLineplug45 = CreateDetailLine(plug45, quantity45);
                    detailLine.Add(detailLineplug45);
                    // RÚT 45
                    var unplug45 = listProduct.First(x => x.ItemNumber == "UNPLUG45");
                    var detailLineunplug45 = CreateDetailLine(unplug45, quantity45);
                    detailLine.Add(detailLineunplug45);
                }

                // [3]Tiền điện
                if (hours20 > 0)
                {
                    var electric20 = listProduct.First(x => x.ItemNumber == "ELECTRIC20");
                    // Electricity is billed as a decimal total of hours, not as a container count,
                    // and only when that total is above zero. Plugged-in entries whose durations
                    // sum to zero still add plug and unplug lines, but they add no electricity
                    // line.
                    var detailLineelectric20 = CreateDetailLine(electric20, hours20);
                    detailLine.Add(detailLineelectric20);
                }

                if (hours40 > 0)
                {
                    var electric40 = listProduct.First(x => x.ItemNumber == "ELECTRIC40");
                    var detailLineelectric40 = CreateDetailLine(electric40, hours40);
                    detailLine.Add(detailLineelectric40);
                }

                if (hours45 > 0)
                {
                    var electric45 = listProduct.First(x => x.ItemNumber == "ELECTRIC45");
                    var detailLineelectric45 = CreateDetailLine(electric45, hours45);
                    detailLine.Add(detailLineelectric45);
                }

                // [5]Hàng không điện
                int quantity20_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == false).Count();
                // Only entries whose IsPlugIn equals false are counted here. An entry therefore
                // falls under either the plugging and power lines or this single non-powered line,
                // never under both.
                int quantity40_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == false).Count();
                int quantity45_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == false).Count();
                if (quantity20_ > 0)
                {
                    var lolo_20rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_20RF_NE");
                    // For example, two unplugged 20' entries add one LOLO_20RF_NE line of 2, and
                    // they add nothing to the electricity totals.
                    var detailLinelolo_20rf_ne = CreateDetailLine(lolo_20rf_ne, quantity20_);
                    detailLine.Add(detailLinelolo_20rf_ne);
                }

                if (quantity40_ > 0)
                {
                    var lolo_40rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_40RF_NE");
                    var detailLinelolo_40rf_ne = CreateDetailLine(lolo_40rf_ne, quantity40_);
                    detailLine.Add(detailLinelolo_40rf_ne);
                }

                if (quantity45_ > 0)
                {
                    var lolo_45rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_45RF_NE");
                    var detailLinelolo_45rf_ne = CreateDetailLine(lolo_45rf_ne, quantity45_);
                    detailLine.Add(detailLinelolo_45rf_ne);
                }

                // [6]Hàng quá khổ
                var oogContainerProducts = new List<string>();
                // Each out-of-gauge entry adds at most one code. The reefer lists are not
                // consulted here, so a reefer entry is billed with the same F codes as any other
                // container of its size.
                foreach (var item in request.OutOfGaugeDetails)
                {
                    // The 20' and 40' out-of-gauge cases also need a name fragment from
                    // ListContainerOOG20 or ListContainerOOG40. The 45' case checks only the size.
                    if (item.ISOName.Contains(CommonConstants.Container20) && ListContainerOOG20.Any(x => item.ISOName.Contains(x)))
                    {
                        // A Long above 300 skips every case below and leaves the code empty, so
                        // such a container adds no out-of-gauge line at all.
                        string axleCode = "";
                        // Height is tested first, so a height above 200 selects OOG2 whatever the
                        // width is. Otherwise a height from 100 to 200, or a width above 300,
                        // selects OOG1. An empty code means no out-of-gauge charge for this
                        // container.
                        if (item.Long <= 300)
                        {
                            // For example, Long 250, Height 220 and Wide 350 give SC_LOLO20F_OOG2,
                            // because the height is decided before the width is looked at.
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO20F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                // For example, Long 250, Height 80 and Wide 320 give
                                // SC_LOLO20F_OOG1 through the width test alone.
                                axleCode = "SC_LOLO20F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                // Inside the Long <= 300 block the Long test here always holds, so
                                // every container that reaches this case gets the base code. For
                                // example, Height 80 and Wide 250 give SC_LOLO20F_OOG.
                                axleCode = "SC_LOLO20F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40) && ListContainerOOG40.Any(x => item.ISOName.Contains(x)))
                    {
                        string axleCode = "";
                        // The 40' thresholds of 300, 200 and 100 match the 20' case, and only the
                        // item codes differ.
                        if (item.Long <= 300)
                        {
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO40F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                axleCode = "SC_LOLO40F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                axleCode = "SC_LOLO40F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        // This case is also reached by a name that contains the 20' or 40'
                        // constant but failed that size's list test, as long as it also contains
                        // the 45' constant.
                        string axleCode = "";
                        if (item.Long <= 300)
                        {
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO45F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                axleCode = "SC_LOLO45F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                axleCode = "SC_LOLO45F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                }

                // The out-of-gauge codes collected for single containers are counted per code, so
                // each container adds 1 to its code's line. For example, three containers that
                // resolve to SC_LOLO20F_OOG1 give one line with quantity 3.
                foreach (var group in oogContainerProducts.GroupBy(x => x))
                {
                    // A code with no matching catalogue item makes First throw at this point,
                    // after the earlier lines were built, and the whole call fails.
                    var product = listProduct.First(x => x.ItemNumber == group.Key);
                    var quantity = group.Count();
                    var detailLine1 = CreateDetailLine(product, quantity);
                    detailLine.Add(detailLine1);
                }

                // [7]Hàng nguy hiểm
                var dgContainerProducts = new List<string>();
                // Unlike out-of-gauge entries, these entries face no list check. Any entry whose
                // name holds a size constant gets a dangerous cargo code.
                foreach (var item in request.DangerousOfGoodDetails)
                {
                    string axleCode = "";
                    // Dangerous cargo is billed per entry, not per quantity field. The reefer
                    // variant is chosen by the RF or RH fragment for every size.
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        // This is a substring test, unlike the exact reefer-list match in the ISO
                        // loop. A 20' name with neither fragment adds SC_LOLO20F_DG.
                        if (item.ISOName.Contains("20RH") || item.ISOName.Contains("20RF"))
                        {
                            axleCode = "SC_LOLO20RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO20F_DG";
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        if (item.ISOName.Contains("40RF") || item.ISOName.Contains("40RH"))
                        {
                            axleCode = "SC_LOLO40RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO40F_DG";
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        if (item.ISOName.Contains("45RF") || item.ISOName.Contains("45RH"))
                        {
                            axleCode = "SC_LOLO45RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO45F_DG";
                        }
                    }

                    // An entry whose size matched none of the three adds no code.
                    if (!string.IsNullOrEmpty(axleCode)) dgContainerProducts.Add(axleCode);
                }
                // Each dangerous cargo code becomes one line whose quantity is the number of
                // entries that resolved to it.
                foreach (var group in dgContainerProducts.GroupBy(x => x))
                {
                    // For example, two 40' entries without a reefer fragment and one 40' entry
                    // with 40RF give SC_LOLO40F_DG 2 and SC_LOLO40RF_DG 1.
                    var product = listProduct.First(x => x.ItemNumber == group.Key);
                    var quantity = group.Count();
                    var detailLine1 = CreateDetailLine(product, quantity);
                    detailLine.Add(detailLine1);
                }
            }
            else if (serviceType.Type == "UEC" || serviceType.Type == "REC")
            {
                //UEC with REC
                // [1]Vỏ lạnh
                int quantity20 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container20)).Sum(x => x.Quantity);
                // UEC and REC share this branch and bill by size only, summing each row's
                // Quantity. No reefer, plug, gauge or dangerous cargo lines are added. The three
                // filters are independent: a name that holds two size constants adds its Quantity
                // to both sizes, and a row that matches no size is left out.
                int quantity40 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container40)).Sum(x => x.Quantity);
                int quantity45 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container45)).Sum(x => x.Quantity);

                if (quantity20 > 0)
                {
                    // For example, 20' rows of 2 and 3 already give a single LOLO20E line of 5
                    // here, before the final merge.
                    var product20 = listProduct.First(x => x.ItemNumber == "LOLO20E");
                    var detailLine20 = CreateDetailLine(product20, quantity20);
                    detailLine.Add(detailLine20);
                }

                if (quantity40 > 0)
                {
                    var product40 = listProduct.First(x => x.ItemNumber == "LOLO40E");
                    var detailLine40 = CreateDetailLine(product40, quantity40);
                    detailLine.Add(detailLine40);
                }

                if (quantity45 > 0)
                {
                    var product45 = listProduct.First(x => x.ItemNumber == "LOLO45E");
                    var detailLine45 = CreateDetailLine(product45, quantity45);
                    detailLine.Add(detailLine45);
                }
            }
            else if (serviceType.Type == "RSC")
            {
                // [1] ISO Containers
                foreach (var item in request.ISODetails)
                {
                    // Each RSC row is priced with the same item codes and the same reefer lists as
                    // in USC. An edit to the codes in one branch needs the same edit in the other
                    // if the two types are to keep billing alike.
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        DoProductItem product20 = new DoProductItem();
                        if (ListContainerReefer20.Contains(item.ISOName))
                        {
                            product20 = listProduct.First(x => x.ItemNumber == "LOLO_20RF");
                        }
                        else
                        {
                            product20 = listProduct.First(x => x.ItemNumber == "LOLO20F");
                        }
                        var detailLine20 = CreateDetailLine(product20, item.Quantity);
                        detailLine.Add(detailLine20);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        DoProductItem product40 = new DoProductItem();
                        if (ListContainerReefer40.Contains(item.ISOName))
                        {
                            product40 = listProduct.First(x => x.ItemNumber == "LOLO_40RF");
                        }
                        else
                        {
                            product40 = listProduct.First(x => x.ItemNumber == "LOLO40F");
                        }
                        var detailLine40 = CreateDetailLine(product40, item.Quantity);
                        detailLine.Add(detailLine40);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        DoProductItem product45 = new DoProductItem();
                        if (ListContainerReefer45.Contains(item.ISOName))
                        {
                            product45 = listProduct.First(x => x.ItemNumber == "LOLO_45RF");
                        }
                        else
                        {
                            product45 = listProduct.First(x => x.ItemNumber == "LOLO45F");
                        }
                        var detailLine45 = CreateDetailLine(product45, item.Quantity);
                        detailLine.Add(detailLine45);
                    }
                }


                // [2]Cắm rút điện
                int quantity20 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == true).Count();
                // Counts and hours again come only from plugged-in cold entries. This branch and
                // the USC branch use the same item codes, so a request produces the same lines
                // under either type.
                int quantity40 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == true).Count();
                int quantity45 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == true).Count();
                decimal hours20 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == true).Sum(x => x.Duration);
                decimal hours40 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == true).Sum(x => x.Duration);
                decimal hours45 = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == true).Sum(x => x.Duration);

                if (quantity20 > 0)
                {
                    // CẮM 20
                    var plug20 = listProduct.First(x => x.ItemNumber == "PLUG20");
                    var detailLineplug20 = CreateDetailLine(plug20, quantity20);
                    detailLine.Add(detailLineplug20);
                    // RÚT 20
                    var unplug20 = listProduct.First(x => x.ItemNumber == "UNPLUG20");
                    var detailLineunplug20 = CreateDetailLine(unplug20, quantity20);
                    detailLine.Add(detailLineunplug20);
                }

                if (quantity40 > 0)
                {
                    // CẮM 40
                    var plug40 = listProduct.First(x => x.ItemNumber == "PLUG40");
                    var detailLineplug40 = CreateDetailLine(plug40, quantity40);
                    detailLine.Add(detailLineplug40);
                    // RÚT 40
                    var unplug40 = listProduct.First(x => x.ItemNumber == "UNPLUG40");
                    var detailLineunplug40 = CreateDetailLine(unplug40, quantity40);
                    detailLine.Add(detailLineunplug40);
                }

                if (quantity45 > 0)
                {
                    // CẮM 45
                    var plug45 = listProduct.First(x => x.ItemNumber == "PLUG45");
                    var detailLineplug45 = CreateDetailLine(plug45, quantity45);
                    detailLine.Add(detailLineplug45);
                    // RÚT 45
                    var unplug45 = listProduct.First(x => x.ItemNumber == "UNPLUG45");
                    var detailLineunplug45 = CreateDetailLine(unplug45, quantity45);
                    detailLine.Add(detailLineunplug45);
                }

                // [3]Tiền điện
                if (hours20 > 0)
                {
                    // For example, one plugged-in 45' entry with Duration 0 adds PLUG45 and
                    // UNPLUG45 of 1 each, but no ELECTRIC45 line.
                    var electric20 = listProduct.First(x => x.ItemNumber == "ELECTRIC20");
                    var detailLineelectric20 = CreateDetailLine(electric20, hours20);
                    detailLine.Add(detailLineelectric20);
                }

                if (hours40 > 0)
                {
                    var electric40 = listProduct.First(x => x.ItemNumber == "ELECTRIC40");
                    var detailLineelectric40 = CreateDetailLine(electric40, hours40);
                    detailLine.Add(detailLineelectric40);
                }

                if (hours45 > 0)
                {
                    var electric45 = listProduct.First(x => x.ItemNumber == "ELECTRIC45");
                    var detailLineelectric45 = CreateDetailLine(electric45, hours45);
                    detailLine.Add(detailLineelectric45);
                }

                // [5]Hàng không điện
                int quantity20_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container20) && x.IsPlugIn == false).Count();
                // Non-powered entries are counted per entry. Their Duration is never read.
                int quantity40_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container40) && x.IsPlugIn == false).Count();
                int quantity45_ = request.ColdContainerDetails.Where(x => x.ISOName.Contains(CommonConstants.Container45) && x.IsPlugIn == false).Count();
                if (quantity20_ > 0)
                {
                    var lolo_20rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_20RF_NE");
                    var detailLinelolo_20rf_ne = CreateDetailLine(lolo_20rf_ne, quantity20_);
                    detailLine.Add(detailLinelolo_20rf_ne);
                }

                if (quantity40_ > 0)
                {
                    var lolo_40rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_40RF_NE");
                    var detailLinelolo_40rf_ne = CreateDetailLine(lolo_40rf_ne, quantity40_);
                    detailLine.Add(detailLinelolo_40rf_ne);
                }

                if (quantity45_ > 0)
                {
                    var lolo_45rf_ne = listProduct.First(x => x.ItemNumber == "LOLO_45RF_NE");
                    var detailLinelolo_45rf_ne = CreateDetailLine(lolo_45rf_ne, quantity45_);
                    detailLine.Add(detailLinelolo_45rf_ne);
                }

                // [6]Hàng quá khổ
                var oogContainerProducts = new List<string>();
                // Out-of-gauge entries here follow the USC rules: a list check for 20' and 40',
                // and a size-only check for 45'.
                foreach (var item in request.OutOfGaugeDetails)
                {
                    if (item.ISOName.Contains(CommonConstants.Container20) && ListContainerOOG20.Any(x => item.ISOName.Contains(x)))
                    {
                        string axleCode = "";
                        // As in USC, a Long above 300 leaves axleCode empty, and the entry is not
                        // billed.
                        if (item.Long <= 300)
                        {
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO20F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                axleCode = "SC_LOLO20F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                axleCode = "SC_LOLO20F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40) && ListContainerOOG40.Any(x => item.ISOName.Contains(x)))
                    {
                        string axleCode = "";
                        if (item.Long <= 300)
                        {
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO40F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                axleCode = "SC_LOLO40F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                axleCode = "SC_LOLO40F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        string axleCode = "";
                        if (item.Long <= 300)
                        {
                            if (item.Height > 200)
                            {
                                axleCode = "SC_LOLO45F_OOG2";
                            }
                            else if ((item.Height >= 100 && item.Height <= 200) || item.Wide > 300)
                            {
                                axleCode = "SC_LOLO45F_OOG1";
                            }
                            else if ((item.Height < 100 && item.Wide <= 300) || item.Long <= 300)
                            {
                                axleCode = "SC_LOLO45F_OOG";
                            }
                        }

                        if (!string.IsNullOrEmpty(axleCode))
                        {
                            oogContainerProducts.Add(axleCode);
                        }
                    }
                }

                // Codes are counted per distinct value. For example, two entries that resolve to
                // SC_LOLO45F_OOG give one line of 2.
                foreach (var group in oogContainerProducts.GroupBy(x => x))
                {
                    var product = listProduct.First(x => x.ItemNumber == group.Key);
                    var quantity = group.Count();
                    var detailLine1 = CreateDetailLine(product, quantity);
                    detailLine.Add(detailLine1);
                }

                // [7]Hàng nguy hiểm
                var dgContainerProducts = new List<string>();
                // Each dangerous cargo entry resolves to at most one code, picked from the size
                // constant and the RF or RH fragment.
                foreach (var item in request.DangerousOfGoodDetails)
                {
                    string axleCode = "";
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        if (item.ISOName.Contains("20RH") || item.ISOName.Contains("20RF"))
                        {
                            axleCode = "SC_LOLO20RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO20F_DG";
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        if (item.ISOName.Contains("40RF") || item.ISOName.Contains("40RH"))
                        {
                            axleCode = "SC_LOLO40RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO40F_DG";
                        }
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        if (item.ISOName.Contains("45RF") || item.ISOName.Contains("45RH"))
                        {
                            axleCode = "SC_LOLO45RF_DG";
                        }
                        else
                        {
                            axleCode = "SC_LOLO45F_DG";
                        }
                    }

                    if (!string.IsNullOrEmpty(axleCode)) dgContainerProducts.Add(axleCode);
                }
                // A code missing from the catalogue makes First throw here and ends the whole
                // call.
                foreach (var group in dgContainerProducts.GroupBy(x => x))
                {
                    var product = listProduct.First(x => x.ItemNumber == group.Key);
                    var quantity = group.Count();
                    var detailLine1 = CreateDetailLine(product, quantity);
                    detailLine.Add(detailLine1);
                }
            }
            else if (serviceType.Type == "INS")
            {
                //INS
                // [1]Kiểm hợp chuẩn
                foreach (var item in request.ISODetails)
                {
                    // Each ISO row adds its own inspection line with the row's Quantity. The sizes
                    // are tested in the order 20, 40, 45, so a name with several size constants is
                    // billed once, under the first match. A row that matches no size adds nothing.
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        var product20 = listProduct.First(x => x.ItemNumber == "INSPECTION20");
                        var detailLine20 = CreateDetailLine(product20, item.Quantity);
                        detailLine.Add(detailLine20);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        var product40 = listProduct.First(x => x.ItemNumber == "INSPECTION40");
                        var detailLine40 = CreateDetailLine(product40, item.Quantity);
                        detailLine.Add(detailLine40);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        var product45 = listProduct.First(x => x.ItemNumber == "INSPECTION45");
                        var detailLine45 = CreateDetailLine(product45, item.Quantity);
                        detailLine.Add(detailLine45);
                    }
                }
            }
            else if (serviceType.Type == "FRE")
            {
                //FRE
                // [1]Kiểm Phytoshan
                foreach (var item in request.ISODetails)
                {
                    // Rows follow the same per-row pattern as INS but use the EXTRAFUMI items. Two
                    // rows of the same size give two lines here, and the final merge sums them.
                    if (item.ISOName.Contains(CommonConstants.Container20))
                    {
                        var product20 = listProduct.First(x => x.ItemNumber == "EXTRAFUMI20");
                        var detailLine20 = CreateDetailLine(product20, item.Quantity);
                        detailLine.Add(detailLine20);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container40))
                    {
                        var product40 = listProduct.First(x => x.ItemNumber == "EXTRAFUMI40");
                        var detailLine40 = CreateDetailLine(product40, item.Quantity);
                        detailLine.Add(detailLine40);
                    }
                    else if (item.ISOName.Contains(CommonConstants.Container45))
                    {
                        var product45 = listProduct.First(x => x.ItemNumber == "EXTRAFUMI45");
                        var detailLine45 = CreateDetailLine(product45, item.Quantity);
                        detailLine.Add(detailLine45);
                    }
                }
            }
            else if (serviceType.Type == "SSR")
            {
                // SSR
                if (request.SealServiceTypeId != null)
                {
                    // Single throws if the id does not resolve to exactly one enum value.
                    CoreEnumValue sealType = _uow.Repository<CoreEnumValue>().TableNoTracking.Single(x => x.Id == request.SealServiceTypeId);
                    // These size counts sum the rows' Quantity, as quantityTotal does. For example,
                    // one 20' row with Quantity 3 gives SEALCHECK 3 and EXTRAMV20 6, because each
                    // container is billed two moves.
                    int containerQuantity20 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container20)).Sum(x => x.Quantity);
                    int containerQuantity40 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container40)).Sum(x => x.Quantity);
                    int containerQuantity45 = request.ISODetails.Where(x => x.ISOName.Contains(CommonConstants.Container45)).Sum(x => x.Quantity);
                    // quantityTotal sums every row's Quantity, including rows that match no size,
                    // so SEALCHECK can exceed the sum of the three size counts.
                    int quantityTotal = request.ISODetails.Sum(x => x.Quantity);

                    // SEALCHECK is added without a zero check, so empty ISO details still give a
                    // line of 0. When SealServiceTypeId is null, this whole branch adds nothing.
                    var sealcheck = listProduct.First(x => x.ItemNumber == "SEALCHECK");
                    var detailLinesealcheck = CreateDetailLine(sealcheck, quantityTotal);
                    detailLine.Add(detailLinesealcheck);


                    if (containerQuantity20 > 0)
                    {
                        var extramv20 = listProduct.First(x => x.ItemNumber == "EXTRAMV20");
                        // The count is doubled before the line is created, so the item is billed
                        // per move. A size with no containers adds no move line.
                        var detailLineextramv20 = CreateDetailLine(extramv20, containerQuantity20 * 2);
                        detailLine.Add(detailLineextramv20);
                    }

                    if (containerQuantity40 > 0)
                    {
                        var extramv40 = listProduct.First(x => x.ItemNumber == "EXTRAMV40");
                        var detailLineextramv40 = CreateDetailLine(extramv40, containerQuantity40 * 2);
                        detailLine.Add(detailLineextramv40);
                    }

                    if (containerQuantity45 > 0)
                    {
                        var extramv45 = listProduct.First(x => x.ItemNumber == "EXTRAMV45");
                        var detailLineextramv45 = CreateDetailLine(extramv45, containerQuantity45 * 2);
                        detailLine.Add(detailLineextramv45);
                    }

                    // Enum value code "1" adds one NVGM per container in quantityTotal.
                    if (sealType.Code == "1")
                    {
                        // The NVGM quantity reuses quantityTotal rather than the per-size sums.
                        // Any code other than "1" on the chosen enum value adds no NVGM line.
                        var nvgm = listProduct.First(x => x.ItemNumber == "NVGM");
                        var detailLinenvgm = CreateDetailLine(nvgm, quantityTotal);
                        detailLine.Add(detailLinenvgm);
                    }
                }
            }
            else if (serviceType.Type == "GSR")
            {
                //GSR
                int quantity = request.ISODetails.Count();
                // The quantity is the number of ISO rows, not their Quantity, so a row covering 4
                // containers adds a single late gate. With no rows the line is still added, with
                // quantity 0, because there is no zero check.
                var lategate = listProduct.First(x => x.ItemNumber == "LATEGATE");
                var detailLinelategate = CreateDetailLine(lategate, quantity);
                detailLine.Add(detailLinelategate);
            }
            else if (serviceType.Type == "FSR")
            {
                //FSR
                var hours = RoundNumber(request.ForkliftServiceEstimatedHour.Value, 8);
                // Both forklift fields are read through .Value, which throws when either one is
                // null. The line quantity is the rounded hours times the forklift count. For
                // example, rounded hours of 3 and a ForkliftServiceQuantity of 2 bill
                // CONT_EQUIPMENTRENT at 6.
                var equipmentrent = listProduct.First(x => x.ItemNumber == "CONT_EQUIPMENTRENT");
                var detailLineequipmentrent = CreateDetailLine(equipmentrent, hours * request.ForkliftServiceQuantity.Value);
                detailLine.Add(detailLineequipmentrent);
            }
            else if (serviceType.Type == "CPS")
            {
                //CPS
                var cutAndPressServiceTypeEnum = _uow.Repository<CoreEnum>().TableNoTracking.Single(x => x.Code == MasterDataTypeEnum.CutAndPressServiceType.ToString());
                // The enum is found by matching its Code to the text of
                // MasterDataTypeEnum.CutAndPressServiceType. Single throws unless exactly one enum
                // has that code. Its values are then loaded into memory.
                var cutAndPressServiceTypes = _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.EnumId == cutAndPressServiceTypeEnum.Id).ToList();
                // Code "1" is treated as the cut type and code "2" as the press type. Single
                // throws if either code is absent from this enum or appears in it twice.
                var cutType = cutAndPressServiceTypes.Single(x => x.Code == "1");
                var pressType = cutAndPressServiceTypes.Single(x => x.Code == "2");
                // Each seal container is counted once under whichever type id it carries. Ids
                // matching neither type are not billed.
                int cuttingQuantity = request.CutAndPressSealContainers.Count(x => x.CutAndPressServiceTypeId == cutType.Id);
                // For example, three seal containers, two carrying the cut id and one carrying the
                // press id, give SEALCUT 2 and SEALCHECK 1.
                int pressingQuantity = request.CutAndPressSealContainers.Count(x => x.CutAndPressServiceTypeId == pressType.Id);

                if (cuttingQuantity > 0)
                {
                    var sealcut = listProduct.First(x => x.ItemNumber == "SEALCUT");
                    var detailLinesealcut = CreateDetailLine(sealcut, cuttingQuantity);
                    detailLine.Add(detailLinesealcut);
                }

                // Pressed seals are billed under the SEALCHECK item rather than a press item of
                // their own.
                if (pressingQuantity > 0)
                {
                    var sealcheck = listProduct.First(x => x.ItemNumber == "SEALCHECK");
                    var detailLinesealcheck = CreateDetailLine(sealcheck, pressingQuantity);
                    detailLine.Add(detailLinesealcheck);
                }
            }

            // Lines sharing an ItemNumber are merged into one, and the merged line keeps every
            // field of the first line that was added for that item. Only Quantity is replaced, by
            // the sum over the group. For example, two ISO rows that both map to LOLO20F with
            // quantities 3 and 2 come out as one LOLO20F line of 5. GroupBy keeps the order in
            // which each item first appeared, so the result follows the order of the sections
            // below.
            var groups = detailLine.GroupBy(x => x.ItemNumber);
            // The new list receives one line per item number, in the order in which each item
            // number first appeared.
            var mergedLines = new List<DoSaleOrderDetailLine>();
            foreach (var g in groups)
            {
                var first = g.First();
                // The first line's object is changed in place rather than copied, so the merge
                // relies on CreateDetailLine returning a new instance on every call.
                first.Quantity = g.Sum(x => x.Quantity);
                mergedLines.Add(first);
            }

            // The list comes back empty when the type matched no branch or no section produced a
            // line, as for SSR with a null SealServiceTypeId.
            return ReturnResultModel(mergedLines);
        }

    }
}
