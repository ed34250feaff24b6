/*
 * Pairs an import file path with import data of a reference type T.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class ImportInputInfo<T> where T : class
    {
        public string FilePath { get; set; }

        public T DataImport { get; set; }

    }
}
