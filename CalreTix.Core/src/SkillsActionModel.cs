/*
 * Wraps one ListOperations value as the action type of a skills operation.
 */
using System.Windows;
using CalreTix.BusinessLogic;

namespace CalreTix.Core
{
    public class SkillsActionModel
    {
        public ListOperations ActionType { get; set; }
    }
}
