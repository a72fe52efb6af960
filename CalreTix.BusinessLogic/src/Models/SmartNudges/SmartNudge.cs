/*
 * Groups the steps that make up one smart nudge into a list.
 */
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SmartNudges
{
    public class SmartNudge
    {
        public List<SmartNudgeStep> Steps { get; set; }
    }
}
