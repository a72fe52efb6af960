using CalreTix.BusinessLogic.Models.SearchJob;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IAddLanguageService
    /// </summary>
    public interface IAddLanguageService
    {
        /// <summary>
        /// Gets the selected lanuage lel.
        /// </summary>
        /// <param name="getLanguageProficiencyLevelMasterData">The language list.</param>
        /// <returns></returns>
        void GetSelectedLanuageLel(List<GetLanguageProficiencyLevelMasterDatum> getLanguageProficiencyLevelMasterData);
    }
}
