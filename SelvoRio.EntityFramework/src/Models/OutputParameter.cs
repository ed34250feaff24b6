/*
 * Wraps a typed output value: SetValue records it, and reading Value before any SetValue call
 * throws InvalidOperationException.
 */
using System;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public class OutputParameter<TValue>
    {
        private bool _valueSet;
        public TValue _value;

        public TValue Value
        {
            get
            {
                if (!_valueSet)
                {
                    throw new InvalidOperationException("Value not set.");
                }

                return _value;
            }
        }

        internal void SetValue(object value)
        {
            _valueSet = true;
            // DBNull or null becomes default(TValue), for example 0 for int; anything else is cast
            // directly, so a mismatched runtime type throws.
            _value = value is DBNull or null
                ? default(TValue)
                : (TValue)value;
        }
    }
}
