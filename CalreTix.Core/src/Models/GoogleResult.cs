/*
 * Models for location lookups. LocationFromLatlong carries a coordinate lookup; each Result holds
 * a formatted address, its typed address components and a geometry with a point and a viewport
 * box. LocationDetail, Candidate and the Candidate* types carry place-search hits with a place id
 * and a viewport. LocationRoot pairs a city with one Result and offers GetLocality to pull a named
 * component out of a component list.
 */
using System.Collections.Generic;

namespace CalreTix.Core.Models
{
    public class Geometry
    {
        public Location Location { get; set; }
        public Viewport Viewport { get; set; }
    }

    public class Location
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
    }
    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }
    public class Result
    {
        public string formatted_address { get; set; }
        public List<AddressComponent> address_components { get; set; }
        public Geometry Geometry { get; set; }
    }

    public class LocationRoot
    {
        public string City { get; set; }
        public Result Result { get; set; }

        /// <summary>
        /// Scans the components in order, and the types of each, returning the long_name of the
        /// first component tagged with key. For example, key "locality" over [{types:[route]},
        /// {long_name:"Lyon", types:[locality, political]}] returns "Lyon". Returns null when
        /// nothing matches; a null list or a component with null types throws.
        /// </summary>
        public string GetLocality(List<AddressComponent> address_components, string key)
        {
            foreach (var addCompo in address_components)
            {
                foreach (var item in addCompo.types)
                {
                    if (item == key)
                    {
                        return addCompo.long_name;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Inherits Lat and Lng from Location, so both viewport corners share its shape.
    /// </summary>
    public class Southwest : Location
    {
    }

    public class Northeast : Location
    {
    }

    public class Viewport
    {
        public Northeast Northeast { get; set; }
        public Southwest Southwest { get; set; }
    }
    /// <summary>
    /// The places a text search found.
    /// </summary>
    public class LocationDetail
    {
        public List<Candidate> candidates { get; set; }
    }

    public class Candidate
    {
        public string formatted_address { get; set; }
        public CandidateGeometry geometry { get; set; }
        public string place_id { get; set; }
    }

    public class CandidateGeometry
    {
        public CandidateViewport viewport { get; set; }
    }

    public class CandidateViewport
    {
        public CandidateLocation northeast { get; set; }
        public CandidateLocation southwest { get; set; }
    }

    public class CandidateLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class LocationFromLatlong
    {
        public PlusCode plus_code { get; set; }
        public List<Result> results { get; set; }
        public string status { get; set; }
    }
    public class PlusCode
    {
        public string compound_code { get; set; }
        public string global_code { get; set; }
    }
}
