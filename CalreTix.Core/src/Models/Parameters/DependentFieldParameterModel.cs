/*
 * Carries a list of dependent field ids with a visibility flag, plus dropdown selection details
 * and a descendant index.
 */
using CalreTix.BusinessLogic.Models.Onboarding;

namespace CalreTix.Core.Models.Parameters
{
    public class DependentFieldParameterModel
    {
        public DependentFieldParameterModel(List<string> dependentList, bool isEnable)
        {
            DependentList = dependentList;
            // The isEnable argument is stored in IsVisiable.
            IsVisiable = isEnable;
        }
        public DependentFieldParameterModel()
        {
            // The parameterless form starts with an empty list, IsVisiable false and DescIndex 0.
            DependentList = new List<string>();
        }

        public List<string> DependentList { get; set; }

        public bool IsVisiable { get; set; }

        public StaticData? DropdownSelectedItem { get; set; }

        public string? PreviousSelectedValue { get; set; }

        public string? NewlySelectedValue { get; set; }

        public int DescIndex { get; set; }
    }
}
