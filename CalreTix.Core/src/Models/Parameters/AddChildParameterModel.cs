/*
 * Parameter object built through its constructor with a name, a count and a button field number,
 * all of which stay settable afterwards.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class AddChildParameterModel
    {
        public AddChildParameterModel(string name, int count, string buttonFieldNo)
        {
            Name = name;
            Count = count;
            ButtonFieldNo = buttonFieldNo;
        }

        public string Name { get; set; }
        public int Count { get; set; }
        public string ButtonFieldNo { get; set; }
    }
}
