/*
 * Plain error record with three public string fields, each null until assigned.
 */
namespace CalreTix.BusinessLogic.Exceptions
{
    public class CustomError
    {
        #region Public_variables

        public string Type;

        public string Message;

        public string TypeCode;

        #endregion Public_variables
    }
}
