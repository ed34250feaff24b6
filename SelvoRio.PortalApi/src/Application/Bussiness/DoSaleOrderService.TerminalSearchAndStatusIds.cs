/*
 * Runs Oracle queries for container and vessel-visit lookups: containers by one of three
 * identifiers, a container's hours in the yard up to a power-off time, vessel-visit search and
 * vessel-name autocomplete. It also looks up sales-order status ids through the Entity Framework
 * unit of work. Each query method opens its own connection from _oracleDbContext, binds its inputs
 * as named parameters, reads rows into a view object and closes the connection in finally. It then
 * maps the rows to DTOs outside the connection block. Missing input returns an empty list or zero
 * before any connection is opened.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.OracleDB;
using SelvoRio.OracleDB.Models;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;


namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// Looks up containers whose NBR, COMMODITY or SEAL_NBR3 matches any of the search values,
        /// depending on SearchContainerType, and returns one ContainerDto per distinct row. Users
        /// holding the LOP role see only containers of a single owner id.
        /// </summary>
        public ResultModel<List<ContainerDto>> SearchContainer(SearchContainerRequest model)
        {
            List<SearchContainerView> result = new List<SearchContainerView>();
            // A null or empty value list returns an empty result without touching the database.
            if (model.SearchValues is null || model.SearchValues.Count <= 0)
            {
                return ReturnResultModel(new List<ContainerDto>());
            }
            using (var con = _oracleDbContext.GetConn())
            {
                using (var cmd = _oracleDbContext.GetCommand())
                {
                    try
                    {
                        con.Open();
                        // Oracle binds by position unless BindByName is set; named binding lets
                        // the optional :ownerId parameter be added after the search values without
                        // depending on their order.
                        cmd.BindByName = true;
                        string whereCondition = "";
                        // Each value gets its own bind name, :searchValue0, :searchValue1 and so
                        // on. The loop below adds parameters under the same names in the same
                        // order, so the IN list and the parameters stay aligned.
                        var searchValues = model.SearchValues.Select((x, i) => ":searchValue" + i).ToArray();
                        var index = 0;
                        foreach (var value in model.SearchValues)
                        {
                            cmd.Parameters.Add(new OracleParameter("searchValue" + index++, value));
                        }
                        // For two values searchValueStr is :searchValue0,:searchValue1, giving for
                        // example a.NBR IN (:searchValue0,:searchValue1).
                        var searchValueStr = string.Join(',', searchValues);
                        if (model.SearchContainerType == SearchContainerTypeEnum.CNTRNumber)
                        {
                            whereCondition = "a.NBR IN (" + searchValueStr + ")";

                        }
                        else if (model.SearchContainerType == SearchContainerTypeEnum.MasterBillOfLading)
                        {
                            whereCondition = "b.COMMODITY IN (" + searchValueStr + ")";
                        }
                        else if (model.SearchContainerType == SearchContainerTypeEnum.BillOfLading)
                        {
                            whereCondition = "b.SEAL_NBR3 IN (" + searchValueStr + ")";
                        }

                        // A SearchContainerType other than the three handled above leaves the
                        // condition empty and returns an empty list, after the connection has
                        // already been opened.
                        if (string.IsNullOrEmpty(whereCondition))
                        {
                            return ReturnResultModel(new List<ContainerDto>());
                        }
                        // EQUIPMENT is joined to its EQUIPMENT_USES row through EQUSE_GKEY.
                        // VESSELS is joined twice so that the inbound and outbound location ids
                        // can each be resolved to a vessel name, and only rows of class CTR are
                        // kept.
                        string sql = $"SELECT DISTINCT a.NBR, a.OWNER_ID, a.SZTP_ID, a.LOC_TYPE," +
                            $"b.STATUS, b.SEAL_NBR1, b.SEAL_NBR2, b.SEAL_NBR3, b.SEAL_NBR4, " +
                            $"b.COMMODITY, b.SO_NBR, b.LOAD_PORT_ID, b.DISCHARGE_PORT_ID1, b.GROSS_WEIGHT, b.VGM_WEIGHT, " +
                            $"b.IN_LOC_ID, b.IN_LOC_TYPE, b.OUT_LOC_ID, b.OUT_LOC_TYPE, vs.NAME AS VESSEL_NAME_IN, vs1.NAME AS VESSEL_NAME_OUT " +
                            $"FROM MTMS.EQUIPMENT a, MTMS.EQUIPMENT_USES b " +
                            $"LEFT OUTER JOIN MTMS.VESSELS vs ON vs.ID = b.IN_LOC_ID " +
                            $"LEFT OUTER JOIN MTMS.VESSELS vs1 ON vs1.ID = b.OUT_LOC_ID " +
                            $"WHERE a.EQUSE_GKEY = b.GKEY " +
                            $"AND {whereCondition} AND a.SZTP_CLASS = 'CTR'";
                            

                        // LOP users are narrowed to one owner. The identifier of their first
                        // credential, compared case-insensitively with vimc, maps to a fixed owner
                        // id; any other identifier is uppercased and bound as :ownerId. First()
                        // throws if the user has no credentials.
                        if (CurrentUser.CoreUserRoles.Any(x => x.Role.Code == "LOP"))
                        {
                            var user = CurrentUser.CoreCredentials.First().Identifier;
                            if (user.Equals("vimc", StringComparison.OrdinalIgnoreCase))
                            {
                                sql += " AND a.OWNER_ID = 'VMC'";
                            }
                            else
                            {
                                sql += " AND a.OWNER_ID = :ownerId";
                                cmd.Parameters.Add(new OracleParameter("ownerId", user.ToUpper()));

                            }
                        }

                        cmd.CommandText = sql;
                        using OracleDataReader rdr = cmd.ExecuteReader();
                        // ToString() on a DBNull column yields an empty string, so missing text
                        // columns become empty rather than null. The two weights go through
                        // TryParseDecimal so that they can be null.
                        while (rdr.Read())
                        {
                            result.Add(new SearchContainerView
                            {
                                COMMODITY = rdr["COMMODITY"].ToString(),
                                DISCHARGE_PORT_ID1 = rdr["DISCHARGE_PORT_ID1"].ToString(),
                                GROSS_WEIGHT = TryParseDecimal(rdr["GROSS_WEIGHT"]),
                                IN_LOC_ID = rdr["IN_LOC_ID"].ToString(),
                                IN_LOC_TYPE = rdr["IN_LOC_TYPE"].ToString(),
                                LOAD_PORT_ID = rdr["LOAD_PORT_ID"].ToString(),
                                LOC_TYPE = rdr["LOC_TYPE"].ToString(),
                                NBR = rdr["NBR"].ToString(),
                                OUT_LOC_ID = rdr["OUT_LOC_ID"].ToString(),
                                OUT_LOC_TYPE = rdr["OUT_LOC_TYPE"].ToString(),
                                OWNER_ID = rdr["OWNER_ID"].ToString(),
                                SEAL_NBR1 = rdr["SEAL_NBR1"].ToString(),
                                SEAL_NBR2 = rdr["SEAL_NBR2"].ToString(),
                                SEAL_NBR3 = rdr["SEAL_NBR3"].ToString(),
                                SEAL_NBR4 = rdr["SEAL_NBR4"].ToString(),
                                SO_NBR = rdr["SO_NBR"].ToString(),
                                STATUS = rdr["STATUS"].ToString(),
                                SZTP_ID = rdr["SZTP_ID"].ToString(),
                                VGM_WEIGHT = TryParseDecimal(rdr["VGM_WEIGHT"]),
                                VESSEL_NAME_IN = rdr["VESSEL_NAME_IN"].ToString(),
                                VESSEL_NAME_OUT = rdr["VESSEL_NAME_OUT"].ToString()
                            });
                        }

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Closing here runs on every exit from the try, including the early return
                        // for an unhandled search type and any exception raised by the query.
                        con.Close();
                    }
                }
            }

            // Rows are mapped after the connection is released. When IN_LOC_TYPE is V, the booking
            // number comes from COMMODITY, otherwise from SO_NBR. Each carrier is the joined
            // vessel name when its location type is V and the raw location id otherwise. Distinct
            // relies on ContainerDto's own equality.
            var results = result.Select(x => new ContainerDto
            {
                BillOfLading = x.SEAL_NBR3,
                BookingNumber = x.IN_LOC_TYPE == "V" ? x.COMMODITY : x.SO_NBR,
                GrossWeight = x.GROSS_WEIGHT,
                InboundCarrier = x.IN_LOC_TYPE == "V" ? x.VESSEL_NAME_IN : x.IN_LOC_ID,
                LineOperator = x.OWNER_ID,
                OutboundCarrier = x.OUT_LOC_TYPE == "V" ? x.VESSEL_NAME_OUT : x.OUT_LOC_ID,
                SizeType = x.SZTP_ID,
                Status = x.STATUS,
                CurrentLocation = x.LOC_TYPE,
                ContainerNumber = x.NBR,
            }).Distinct().ToList();

            return ReturnResultModel(results);
        }

        /// <summary>
        /// Converts a reader value to decimal, resolving the Convert overload at run time. When
        /// conversion throws, for example on DBNull or a non-numeric string, it returns null
        /// instead, so an empty weight column becomes null.
        /// </summary>
        private decimal? TryParseDecimal(dynamic value)
        {
            try
            {
                return Convert.ToDecimal(value);
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        /// <summary>
        /// Returns the hours from the container's IN_YARD_DATE to the request's PowerOffTime,
        /// passed through RoundUpDuration, or 0 when no row or no yard date is found.
        /// </summary>
        public ResultModel<double> CalculateContainerTime(CalculateContainerTimeRequest model)
        {
            List<SearchContainerView> result = new List<SearchContainerView>();
            // An empty container number returns 0 without opening a connection.
            if (string.IsNullOrEmpty(model.ContainerNumber))
            {
                return ReturnResultModel(0d);
            }
       
            using (var con = _oracleDbContext.GetConn())
            {
                using (var cmd = _oracleDbContext.GetCommand())
                {
                    try
                    {
                        con.Open();
                        cmd.BindByName = true;
                        string whereCondition = "";
                        // The container number is bound as a parameter and is not written into the
                        // SQL text.
                        whereCondition = "a.NBR = :containerNumber";
                        cmd.Parameters.Add(new OracleParameter("containerNumber", model.ContainerNumber));
                        if (string.IsNullOrEmpty(whereCondition))
                        {
                            return ReturnResultModel(0d);
                        }
                        // The query has no ORDER BY, so if several distinct dates come back, which
                        // one is used below depends on the order the database returns them in.
                        string sql = $"SELECT DISTINCT b.IN_YARD_DATE " +
                            $"FROM MTMS.EQUIPMENT a, MTMS.EQUIPMENT_USES b " +
                            $"WHERE a.EQUSE_GKEY = b.GKEY " +
                            $"AND {whereCondition} AND a.SZTP_CLASS = 'CTR'";
                           
                        cmd.CommandText = sql;
                        using OracleDataReader rdr = cmd.ExecuteReader();
                        while (rdr.Read())
                        {
                            result.Add(new SearchContainerView
                            {
                                IN_YARD_DATE = rdr["IN_YARD_DATE"] == System.DBNull.Value ? null : Convert.ToDateTime(rdr["IN_YARD_DATE"])
                            });
                        }

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }

            var results = result.Select(x => new ContainerDto
            {
               InYardDate = x.IN_YARD_DATE
            }).ToList();

            // Only the first row is used; if its yard date is null the result is 0, even when
            // later rows carry a date.
            if (results.Any())
            {
                if (results.First().InYardDate.HasValue)
                {
                    // For example, a yard date of 08:00 and a power-off time of 14:30 on the same
                    // day give 6.5 hours before rounding. A power-off time earlier than the yard
                    // date gives a negative value.
                    double duration = (model.PowerOffTime - results.First().InYardDate.Value).TotalHours;
                    duration = RoundUpDuration(duration);
                    return ReturnResultModel(duration);
                }
                
            }
            return ReturnResultModel(0d);
        }

        /// <summary>
        /// Searches vessel visits by any combination of vessel id, inbound voyage and outbound
        /// voyage, with at least one required. It returns visits ordered by ETA, newest first, with
        /// the COTAt fields read from NOTES.
        /// </summary>
        public ResultModel<List<VesselVisitDto>> SearchVesselVisit(SearchVesselVisitRequest model)
        {
            List<SearchVesselVisitView> result = new List<SearchVesselVisitView>();
            // With all three filters empty the WHERE clause would have nothing in it, so the
            // method returns an empty list instead.
            if (string.IsNullOrEmpty(model.VesselId) && string.IsNullOrEmpty(model.InboundVoyage) && string.IsNullOrEmpty(model.OutboundVoyage))
            {
                return ReturnResultModel(new List<VesselVisitDto>());
            }
            using (var con = _oracleDbContext.GetConn())
            {
                using (var cmd = _oracleDbContext.GetCommand())
                {
                    try
                    {
                        con.Open();
                        cmd.BindByName = true;
                        string whereCondition = "";
                        // Each filter that is present appends one clause and one named parameter,
                        // and clauses after the first are prefixed with AND. With a vessel id and
                        // an outbound voyage, the condition reads vs.VSL_ID = :vesselId AND
                        // lvs.OUT_VOY_NBR = :outboundVoyage, with extra spaces that the SQL
                        // ignores.
                        if (!string.IsNullOrEmpty(model.VesselId))
                        {
                            whereCondition += "vs.VSL_ID = :vesselId ";
                            cmd.Parameters.Add(new OracleParameter("vesselId", model.VesselId));
                        }
                        if (!string.IsNullOrEmpty(model.InboundVoyage))
                        {
                            var isAddOperator = whereCondition.Length > 0 ? "AND" : "";
                            var fieldName = "lvs.IN_VOY_NBR";
                            if (!string.IsNullOrEmpty(model.VesselId) && !string.IsNullOrEmpty(model.OutboundVoyage))
                            {
                                fieldName = "lvs.IN_VOY_NBR";
                            }
                            whereCondition += $"{isAddOperator} {fieldName} = :inboundVoyage ";
                            cmd.Parameters.Add(new OracleParameter("inboundVoyage", model.InboundVoyage));
                        }
                        if (!string.IsNullOrEmpty(model.OutboundVoyage))
                        {
                            var isAddOperator = whereCondition.Length > 0 ? "AND" : "";
                            isAddOperator = " " + isAddOperator;
                            whereCondition += isAddOperator + " lvs.OUT_VOY_NBR = :outboundVoyage ";
                            cmd.Parameters.Add(new OracleParameter("outboundVoyage", model.OutboundVoyage));
                        }
                       
                        // Each visit is left-joined to its line-visit rows on vessel id and
                        // inbound voyage, and to VESSELS for NAME and LLOYDS_ID. One visit can
                        // therefore yield several rows, one per line visit.
                        string sql = $"SELECT DISTINCT v.NAME, v.LLOYDS_ID, lvs.IN_VOY_NBR, lvs.OUT_VOY_NBR, vs.OUT_SRVC_ID, vs.ETA, vs.ETD, vs.ATA, vs.ATD, vs.NOTES " +
                            $"FROM MTMS.VESSEL_VISITS vs LEFT JOIN MTMS.LINE_VESSEL_VISITS lvs " +
                            $"ON vs.VSL_ID = lvs.VV_VSL_ID AND vs.IN_VOY_NBR = lvs.VV_IN_VOY_NBR " +
                            $"LEFT JOIN MTMS.Vessels v ON vs.VSL_ID = v.ID " +
                            $"WHERE {whereCondition}";

                        cmd.CommandText = sql;
                        using OracleDataReader rdr = cmd.ExecuteReader();
                        while (rdr.Read())
                        {
                            result.Add(new SearchVesselVisitView
                            {
                                NAME = rdr["NAME"].ToString(),
                                LLOYDS_ID = rdr["LLOYDS_ID"].ToString(),
                                IN_VOY_NBR = rdr["IN_VOY_NBR"].ToString(),
                                OUT_VOY_NBR = rdr["OUT_VOY_NBR"].ToString(),
                                OUT_SRVC_ID = rdr["OUT_SRVC_ID"].ToString(),
                                ETA = rdr["ETA"] == System.DBNull.Value ? null : Convert.ToDateTime(rdr["ETA"]),
                                ETD= rdr["ETD"] == System.DBNull.Value ? null : Convert.ToDateTime(rdr["ETD"]),
                                ATD= rdr["ATD"] == System.DBNull.Value ? null : Convert.ToDateTime(rdr["ATD"]),
                                ATA = rdr["ATA"] == System.DBNull.Value ? null : Convert.ToDateTime(rdr["ATA"]),
                                NOTES= rdr["NOTES"].ToString()
                            });
                        }

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }

            // NOTES is read as pipe-separated date strings: segment 0 fills COTAtGate, segment 1
            // COTAtBRILADEX and segment 2 COTAtICD. Each is parsed with DateTime.TryParse under
            // the current culture and left null if it does not parse. A note with one pipe can
            // fill only the first two. Without a pipe all three stay null, which includes the
            // empty NOTES read from a DBNull column.
            var results = result.Select(x => new VesselVisitDto
            {
                ATA = x.ATA,
                ATD = x.ATD,
                ETA = x.ETA,
                ETD = x.ETD,
                COTAtGate = x.NOTES?.Contains("|") == true && DateTime.TryParse(x.NOTES.Split('|')[0], out var gate) ? gate : null,
                COTAtBRILADEX = x.NOTES?.Contains("|") == true && DateTime.TryParse(x.NOTES.Split('|')[1], out var briladex) ? briladex : null,
                COTAtICD = x.NOTES?.Split('|').Length > 2 && DateTime.TryParse(x.NOTES.Split('|')[2], out var icd) ? icd : null,
                Name = x.NAME,
                InboundVoyage = x.IN_VOY_NBR,
                OutboundVoyage = x.OUT_VOY_NBR
            }).OrderByDescending(x => x.ETA).Distinct().ToList();

            // Sorting by ETA descending puts visits without an ETA last, because null compares
            // lowest. Distinct keeps the first occurrence of each equal DTO and so preserves that
            // order.
            return ReturnResultModel(results);
        }



        /// <summary>
        /// Suggests vessels of category MOTHER whose name contains the input, returning their ids
        /// and names. Null, empty or shorter-than-three-character input returns an empty list
        /// without a query.
        /// </summary>
        public ResultModel<List<VesselVisitDto>> VesselVisitNameAutoComplete(string input)
        {
            List<SearchVesselVisitView> result = new List<SearchVesselVisitView>();
            if (string.IsNullOrEmpty(input) || input.Length < 3)
            {
                return ReturnResultModel(new List<VesselVisitDto>());
            }
            using (var con = _oracleDbContext.GetConn())
            {
                using (var cmd = _oracleDbContext.GetCommand())
                {
                    try
                    {
                        con.Open();
                        cmd.BindByName = true;
                       
                        string sql = "SELECT DISTINCT v.ID, v.NAME FROM MTMS.VESSELS v " +
                            "WHERE v.name LIKE :name" +
                            " AND v.CATEGORY = 'MOTHER'";
                        // The input is trimmed, uppercased and wrapped in % so that LIKE matches
                        // it anywhere in the name; for example ever becomes %EVER%. Oracle's LIKE
                        // is case-sensitive by default, so this pattern matches only uppercase
                        // text in v.name.
                        cmd.Parameters.Add(new OracleParameter("name", "%" + input.Trim().ToUpper() + "%"));

                        cmd.CommandText = sql;
                        using OracleDataReader rdr = cmd.ExecuteReader();
                        while (rdr.Read())
                        {
                            result.Add(new SearchVesselVisitView
                            {
                                NAME = rdr["NAME"].ToString(),
                                ID = rdr["ID"].ToString()
                            });
                        }

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }

            // The SQL DISTINCT has already removed repeated id and name pairs; this Distinct
            // depends on VesselVisitDto's own equality.
            var results = result.Select(x => new VesselVisitDto
            {
                Id = x.ID,
                Name = x.NAME
                
            }).Distinct().ToList();

            return ReturnResultModel(results);
        }

        /// <summary>
        /// Resolves one status to its id; unlike GetSOStatusIds, a status without a value row
        /// throws instead of being dropped.
        /// </summary>
        private Guid GetSOStatusId(Status status)
        {
            // Status ids are resolved through the master-data enum SOStatus. Its value rows
            // are keyed by the numeric enum value as a string, for example status 2 has code "2".
            // First() throws if the enum or the value row is missing.
            var enumId = _uow.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.SOStatus.ToString()).Id;
            int statusInt = (int)status;
            return _uow.Repository<CoreEnumValue>().TableNoTracking.First(x => x.Code == statusInt.ToString() && x.EnumId == enumId).Id;
        }
        /// <summary>
        /// Maps several statuses to their SOStatus value ids in one query. Statuses without a value
        /// row are omitted rather than causing an exception, and duplicates in the input add no
        /// extra ids. An empty list yields an empty result, and the ids come back in the database's
        /// order rather than the input's.
        /// </summary>
        private List<Guid> GetSOStatusIds(List<Status> statuses)
        {
            // This lookup still throws if the SOStatus enum itself is missing.
            var enumId = _uow.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.SOStatus.ToString()).Id;
            var statusInts = statuses.Select(x => ((int)x).ToString()).ToList();
            return _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => statusInts.Contains(x.Code) && x.EnumId == enumId).Select(x => x.Id).ToList();
        }
        /// <summary>
        /// Returns the Name of a CoreEnumValue by id; First() throws when no value has that id. The
        /// lookup does not check that the value belongs to SOStatus.
        /// </summary>
        private string GetSOStatusName(Guid statusId)
        {
            return _uow.Repository<CoreEnumValue>().TableNoTracking.First(x => x.Id == statusId).Name;
        }
    }
}
