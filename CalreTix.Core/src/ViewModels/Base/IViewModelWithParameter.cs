/*
 * Adds a Prepare overload that takes a contravariant TParameter argument.
 */
namespace CalreTix.Core.ViewModels.Base;

public interface IViewModel<in TParameter> : IViewModel
{
    void Prepare(TParameter parameter);
}
