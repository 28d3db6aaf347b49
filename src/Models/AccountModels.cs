/*
 * Form models checked by data-annotation validation: a forgotten-password request needs only a
 * well-formed e-mail, while registration also needs both names, a phone number, the child's first
 * name and the rules box ticked; province may be left empty.
 */
using LANRENEX.Helpers;
using System.ComponentModel.DataAnnotations;

namespace LANRENEX.Models
{
    public class RegisterModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
        [Required]
        public string PhoneNumber { get; set; }
        [Required]
        public string ChildFirstName { get; set; }
        public string Province { get; set; }
        [AlwaysTrue(ErrorMessage = "Please agree to the rules")]
        public bool ConfirmRules { get; set; }
    }

    public class ForgotPasswordModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
    }
}
