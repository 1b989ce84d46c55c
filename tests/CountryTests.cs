/*
 * Drives the running site over HTTP and checks the country and city endpoints end to end, parsing
 * each reply as JSON. All tests share one server and its in-memory store, so rows they add
 * persist, and ids are read from replies or current lists rather than fixed.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

// Talks HTTP to the started site, at SITE_URL (default http://127.0.0.1:8080/).
public class CountryTests
{
    /// <summary>
    /// One client serves all tests; the relative URLs in the helpers resolve against this base.
    /// </summary>
    static readonly HttpClient Site = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/") };

    static string Get(string url) => Site.GetStringAsync(url).Result;

    static string Html(string url)
    {
        // List endpoints answer with JSON whose Success is "OK" and whose html field holds the
        // rendered rows.
        JsonElement r = JsonDocument.Parse(Get(url)).RootElement;
        Assert.Equal("OK", r.GetProperty("Success").GetString());
        return r.GetProperty("html").GetString();
    }

    /// <summary>
    /// Sends the form string as a urlencoded body, blocking on the result, and parses the JSON
    /// reply whatever its status code.
    /// </summary>
    static JsonElement Post(string url, string form = "") => JsonDocument.Parse(Site.PostAsync(url,
        new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result).RootElement;

    static string Text(JsonElement r, string name) => r.GetProperty(name).GetString();

    /// <summary>
    /// Reads the number from the nested country object, which the city replies also use for CityNo.
    /// </summary>
    static int Number(JsonElement r, string name) => r.GetProperty("country").GetProperty(name).GetInt32();

    [Fact]
    public void PageLoadsItsJQuery()
    {
        // Takes the first script source on the home page without its leading slash, so it resolves
        // against the base address.
        string src = Regex.Match(Get("/"), "<script src=\"/([^\"]+)\"").Groups[1].Value;
        Assert.Contains("jQuery", Get(src));
    }

    [Fact]
    public void CountryListShowsSeededCountries()
    {
        string html = Html("Country/GetCountryList");
        Assert.Contains("<tr id=\"country_1\">", html);
        Assert.Contains(">Germany</a>", html);
    }

    [Fact]
    public void CityListHoldsOnlyItsCountrysCities()
    {
        string html = Html("Country/GetCityList?countryNo=1");
        Assert.Contains("<tr id=\"city_2\">", html);
        Assert.DoesNotContain("Berlin", html);
        Assert.DoesNotContain("<tr", Html("Country/GetCityList?countryNo=999"));
    }

    [Fact]
    public void CountryFormInsertsAndUpdates()
    {
        Assert.Contains("name=\"CountryName\" type=\"text\" value=\"\"", Get("Country/CountrySave?countryNo=0"));
        Assert.Contains("value=\"Germany\"", Get("Country/CountrySave?countryNo=2"));
        // The next id is the highest listed country number plus one; with only the three seeded
        // rows that is 4.
        int next = Regex.Matches(Html("Country/GetCountryList"), @"country_(\d+)").Max(m => int.Parse(m.Groups[1].Value)) + 1;
        JsonElement r = Post("Country/CountrySave", "CountryNo=0&CountryName=Spain");
        Assert.Equal("INSERT", Text(r, "operation"));
        Assert.Equal(next, Number(r, "CountryNo"));
        Assert.Contains($"<tr id=\"country_{next}\">", Html("Country/GetCountryList"));
        r = Post("Country/CountrySave", $"CountryNo={next}&CountryName=Espana");
        Assert.Equal("UPDATE", Text(r, "operation"));
        Assert.Contains($"<tr id=\"country_{next}\">", Text(r, "view"));
        Assert.Contains(">Espana</a>", Html("Country/GetCountryList"));
        // An empty name must be rejected with status false and a fixed message.
        r = Post("Country/CountrySave", "CountryNo=0&CountryName=");
        Assert.False(r.GetProperty("status").GetBoolean());
        Assert.Equal("Please check form", Text(r, "message"));
    }

    [Fact]
    public void DeleteCountryKeepsOnlyUsedOnes()
    {
        int no = Number(Post("Country/CountrySave", "CountryNo=0&CountryName=Atlantis"), "CountryNo");
        Assert.Equal("Country Deleted", Text(Post($"Country/DeleteCountry?countryNo={no}"), "message"));
        Assert.DoesNotContain("Atlantis", Html("Country/GetCountryList"));
        Assert.Equal("Country not found!", Text(Post($"Country/DeleteCountry?countryNo={no}"), "message"));
        // Country 1 is referenced by the seeded address, so deletion is refused; the expected
        // message keeps its trailing space.
        Assert.Equal("Could not delete.. Turkey is used in address list ", Text(Post("Country/DeleteCountry?countryNo=1"), "message"));
    }

    [Fact]
    public void CityFormSavesUnderTheChosenCountry()
    {
        string form = Get("Country/CitySave?countryNo=2&cityNo=0");
        // Reads the country number the form carries in its hidden field, so the post goes to
        // country 2 as chosen.
        string country = Regex.Match(form, "name=\"CountryNo\" type=\"hidden\" value=\"(\\d+)\"").Groups[1].Value;
        JsonElement r = Post("Country/CitySave", $"CityNo=0&CountryNo={country}&CityName=Munich");
        int no = Number(r, "CityNo");
        Assert.Contains($"<tr id=\"city_{no}\">", Html("Country/GetCityList?countryNo=2"));
        // City numbers must be consecutive: the next insert after Munich gets no + 1.
        Assert.Equal(no + 1, Number(Post("Country/CitySave", "CityNo=0&CountryNo=3&CityName=Lyon"), "CityNo"));
        // Posts CountryNo=3, yet the test expects the city still listed under country 2 after the
        // update.
        r = Post("Country/CitySave", $"CityNo={no}&CountryNo=3&CityName=Muenchen");
        Assert.Equal("UPDATE", Text(r, "operation"));
        Assert.Contains(">Muenchen<", Html("Country/GetCityList?countryNo=2"));
    }

    [Fact]
    public void DeleteCityKeepsOnlyUsedOnes()
    {
        int no = Number(Post("Country/CitySave", "CityNo=0&CountryNo=3&CityName=Nice"), "CityNo");
        Assert.Equal("City Deleted", Text(Post($"Country/DeleteCity?cityNo={no}"), "message"));
        Assert.DoesNotContain("Nice", Html("Country/GetCityList?countryNo=3"));
        Assert.Equal("City not found!", Text(Post($"Country/DeleteCity?cityNo={no}"), "message"));
        // City 1 is used by the seeded address, so it must stay.
        Assert.Equal("Could not delete.. Istanbul is used in address list ", Text(Post("Country/DeleteCity?cityNo=1"), "message"));
    }
}
