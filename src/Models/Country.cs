/*
 * A country keyed by CountryNo; its name is required by validation.
 */
using System.ComponentModel.DataAnnotations;

namespace AddressBook_mvc3_jQuery.Models
{
    public class Country
    {
        public int CountryNo { get; set; }
        [Required]
        public string CountryName { get; set; }
    }
}
