/*
 * Pairs an array flag with a count; the constructor sets both, and both stay settable afterwards.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    public class ObjectTypeArray
    {
        public ObjectTypeArray(bool isArray, int count)
        {
            IsArray = isArray;
            Count = count;
        }
        public bool IsArray { get; set; }
        public int Count { get; set; }
    }
}
