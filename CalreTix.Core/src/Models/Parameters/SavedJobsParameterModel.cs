/*
 * Carries the JobCommandType for a saved jobs step, set by the constructor.
 */
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Models.Parameters
{
    public class SavedJobsParameterModel
    {
        public JobCommandType CommandType { get; set; }

        public SavedJobsParameterModel(JobCommandType commandType)
        {
            CommandType = commandType;
        }
    }
}
