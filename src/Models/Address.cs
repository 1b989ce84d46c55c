/*
 * A stored address, linking a country and a city by their numbers.
 */
namespace AddressBook_mvc3_jQuery.Models
{
    public class Address
    {
        public int CountryNo { get; set; }
        public int CityNo { get; set; }
    }
}
