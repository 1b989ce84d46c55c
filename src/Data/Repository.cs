/*
 * Keeps countries, cities and addresses in static lists seeded when the type loads, shared by
 * every request for the application domain's life; each getter returns the stored list itself, so
 * changes made through it persist.
 */
using System.Collections.Generic;
using AddressBook_mvc3_jQuery.Models;

namespace AddressBook_mvc3_jQuery.Data
{
    public static class Repository
    {
        static List<Country> countries = new List<Country> {
            new Country { CountryNo = 1, CountryName = "Turkey" },
            new Country { CountryNo = 2, CountryName = "Germany" },
            new Country { CountryNo = 3, CountryName = "France" }
        };

        static List<City> cities = new List<City> {
            new City { CityNo = 1, CountryNo = 1, CityName = "Istanbul" },
            new City { CityNo = 2, CountryNo = 1, CityName = "Ankara" },
            new City { CityNo = 3, CountryNo = 2, CityName = "Berlin" },
            new City { CityNo = 4, CountryNo = 3, CityName = "Paris" }
        };

        /// <summary>
        /// Refers to country 1 and city 1; the tests expect this reference to block deleting Turkey
        /// and Istanbul.
        /// </summary>
        static List<Address> addresses = new List<Address> {
            new Address { CountryNo = 1, CityNo = 1 }
        };

        public static List<Country> GetCountryList() { return countries; }

        public static List<City> GetCityList() { return cities; }

        public static List<Address> GetAddressList() { return addresses; }
    }
}
