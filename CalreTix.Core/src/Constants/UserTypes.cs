/*
 * Copies BusinessLogic.Constants.UserTypeStatus.Candidate as a compile-time const.
 */
namespace CalreTix.Core;

public static class UserTypes
{
    public const string CANDIDATE = BusinessLogic.Constants.UserTypeStatus.Candidate;
}
