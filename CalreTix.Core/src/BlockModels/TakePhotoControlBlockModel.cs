/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace CalreTix.Core.BlockModels
{
    public class TakePhotoControlBlockModel
    {
        public TakePhotoControlBlockModel()
        {

        }
    }
}
