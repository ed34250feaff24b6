/*
 * Imports hotline records from an uploaded Excel sheet and lists them with display names filled
 * in. ImportData reads the sheet into a DataTable and loads provinces, districts, HOTLINE_CATEGORY
 * enum values and existing hotlines once. It then checks each row column by column, recording
 * every cell in a FailerRow with a message where a check fails. Rows with no failures get audit
 * fields and are inserted in one batch; the rest are returned for display. Filter fetches a page
 * from the data manager and resolves province, district and category names from full lookup lists
 * in memory.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FileInfo = System.IO.FileInfo;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoHotlineService : BaseService<DoHotline>, IDoHotlineService
    {
        private readonly IDoHotlineDm _dm;
        private readonly ICoreEnumDm _coreEnumDm;

        public DoHotlineService(IDoHotlineDm dm,
            IUserManager userManager,
            ICoreEnumDm coreEnumDm) : base(dm, userManager)
        {
            _dm = dm;
            _coreEnumDm = coreEnumDm;
        }

        /// <summary>
        /// Sheet columns are read by position: column 0 is copied without checks, then 1 province,
        /// 2 district, 3 category, 4 title, 5 address and 6 hotline. A row is inserted only if none
        /// of its checks fail, so a partly valid row is rejected whole.
        /// </summary>
        public ImportResultInfo ImportData(ImportInputInfo<object> model)
        {
            var result = new ImportResultInfo();

            var fileInfo = new FileInfo(model.FilePath);
            var dt = ExcelHelper.ReadData(fileInfo);

            // Get all for validate check duplicate
            var allHotlines = _dm.GetAll();
            // Lookup lists are loaded once before the loop so each row is matched in memory rather
            // than by a query per row.
            var provinces = _dm.GetAllProvinces();
            var districts = _dm.GetAllDistricts();
            var categories = _coreEnumDm.GetEnumValuesByEnum("HOTLINE_CATEGORY");

            // Getting filtered records
            var records = new List<DoHotline>();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var item = new DoHotline { IsVisible = true };
                var failerRow = new FailerRow();

                var dataRowItem = dt.Rows[i];

                // Every row gets one FailerColumn per sheet column, in sheet order, whether valid
                // or not, so a failed row can be shown with its errors in place under
                // FailerHeaders.
                failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[0].ToString()));

                // Province names match case-insensitively; no match leaves ProvinceId null, which
                // marks the cell as failed.
                item.ProvinceId = provinces.FirstOrDefault(f => f.Name.Equals(dataRowItem.ItemArray[1].ToString(), StringComparison.OrdinalIgnoreCase))?.Id;
                if (!item.ProvinceId.HasValue)
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[1].ToString(), false, "Tỉnh/Thành không tồn tại."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[1].ToString()));
                }

                // District is searched only among districts whose ProvinceId equals the resolved
                // province, so a valid district name paired with the wrong province is reported as
                // missing.
                item.DistrictId = districts.FirstOrDefault(f => f.ProvinceId == item.ProvinceId && f.Name.Equals(dataRowItem.ItemArray[2].ToString(), StringComparison.OrdinalIgnoreCase))?.Id;
                if (!item.DistrictId.HasValue)
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[2].ToString(), false, "Quận/Huyện không tồn tại."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[2].ToString()));
                }

                item.HotlineCategoryId = categories.FirstOrDefault(f => f.Name.Equals(dataRowItem.ItemArray[3].ToString(), StringComparison.OrdinalIgnoreCase))?.Id;
                if (!item.HotlineCategoryId.HasValue)
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[3].ToString(), false, "Hạng mục không tồn tại."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[3].ToString()));
                }

                // Title must be non-empty and must not equal, ignoring case, any title in the
                // hotline list loaded before the loop.
                item.Title = dataRowItem.ItemArray[4].ToString();
                if (string.IsNullOrEmpty(item.Title))
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[4].ToString(), false, "Tên tổ chức không được để trống."));
                }
                else if (allHotlines.Any(h => h.Title.Equals(dataRowItem.ItemArray[4].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[4].ToString(), false, "Tên tổ chức đã tồn tại."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[4].ToString()));
                }

                item.Address = dataRowItem.ItemArray[5].ToString();
                if (string.IsNullOrEmpty(item.Address))
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[5].ToString(), false, "Địa chỉ Xã/phường không được để trống."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[5].ToString()));
                }

                item.Hotline = dataRowItem.ItemArray[6].ToString();
                if (string.IsNullOrEmpty(item.Hotline))
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[6].ToString(), false, "Số Hotline không được để trống."));
                }
                else
                {
                    failerRow.Columns.Add(new FailerColumn(dataRowItem.ItemArray[6].ToString()));
                }

                // For example, a sheet of 10 rows where 3 have any failed cell inserts 7 records
                // and returns 3 failer rows.
                if (failerRow.IsFailed())
                {
                    // Moving to invalid info
                    result.FailerRecords.Add(failerRow);
                }
                else
                {
                    // Audit fields are set only on rows that will be inserted.
                    SetAuditFields(item);
                    records.Add(item);
                }
            }

            // Headers come from the DataTable's own column names, matching the column order of
            // each FailerRow.
            result.FailerHeaders = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

            // The insert runs once for all valid rows and SuccessCount takes the count it returns;
            // with no valid rows no insert is made and SuccessCount is not assigned here.
            if (records.Any())
            {
                // Bulk insert
                result.SuccessCount = _dm.Insert(records);
            }

            // TotalCount counts every data row, valid or not.
            result.TotalCount = dt.Rows.Count;
            result.FailerCount = result.FailerRecords.Count();

            return result;
        }

        /// <summary>
        /// Names are resolved for the returned page only, by a linear search of the full lists per
        /// item; an id with no match leaves its name null.
        /// </summary>
        public PagedList<DoHotline> Filter(HotlineFilter model)
        {
            var provinces = _dm.GetAllProvinces();
            var districts = _dm.GetAllDistricts();
            var hotlineCategories = _coreEnumDm.GetEnumValuesByEnum("HOTLINE_CATEGORY");

            var results = _dm.Filter(model);

            foreach(var item in results.Items)
            {
                item.DistrictName = districts.FirstOrDefault(f => f.Id == item.DistrictId)?.Name;
                item.ProvinceName = provinces.FirstOrDefault(f => f.Id == item.ProvinceId)?.Name;
                item.HotlineCategoryName = hotlineCategories.FirstOrDefault(f => f.Id == item.HotlineCategoryId)?.Name;
            }
            return results;
        }
    }
}
