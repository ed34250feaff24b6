/*
 * Refers to the logged object only through the ObjectId Guid, with no foreign key, so one table
 * can hold entries for rows of different tables. Type and Action are stored as plain ints, State
 * as text of up to 500 characters and Content as text with no length given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    // One history entry of an object (e.g. a sale order): SytemLog(objectId, type, action, state, content).
    public class DoSystemLog : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid ObjectId { get; set; }

        // (int)SytemLogTypeEnum
        public int Type { get; set; }

        // (int)SytemLogActionEnum
        public int Action { get; set; }

        [StringLength(500)]
        public string State { get; set; }

        public string Content { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
