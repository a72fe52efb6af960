/*
 * System.Text.Json naming policy that converts each property name to lowercase using the current
 * culture's rules.
 */
using System;
using System.Text.Json;

namespace CalreTix.Core.Models
{
    public class UpperCaseNamingPolicy : JsonNamingPolicy
    {
        public override string ConvertName(string name)
        {
            return  name.ToLower();
        }
    }
}
