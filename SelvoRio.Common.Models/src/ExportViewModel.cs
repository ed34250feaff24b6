/*
 * Export input built from a DataTable, with each column's name, .NET type and optional format
 * pattern given by ColumnViewModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq.Expressions;
using SelvoRio.Common.Enums;
using System;

namespace SelvoRio.Common.Models
{
    public class ExportViewModel
    {
        public string FileName { get; set; }
        public DataTable DataExport { get; set; }
        public List<ColumnViewModel> Columns { get; set; }
    }

    public class ColumnViewModel
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public bool IsFormatter { get; set; }
        public string FormatPattern { get; set; }
        /// <summary>
        /// Sets only name and type; IsFormatter stays false and FormatPattern stays null until
        /// assigned.
        /// </summary>
        public ColumnViewModel(string name, Type type)
        {
            Name = name;
            Type = type;
        }
    }
}
