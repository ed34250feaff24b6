/*
 * Serves configurable data grids by turning a view's active column rows and their column
 * definitions into a DataColumn list, then running sp_QueryData or sp_SearchData with paging,
 * ordering and user parameters. Both procedures return the rows, a total count and group JSON
 * through output parameters. SearchData first reconciles the caller's stored search conditions for
 * the view, keyed by column, and saves them before searching. The export methods rerun those
 * searches with one page sized to the known total and write the visible columns, in position
 * order, to a spreadsheet. GetViewDetails and Update share a convention where a view-column row
 * with an empty Id is new.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Base;
using SelvoRio.EntityFramework.Models;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreViewService : BaseApplicationService<CoreView>, ICoreViewService
    {
        /// <summary>
        /// Used only to map incoming search conditions to CoreViewSearchCondition entities for
        /// insertion.
        /// </summary>
        private readonly IMapper _mapper;
        public CoreViewService(IUnitOfWork uow, IUserManager userManager, IMapper mapper) : base(uow, userManager)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Single throws when no view has this id. The view's columns come from GetViewDetails, so
        /// every column of the module's table is listed, including those the view has no row for
        /// yet.
        /// </summary>
        public override ResultModel<CoreView> GetById(Guid id)
        {
            var entity = _uow.Repository<CoreView>().TableNoTracking.Single(x => x.Id == id);
            entity.CoreViewColumns = GetViewDetails(entity.ModuleId, entity.Id).Data;
            return ReturnResultModel(entity);
        }

        public ResultModel<QueryDataModel> QueryData(QueryDataModel model)
        {
            // The user id always comes from the signed-in user, so a value sent by the client is
            // overwritten before it reaches @userId.
            model.UserId = CurrentUserId;
            var viewColumns = _uow.Repository<CoreViewColumn>().TableNoTracking.Where(p => p.ViewId == model.ViewId && p.IsActived).ToList();
            var columnIds = viewColumns.Select(s => s.ColumnId).ToArray();
            var columns = _uow.Repository<CoreColumn>().Include(i => i.DataType).Where(p => columnIds.Contains(p.Id)).ToList();
            model.Columns = new List<DataColumn>();
            foreach (var item in columns)
            {
                // Internal-only columns are left out for external users, which also keeps them out
                // of the result type built from this list.
                if (item.IsShowForInternalOnly && CurrentUser.IsExternal)
                    continue;

                // Single throws if the view has two active rows for the same column, so at most
                // one active row per column is expected.
                var viewColumn = viewColumns.Single(s => s.ColumnId == item.Id);
                model.Columns.Add(new DataColumn()
                {
                    Id = item.Id,
                    Name = item.Name,
                    NameDict = item.NameDict,
                    EnumId = item.EnumId,
                    DataTypeCode = item.DataType.Code,
                    IsForeignKey = item.IsForeignKey,
                    IsPrimaryKey = item.IsPrimaryKey,
                    Position = viewColumn.Position,
                    Visible = viewColumn.Visible,
                    Searchable = item.Searchable,
                    Sortable = item.Sortable,
                    Width = viewColumn.Width,
                    TableAlias = item.TableAlias,
                    SqlName = StringHelper.ConverToCamelCase(item.SqlName)
                });
            }

            var moduleIdParameter = new SqlParameter("moduleId", model.ModuleId);
            var viewIdParameter = new SqlParameter("viewId", model.ViewId);
            // A null order expression is still sent as @orderExpression, but as DBNull.
            var orderParameter = model.OrderExpression != null ? new SqlParameter("orderExpression", model.OrderExpression) : new SqlParameter("orderExpression", DBNull.Value);
            var pageIndexParameter = new SqlParameter("pageIndex", model.PageIndex);
            var pageSizeParameter = new SqlParameter("pageSize", model.PageSize);
            var userIdParameter = new SqlParameter("userId", model.UserId);
            SqlParameter totalParameter = new SqlParameter() { ParameterName = "total", SqlDbType = SqlDbType.Int, Value = DBNull.Value, Direction = ParameterDirection.Output };
            // The group JSON output holds at most 4000 characters.
            SqlParameter groupParameter = new SqlParameter() { ParameterName = "groupJson", SqlDbType = SqlDbType.NVarChar, Size = 4000, Value = DBNull.Value, Direction = ParameterDirection.Output };

            // The runtime row shape given to the procedure call is built from model.Columns, so
            // adding or hiding columns changes what each returned row carries.
            var resultType = ObjectBuilder.CompileResultTypeInfo("QueryDataResult", "QueryDataResult", model.Columns);
            var result = _uow.Repository<CoreView>().ExcuteStoreProcedure(resultType, "sp_QueryData", moduleIdParameter, viewIdParameter, orderParameter, pageIndexParameter, pageSizeParameter, userIdParameter, totalParameter, groupParameter);
            // The procedure must assign @total. If it is left as DBNull, this cast throws.
            model.TotalRecord = (int)totalParameter.Value;
            model.GroupJson = (string)groupParameter.Value;
            model.Data = result.ToList();
            return ReturnResultModel(model);
        }

        public ResultModel<SearchDataModel> SearchData(SearchDataModel model)
        {
            model.QueryDataModel.UserId = CurrentUserId;
            foreach (var item in model.SearchConditions)
            {
                SetAuditFields(item);
                item.ViewId = model.QueryDataModel.ViewId;
            }

            var conditionColumnIds = model.SearchConditions.Where(p => !string.IsNullOrEmpty(p.Value)).Select(s => s.ColumnId).ToArray();
            // Tracked rows are loaded because they are changed below. This deletes this user's
            // saved conditions on this view whose column has no non-empty submitted value. For
            // example, with A and B saved and A and C submitted with values, B is deleted.
            var deleteJoinItems = _uow.Repository<CoreViewSearchCondition>().Table.Where(p => !conditionColumnIds.Contains(p.ColumnId) && p.ViewId == model.QueryDataModel.ViewId && p.CreatedBy == model.QueryDataModel.UserId).ToList();
            _uow.Repository<CoreViewSearchCondition>().Delete(deleteJoinItems);

            var updateJoinItems = _uow.Repository<CoreViewSearchCondition>().Table.Where(p => conditionColumnIds.Contains(p.ColumnId) && p.ViewId == model.QueryDataModel.ViewId && p.CreatedBy == model.QueryDataModel.UserId).ToList();
            foreach (var item in updateJoinItems)
            {
                // Single throws if two submitted conditions share a ColumnId.
                var updateJoinItem = model.SearchConditions.Single(s => s.ColumnId == item.ColumnId);
                item.Operator = updateJoinItem.Operator;
                item.Value = updateJoinItem.Value;
                item.Condition = updateJoinItem.Condition;
            }
            _uow.Repository<CoreViewSearchCondition>().Update(updateJoinItems);

            var updateConditionColumnIds = updateJoinItems.Select(s => s.ColumnId).ToArray();
            // Any submitted condition whose column did not match a saved row is inserted. In the
            // example above, A is updated in place and C is inserted.
            var newConditions = model.SearchConditions.Where(p => !updateConditionColumnIds.Contains(p.ColumnId)).ToList();
            var insertItems = _mapper.Map<List<CoreViewSearchCondition>>(newConditions);
            _uow.Repository<CoreViewSearchCondition>().Insert(insertItems);
            // Conditions are saved before sp_SearchData runs, so any read of them by the procedure
            // sees this request's values.
            _uow.SaveChange();

            var viewColumns = _uow.Repository<CoreViewColumn>().Table.Where(p => p.ViewId == model.QueryDataModel.ViewId && p.IsActived).ToList();
            var columnIds = viewColumns.Select(s => s.ColumnId).ToArray();
            var columns = _uow.Repository<CoreColumn>().Include(i => i.DataType).Where(p => columnIds.Contains(p.Id)).ToList();
            model.QueryDataModel.Columns = new List<DataColumn>();
            foreach (var item in columns)
            {
                if (item.IsShowForInternalOnly && CurrentUser.IsExternal)
                    continue;

                var viewColumn = viewColumns.Single(s => s.ColumnId == item.Id);
                model.QueryDataModel.Columns.Add(new DataColumn()
                {
                    Id = item.Id,
                    Name = item.Name,
                    NameDict = item.NameDict,
                    EnumId = item.EnumId,
                    DataTypeCode = item.DataType.Code,
                    IsForeignKey = item.IsForeignKey,
                    IsPrimaryKey = item.IsPrimaryKey,
                    Position = viewColumn.Position,
                    Visible = viewColumn.Visible,
                    Searchable = item.Searchable,
                    Sortable = item.Sortable,
                    Width = viewColumn.Width,
                    TableAlias = item.TableAlias,
                    SqlName = StringHelper.ConverToCamelCase(item.SqlName)
                });
            }

            var moduleIdParameter = new SqlParameter("moduleId", model.QueryDataModel.ModuleId);
            var viewIdParameter = new SqlParameter("viewId", model.QueryDataModel.ViewId);
            var orderParameter = model.QueryDataModel.OrderExpression != null ? new SqlParameter("orderExpression", model.QueryDataModel.OrderExpression) : new SqlParameter("orderExpression", DBNull.Value);
            var pageIndexParameter = new SqlParameter("pageIndex", model.QueryDataModel.PageIndex);
            var pageSizeParameter = new SqlParameter("pageSize", model.QueryDataModel.PageSize);
            var userIdParameter = new SqlParameter("userId", model.QueryDataModel.UserId);
            SqlParameter totalParameter = new SqlParameter() { ParameterName = "total", SqlDbType = SqlDbType.Int, Value = DBNull.Value, Direction = ParameterDirection.Output };
            SqlParameter groupParameter = new SqlParameter() { ParameterName = "groupJson", SqlDbType = SqlDbType.NVarChar, Size = 4000, Value = DBNull.Value, Direction = ParameterDirection.Output };

            var resultType = ObjectBuilder.CompileResultTypeInfo("QueryDataResult", "QueryDataResult", model.QueryDataModel.Columns);
            // This call matches QueryData's parameters and output handling, but it runs the search
            // procedure.
            var result = _uow.Repository<CoreView>().ExcuteStoreProcedure(resultType, "sp_SearchData", moduleIdParameter, viewIdParameter, orderParameter, pageIndexParameter, pageSizeParameter, userIdParameter, totalParameter, groupParameter);
            model.QueryDataModel.TotalRecord = (int)totalParameter.Value;
            model.QueryDataModel.GroupJson = (string)groupParameter.Value;
            model.QueryDataModel.Data = result.ToList();
            return ReturnResultModel(model);
        }

        public ResultModel<string> ExportQueryData(ExportGridViewModel<QueryDataModel> model)
        {
            // Page size is set to the TotalRecord the client sent from an earlier paged call, so
            // one page holds every row. For example, a total of 250 gives pageSize 250.
            model.Data.PageSize = model.Data.TotalRecord;
            // QueryData fills and returns this same model, so model.Data.Columns read below is the
            // server-built list rather than the client's.
            var gridData = QueryData(model.Data).Data;
            var exportModel = new ExportViewModel();
            // This list and the header list below use the same Visible filter and Position order,
            // so header i labels data column i. Data is pulled by SqlName.
            var columns = model.Data.Columns.Where(x => x.Visible).OrderBy(x => x.Position).Select(x => new ColumnViewModel(x.SqlName, GetType(x.DataTypeCode))
            {
                IsFormatter = GetType(x.DataTypeCode) == typeof(decimal),
                FormatPattern = "#,##0.00"
            }).ToList();
            exportModel.DataExport = ExcelHelper.ConvertToDataTable(gridData.Data, columns);
            // Headers are the column's NameDict key resolved against the caller's TranslationData.
            exportModel.Columns = model.Data.Columns.Where(x => x.Visible).OrderBy(x => x.Position).Select(x => new ColumnViewModel(JsonHelper.GetNestedValueFromKey(x.NameDict, model.TranslationData), GetType(x.DataTypeCode))
            {
                IsFormatter = GetType(x.DataTypeCode) == typeof(decimal),
                FormatPattern = "#,##0.00"
            }).ToList();
            var module = _uow.Repository<CoreModule>().TableNoTracking.FirstOrDefault(x => x.Id == model.Data.ModuleId);
            // When the module is not found, the file name is just "_Report".
            exportModel.FileName = $"{module?.Name}_Report";
            var fileName = ExcelHelper.WriteData(exportModel);
            return ReturnResultModel(fileName);
        }

        public ResultModel<string> ExportSearchData(ExportGridViewModel<SearchDataModel> model)
        {
            // The same single-page approach as ExportQueryData applies here. SearchData also
            // re-saves the search conditions carried in the model.
            model.Data.QueryDataModel.PageSize = model.Data.QueryDataModel.TotalRecord;
            // SearchData mutates model.Data.QueryDataModel, so its Columns are the ones the search
            // produced.
            var gridData = SearchData(model.Data).Data.QueryDataModel;
            var exportModel = new ExportViewModel();
            var columns = model.Data.QueryDataModel.Columns.Where(x => x.Visible).OrderBy(x => x.Position).Select(x => new ColumnViewModel(x.SqlName, GetType(x.DataTypeCode))
            {
                IsFormatter = GetType(x.DataTypeCode) == typeof(decimal),
                FormatPattern = "#,##0.00"
            }).ToList();
            exportModel.DataExport = ExcelHelper.ConvertToDataTable(gridData.Data, columns);
            exportModel.Columns = model.Data.QueryDataModel.Columns.Where(x => x.Visible).OrderBy(x => x.Position).Select(x => new ColumnViewModel(JsonHelper.GetNestedValueFromKey(x.NameDict, model.TranslationData), GetType(x.DataTypeCode))
            {
                IsFormatter = GetType(x.DataTypeCode) == typeof(decimal),
                FormatPattern = "#,##0.00"
            }).ToList();
            var module = _uow.Repository<CoreModule>().TableNoTracking.FirstOrDefault(x => x.Id == model.Data.QueryDataModel.ModuleId);
            exportModel.FileName = $"{module?.Name}_Report";
            var fileName = ExcelHelper.WriteData(exportModel);
            return ReturnResultModel(fileName);
        }

        public ResultModel<List<CoreViewColumn>> GetViewDetails(Guid moduleId, Guid? viewId = null)
        {
            var returnData = new List<CoreViewColumn>();
            // Saved view-column rows are loaded tracked, so edits to the returned objects reach
            // the context.
            var viewDetails = _uow.Repository<CoreViewColumn>().Table.Where(p => p.ViewId == viewId).ToList();

            // First throws when the module has no table. When the module has several tables, the
            // one chosen depends on query order.
            var tableByModule = _uow.Repository<CoreTable>().Table.First(f => f.ModuleId == moduleId);
            var listColumnByTable = _uow.Repository<CoreColumn>().Table.Where(p => p.TableId == tableByModule.Id).ToList();
            foreach (var col in listColumnByTable)
            {
                // The back-reference to the table is cleared, so the returned column graph stops
                // at the column.
                col.Table = null;
                var viewDetail = viewDetails.FirstOrDefault(s => s.ColumnId == col.Id);
                // A column with no saved row gets a new unsaved row carrying only ColumnId, whose
                // empty Id makes Update insert it.
                viewDetail ??= new CoreViewColumn { ColumnId = col.Id };
                viewDetail.Column = col;
                returnData.Add(viewDetail);
            }

            return ReturnResultModel(returnData);
        }

        public ResultModel<List<CoreView>> GetViewsByModule(Guid moduleId)
        {
            // Views are ordered by creation date, oldest first.
            return ReturnResultModel(_uow.Repository<CoreView>().Table.Where(p => p.ModuleId == moduleId).OrderBy(x => x.CreatedDate).ToList());
        }

        public ResultModel<GridViewFilterControl> GetGridViewFilterSelectData(Guid moduleId)
        {
            var returnModel = new GridViewFilterControl();
            // Only the module's first table is used, loaded with its columns.
            var foreignTable = _uow.Repository<CoreTable>().Include(i => i.CoreColumns).First(f => f.ModuleId == moduleId);
            // A column whose EnumId is set draws its options from that enum's stored values. One
            // query fetches the values for all such enums, and they are then grouped per column in
            // memory.
            var foreignColumns = foreignTable.CoreColumns.Where(p => p.EnumId != Guid.Empty).ToList();
            var enumIds = foreignColumns.Select(s => s.EnumId).ToArray();
            var enumValues = _uow.Repository<CoreEnumValue>().Table.Where(p => enumIds.Contains(p.EnumId)).ToList();
            foreach (var column in foreignColumns)
            {
                var selectData = enumValues
                    .Where(p => p.EnumId == column.EnumId)
                    .Select(s => new GridViewSelect()
                    {
                        Id = s.Id,
                        Name = s.Name,
                        ColumnId = column.Id,
                        ColumnSqlName = column.SqlName
                    }).ToList();

                returnModel.AddSelectData(selectData);
            }

            // Foreign-key scripts are read into a runtime type with just Id and Name, so each
            // script must return columns under those names.
            var listColumns = new List<DataColumn>()
            {
                new DataColumn{SqlName="Id", DataTypeCode="UNIQUEIDENTIFIER"},
                new DataColumn{SqlName="Name", DataTypeCode="TEXT"}
            };
            var resultType = ObjectBuilder.CompileResultTypeInfo("ForgingValue", "GridViewFilterControl", listColumns);
            foreach (var column in foreignTable.CoreColumns.Where(p => p.IsForeignKey).ToList())
            {
                // The whole script text is lowercased before it runs.
                var sqlQuery = column.SqlScript.ToLower();
                var result = _uow.Repository<CoreView>().ExcuteSqlQuery(resultType, sqlQuery).ToList();

                var selectData = result.Select(s => new GridViewSelect()
                {
                    Id = ObjectBuilder.GetValueOfObject<Guid>(s, "Id"),
                    Name = ObjectBuilder.GetValueOfObject<string>(s, "Name"),
                    ColumnId = column.Id,
                    ColumnSqlName = column.SqlName
                }).ToList();

                returnModel.AddSelectData(selectData);
            }

            return ReturnResultModel(returnModel);
        }

        public override ResultModel<CoreView> Update(CoreView entity)
        {
            // Active rows with an empty Id are inserted and active rows with an Id are updated.
            // Every stored row of this view whose Id is not among the updated ones is deleted,
            // including rows submitted as inactive. For example, with X, Y and Z stored and X
            // active, Y inactive and a new N active submitted, N is inserted, X is updated, and Y
            // and Z are deleted.
            var insertViewColumns = entity.CoreViewColumns.Where(p => p.Id == Guid.Empty && p.IsActived).ToList();
            var updateViewColumns = entity.CoreViewColumns.Where(p => p.Id != Guid.Empty && p.IsActived).ToList();
            var detailUpdateIds = updateViewColumns.Select(s => s.Id).ToArray();
            // The delete set is computed before the inserts are queued, so it comes only from rows
            // already stored.
            var deleteViewColumns = _uow.Repository<CoreViewColumn>().Table.Where(p => p.ViewId == entity.Id && !detailUpdateIds.Contains(p.Id)).ToList();
			_uow.Repository<CoreViewColumn>().Insert(insertViewColumns);
            _uow.Repository<CoreViewColumn>().Update(updateViewColumns);
            _uow.Repository<CoreViewColumn>().Delete(deleteViewColumns);
            
            _uow.Repository<CoreView>().Update(entity);
            // All view-column and view changes are saved together in this one call.
            _uow.SaveChange();
            return ReturnResultModel(entity);
        }

        /// <summary>
        /// Only the "NUMBER" code maps to decimal. Every other code, including null, exports as
        /// string.
        /// </summary>
        private Type GetType(string dataTypeCode)
        {
            if (dataTypeCode == "NUMBER")
                return typeof(decimal);

            return typeof(string);
        }
    }
}
