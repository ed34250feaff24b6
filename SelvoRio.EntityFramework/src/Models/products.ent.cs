/*
 * Extends two entities with fields EF ignores: a title on a product description, and a list of
 * enum values on a type.
 */
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations.Schema;

using SelvoRio.Common;
using SelvoRio.Common.Models;


namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProductDescription
    {
        [NotMapped]
        public string DescriptionTitle { get; set; }
    }

    public partial class DoType
    {
        /// <summary>
        /// Unmapped list, null on a fresh instance until code assigns it.
        /// </summary>
        [NotMapped]
        public IList<CoreEnumValue> SelectList { get; set; }
    }
}
