/*
 * Reports whether registration succeeded, along with a ShouldDelete flag.
 */
namespace CalreTix.Core.Models.Parameters
{
    public  class RegistrationReturnParameterModel
    {
        public bool IsSuccess { get; set; }

        public bool ShouldDelete { get; set; }
    }
}
