/*
 * Immutable pair of a field name and its type, fixed in the constructor since both properties are
 * get-only.
 */
using System;

namespace SelvoRio.Common.Models
{
    public class FieldDescriptor
    {
        public FieldDescriptor(string fieldName, Type fieldType)
        {
            FieldName = fieldName;
            FieldType = fieldType;
        }

        public string FieldName { get; }

        public Type FieldType { get; }
    }
}
