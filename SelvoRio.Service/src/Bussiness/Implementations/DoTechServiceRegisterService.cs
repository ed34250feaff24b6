/*
 * Stores registrations for tech services and exports them to an Excel file for download. Insert
 * marks each new registration unfinished and timestamps it before saving. Export runs the filter
 * through the data manager, writes a styled worksheet with EPPlus to a fixed file under wwwroot,
 * and returns a URL built from the current request's scheme and host, so it needs an active HTTP
 * request.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;
using Microsoft.AspNetCore.Http;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoTechServiceRegisterService : BaseService<DoTechServiceRegister>, IDoTechServiceRegisterService
    {
        private readonly IDoTechServiceRegisterDm _dm;
        private readonly ICoreEnumDm _coreEnumDm;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public DoTechServiceRegisterService(IDoTechServiceRegisterDm dm,
            IUserManager userManager,
            ICoreEnumDm coreEnumDm,
            IHttpContextAccessor httpContextAccessor) : base(dm, userManager)
        {
            _dm = dm;
            _coreEnumDm = coreEnumDm;
            _httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// Saves through the data manager directly: IsFinish starts false and CreatedDate is local
        /// server time, which Export later prints. The id is read back from the entity's identity
        /// field after saving, and the message is the key COMMON.MESSAGE_ADD_SUCCESS rather than
        /// display text.
        /// </summary>
        public override ResultModel Insert(DoTechServiceRegister entity)
        {
            entity.IsFinish = false;
            entity.CreatedDate = DateTime.Now;
            _dm.Insert(entity);

            string[] messages = { "COMMON.MESSAGE_ADD_SUCCESS" };
            return new ResultModel(ObjectBuilder.GetValueOfObject<Guid>(entity, FieldConstants.IdentityField), Common.Enums.ResultStatus.Success, messages, null);
        }

        public FileUploadResultInfo Export(TechServiceRegisterFilter filter)
        {
            // HttpContext is null outside a request, so Export only works while one is being
            // served.
            var request = _httpContextAccessor.HttpContext.Request;
            var host = request.Host.Value;
            var scheme = request.Scheme;

            // The file name is fixed, so each export overwrites the previous file at the same
            // path.
            var fileName = "EXPORT_TECH_SERVICE_REGISTER.xlsx";
            var headers = new[]
                {
                    "No.","Tên","Tên Cty",
                    "Email","Phone",
                    "Loại Sản Phẩm","Sản Phẩm",
                    "Tư vấn thêm","Ngày",
                    "Trạng thái","Ngày hoàn thành"
                };

            var results = _dm.Filter(filter).ToList();

            var tmpExportPath = Path.Combine("wwwroot/files/tmpfiles", fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(tmpExportPath));
            // The stream is opened before the try block, so a failure to create or open the file
            // propagates instead of returning null; FileShare.None keeps other streams from
            // opening it meanwhile.
            var excelPackageStream = new FileStream(tmpExportPath, FileMode.Create, FileAccess.Write, FileShare.None);
            try
            {
                using (var excelPackage = new ExcelPackage())
                {
                    var excelWorksheet = excelPackage.Workbook.Worksheets.Add("Sheet");

                    var title = "DANH SÁCH KHÁCH HÀNG LIÊN HỆ DÙNG THỬ";
                    excelWorksheet.Cells["A1"].Value = title;
                    excelWorksheet.Cells["A1"].Style.Font.Color.SetColor(Color.Blue);
                    excelWorksheet.Cells["A1"].Style.Font.Bold = true;
                    excelWorksheet.Cells["A1"].Style.Font.Size = 20;
                    excelWorksheet.Cells["A1"].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                    // Row 1 holds the title merged across all 11 header columns; rows 2 to 5 stay
                    // empty and headers go on row 6.
                    excelWorksheet.Cells[1, 1, 1, headers.Length].Merge = true;

                    // Header
                    for (var i = 1; i <= headers.Length; i++)
                    {
                        excelWorksheet.Cells[6, i].Value = headers[i - 1];
                    }
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Fill.BackgroundColor.SetColor(Color.Yellow);
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Border.Left.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Border.Right.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Border.Top.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    excelWorksheet.Cells[6, 1, 6, headers.Length].Style.Font.Size = 13;

                    // Properties are declared in the same order as headers because
                    // LoadFromCollection writes them left to right; reordering either one
                    // misaligns the columns. No is the 1-based position in the results, one enum
                    // lookup runs per record, and each AppendLine runs whether its flag is set or
                    // not, so unset options leave empty lines. CreatedDate.Value and, for finished
                    // rows, UpdatedDate.Value need stored dates.
                    var exportData = results.Select((x, i) => new
                                {
                                    No = i + 1,
                                    Name = x.Name,
                                    Company = x.Company,
                                    Email = x.Email,
                                    Phone = x.Phone,
                                    Type = _coreEnumDm.GetEnumValueById(x.TechService.DataTypeId).Name,
                                    Product = x.TechService.Title,
                                    MoreInfos = new StringBuilder()
                                       .AppendLine(x.IsDataService == true ? "Thông tin gói cước / sản phẩm ưu đãi" : "")
                                       .AppendLine(x.IsInfoTech == true ? "Thông tin hữu ích về công nghệ" : "")
                                       .AppendLine(x.IsPromotion == true ? "Chương trình khuyến mãi" : "")
                                       .ToString(),
                                    CreatedDate = x.CreatedDate.Value.ToString("dd/MM/yyyy"),
                                    IsFinish = x.IsFinish ? "Đã hoàn thành" : "Chưa xử lý",
                                    FinishedDate = x.IsFinish ? x.UpdatedDate.Value.ToString("dd/MM/yyyy") : ""
                                }).ToList();

                    // Content
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.Border.Left.Style = ExcelBorderStyle.Thin;
                    // Data spans rows 7 to exportData.Count + 6; with 3 records the borders and
                    // fonts apply to rows 7 to 9.
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.Border.Right.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.Border.Top.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
                    excelWorksheet.Cells[7, 1, exportData.Count + 6, headers.Length].Style.Font.Size = 12;

                    // PrintHeaders is false because the header row was already written on row 6.
                    excelWorksheet.Cells[7, 1].LoadFromCollection(exportData, false, TableStyles.None);

                    // AutoFitColumns measures text with System.Drawing (GDI+), which does not run on Linux.
                    excelWorksheet.DefaultColWidth = 25;
                    excelPackage.SaveAs(excelPackageStream);
                    // The stream is closed here on success and in the catch on failure, so it is
                    // released on both paths.
                    excelPackageStream.Close();
                }
            }
            catch (Exception)
            {
                excelPackageStream.Close();
                // Any error while building or saving the workbook yields null instead of a result.
                return null;
            }

            return new FileUploadResultInfo
            {
                FileName = Path.GetFileName(tmpExportPath),
                FilePath = scheme + "://" + host + "/" + tmpExportPath.Replace("wwwroot/", "")
            };
        }
    }
}
