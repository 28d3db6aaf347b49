/*
 * Validation attribute that passes only when the value converts to true. A false or null value
 * yields an error formatted with the member's display name, while success returns null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace LANRENEX.Helpers
{
    public class AlwaysTrueAttribute : ValidationAttribute
    {
        public AlwaysTrueAttribute()
        {
            
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var bValue = Convert.ToBoolean(value);
            if (!bValue)
            {
                return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
            }
            return null;
        }
    }
}
