/*
 * Serves country and city records from the lists that Repository returns, for an AJAX client. GET
 * actions render partial views: full lists are rendered to HTML strings inside JSON, and edit
 * forms are returned as partials. POST actions insert, update or delete entries in those same
 * lists, then answer with a JSON object carrying status, message and operation, and on saves the
 * rendered row HTML. New records get the highest existing number plus one. Deletes are refused
 * while any address still refers to the record.
 */
using System.Linq;
using System.Web.Mvc;
using AddressBook_mvc3_jQuery.Models; 
using AddressBook_mvc3_jQuery.Data;
using System.Collections.Generic;
using AddressBook_mvc3_jQuery.Helpers;

namespace AddressBook_mvc3_jQuery.Controllers
{
    public class CountryController : Controller
    {
        //
        // GET: /Country/

        public ActionResult Index()
        {
            ViewBag.Message = "";
            return View();
        }

        public JsonResult GetCountryList()
        {

            List<Country> countries = Repository.GetCountryList();

            // The "CountryList" partial is rendered to a string and sent with Success "OK".
            // AllowGet is required because MVC's JsonResult rejects GET requests unless it is told
            // otherwise.
            return this.Json(new { html = RenderLib.RenderPartialView(this, "CountryList", countries), Success = "OK" }, JsonRequestBehavior.AllowGet);

        }

        public JsonResult GetCityList(int countryNo)
        {

            // Cities are filtered by country number. An unknown number gives an empty list, so the
            // "CityList" partial renders with no cities.
            List<City> cities = Repository.GetCityList().Where(x => x.CountryNo == countryNo).ToList();
            return this.Json(new { html = RenderLib.RenderPartialView(this, "CityList", cities), Success = "OK" }, JsonRequestBehavior.AllowGet);

        }


        [HttpGet]
        public ActionResult CountrySave(int countryNo)
        {
            // Number 0 marks a blank form, which the POST overload treats as an insert.
            Country c = new Country {
                CountryNo = 0,
                CountryName = ""

        };

            // For a positive number the stored country replaces the blank one. If no country
            // matches, FirstOrDefault makes c null and the partial gets a null model.
            if (countryNo > 0)
                c = Repository.GetCountryList().Where(x => x.CountryNo == countryNo).FirstOrDefault();

           
            return PartialView(c);
        }

        [HttpPost]

        public JsonResult CountrySave(Country c)
        {
            object objReturn = null;

            // An invalid model leaves the lists untouched and only reports status false.
            if (ModelState.IsValid)
            {
                // A new number is the current maximum plus one, and 1 when the list is empty. For
                // example, existing numbers 1, 2 and 5 give 6.
                if (c.CountryNo == 0)
                {
                    //yeni kayıt
                    c.CountryNo = Repository.GetCountryList().Select(x => x.CountryNo).DefaultIfEmpty(0).Max() + 1;
                    Repository.GetCountryList().Add(c);

                    // The response carries the saved country and its rendered "_countryLine" row,
                    // tagged INSERT.
                    objReturn = new { status = true, message = "Country Saved successfully", country = c, operation = "INSERT",
                        view = RenderLib.RenderPartialView(this, "_countryLine", c)
                        
                    };


                }
                else
                {
                    //kayıt günceleme
                    Country dbc = Repository.GetCountryList().Where(x => x.CountryNo == c.CountryNo).FirstOrDefault();
                    // Only the name is copied onto the stored object, which is changed in place.
                    // Other posted fields are ignored.
                    dbc.CountryName = c.CountryName;


                    // The stored object, not the posted one, is returned and rendered, tagged
                    // UPDATE.
                    objReturn = new { status = true, message = "Saved successfully", country = dbc, operation = "UPDATE",
                        view = RenderLib.RenderPartialView(this, "_countryLine", dbc)
                    
                    };

                   

                }

            }
            else
            {
                objReturn = new { status = false, message = "Please check form" };
            }
            // DenyGet means this JSON is only served to POST requests.
            return Json(objReturn, JsonRequestBehavior.DenyGet);
        }

        [HttpPost]
        public JsonResult DeleteCountry(int countryNo)
        {
            object objReturn = null;

            // Any exception thrown during lookup or removal is turned into a status false response
            // carrying the exception's message.
            try
            {
                Country country = Repository.GetCountryList().Where(c => c.CountryNo == countryNo).FirstOrDefault();

                if (country != null)
                {

                    //Bu ülkeye ait adreslerde kayıt var mı?
                    int addressCount = Repository.GetAddressList().Where(x => x.CountryNo == country.CountryNo).Count();

                    // Removal happens only when no address uses this country number. Otherwise the
                    // refusal message names the country.
                    if (addressCount == 0)
                    {
                        //country listeden siliniyor.
                        Repository.GetCountryList().Remove(country);
                        objReturn = new { status = true, message = "Country Deleted", operation = "DELETE" };
                    }
                    else
                    {
                        objReturn = new { status = false, message = "Could not delete.. " + country.CountryName + " is used in address list ", operation = "DELETE" };
                    }
                }
                else
                {
                    objReturn = new { status = false, message = "Country not found!", operation = "DELETE" };
                }
            }
            catch (System.Exception ex)
            {
                objReturn = new { status = false, message = ex.Message, operation = "DELETE" };
            }
           

            return Json(objReturn, JsonRequestBehavior.DenyGet);

        }


        [HttpGet]
        public ActionResult CitySave(int countryNo, int cityNo)
        {
            // A new city starts with number 0 and the country number passed in, so the POST
            // overload inserts it under that country.
            City c = new City {
                CityNo = 0,
                CountryNo = countryNo,
                CityName = ""

                          };

            // A new city's form starts with the chosen country's number.
            if (cityNo > 0)
                c = Repository.GetCityList().Where(x => x.CityNo == cityNo).FirstOrDefault();


            return PartialView(c);
        }

        [HttpPost]
        public JsonResult CitySave(City c)
        {
            object objReturn = null;

            if (ModelState.IsValid)
            {
                // Numbering runs over all cities, not only those of one country. For example,
                // cities numbered 3 and 7 make the next one 8.
                if (c.CityNo == 0)
                {
                    //yeni kayıt
                    c.CityNo = Repository.GetCityList().Select(x => x.CityNo).DefaultIfEmpty(0).Max() + 1;
                    Repository.GetCityList().Add(c);

                    // The city is returned under the key "country", the same key the country
                    // responses use, along with its rendered "_cityLine" row.
                    objReturn = new { status = true, message = "City Saved successfully", country = c, operation = "INSERT",
                        view = RenderLib.RenderPartialView(this, "_cityLine", c)
                    
                    };

                }
                else
                {
                    //kayıt günceleme
                    City dbc = Repository.GetCityList().Where(x => x.CityNo == c.CityNo).FirstOrDefault();
                    // Only the name is updated. The stored city keeps its CountryNo even if the
                    // form posted a different one.
                    dbc.CityName = c.CityName;


                    objReturn = new { status = true, 
                        message = "City updated successfully", 
                        country = dbc, operation = "UPDATE",
                        view = RenderLib.RenderPartialView(this, "_cityLine", dbc)
                    };

                   

                }

            }
            else
            {
                objReturn = new { status = false, message = "Please check form" };
            }
            return Json(objReturn, JsonRequestBehavior.DenyGet);
        }

        [HttpPost]
        public JsonResult DeleteCity(int cityNo)
        {
            object objReturn = null;

            try
            {
                // A missing city is reported as "City not found!" rather than thrown.
                City city = Repository.GetCityList().Where(c => c.CityNo == cityNo).FirstOrDefault();

                if (city != null)
                {
                    //Bu şehre ait adreslerde kayıt var mı?
                    int addressCount = Repository.GetAddressList().Where(x => x.CityNo == city.CityNo).Count();

                    // The city is removed only when no address references its number. Otherwise
                    // the refusal message includes the city name.
                    if (addressCount == 0)
                    {
                        //city listeden siliniyor.
                        Repository.GetCityList().Remove(city);
                        objReturn = new { status = true, message = "City Deleted", operation = "DELETE" };
                    }
                    else
                    {
                        objReturn = new { status = false, message = "Could not delete.. " + city.CityName + " is used in address list ", operation = "DELETE" };
                    }
                }
                else
                {
                    objReturn = new { status = false, message = "City not found!", operation = "DELETE" };
                }
            }
            catch (System.Exception ex)
            {
                objReturn = new { status = false, message = ex.Message, operation = "DELETE" };
            }


            // Every outcome, including caught exceptions, returns JSON with operation DELETE, so
            // the client always gets the same response shape.
            return Json(objReturn, JsonRequestBehavior.DenyGet);

        }
 
    }
}
