/*
 * A city keyed by CityNo and tied to its country through CountryNo; its name is required.
 */
using System.ComponentModel.DataAnnotations;

namespace AddressBook_mvc3_jQuery.Models
{
    public class City
    {
        public int CityNo { get; set; }
        public int CountryNo { get; set; }
        [Required]
        public string CityName { get; set; }
    }
}
