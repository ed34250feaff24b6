/*
 * Groups a query model with a list of search conditions, each a ViewSearchConditionModel.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using SelvoRio.Common.Enums;

namespace SelvoRio.Common.Models
{
    public class SearchDataModel
    {
        public QueryDataModel QueryDataModel { get; set; }

        public IList<ViewSearchConditionModel> SearchConditions { get; set; }
    }
}
