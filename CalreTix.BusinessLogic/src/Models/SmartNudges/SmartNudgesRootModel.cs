/*
 * Top-level nudge data: an app version and a first name alongside the list of nudges.
 */
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SmartNudges
{
    public class SmartNudgesRootModel
    { 
        public string AppVersion { get; set; }
        public string FirstName { get; set; }

        public List<SmartNudge> SmartNudges { get; set; }
    }
}
