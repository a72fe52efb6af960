/*
 * Holds a profile-deletion result bound by property name; ErrorMessage is typed object, so it
 * accepts any JSON shape.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    public class DeleteProfileResponseModel
    {
        public string Id { get; set; }

        public string EmailId { get; set; }

        public string ObjectId { get; set; }

        public string Status { get; set; }

        public object ErrorMessage { get; set; }
    }
}
