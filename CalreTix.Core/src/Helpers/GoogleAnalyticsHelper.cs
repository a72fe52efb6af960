/*
 * Joins a list of qualifications into one comma-separated string with no spaces. There are
 * overloads for object and string lists, and a null or empty list gives an empty string.
 */
using System.Collections.Generic;

namespace CalreTix.Core.Helpers
{
    public static class GoogleAnalyticsHelper
    {
        public static string GetEducationString(List<object> educationList)
        {
            string educationString = string.Empty;
            if (educationList != null && educationList.Count > 0)
            {
                foreach (object qualification in educationList)
                {
                    // A comma is added only once some text exists, so leading empty items add
                    // nothing: ["", "A", "B"] gives "A,B".
                    if (!string.IsNullOrEmpty(educationString))
                    {
                        educationString += ",";
                    }
                    // Each item must be non-null, because ToString is called on it.
                    educationString += qualification.ToString();
                }
            }
            return educationString;
        }

        public static string GetEducationString(List<string> educationList)
        {
            string educationString = string.Empty;
            if (educationList != null && educationList.Count > 0)
            {
                foreach (string qualification in educationList)
                {
                    if (!string.IsNullOrEmpty(educationString))
                    {
                        educationString += ",";
                    }
                    // A null item appends nothing here, unlike in the object overload.
                    educationString += qualification;
                }
            }
            return educationString;
        }
    }
}
