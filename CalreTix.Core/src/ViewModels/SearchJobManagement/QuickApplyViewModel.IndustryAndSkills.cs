/*
 * Keeps the quick-apply industry picker and skill picker in step, and loads the skill choices.
 * Industry selection changes are compared with GetSelectedIndustryID, a list of industry display
 * texts, to tell an addition from a removal. An addition passes the new item to
 * UpdateSkillAndIndustry. A removal deselects and drops the skills whose IndustryId matches the
 * removed text. GetSkillDataAsync fills a separate selection block from skill master data.
 */
#region

using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.BlockModels;
using CalreTix.Core.ViewModels.Base;
using MediaPicker = Microsoft.Maui.Media.MediaPicker;

#endregion

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    #region Methods

    /// <summary>
    /// Receives the picker's item collection after a change and works out which single industry was
    /// added or removed by taking a set difference between SelectedValues and
    /// GetSelectedIndustryID.
    /// </summary>
    private void OnIndustrySelectionUpdated(
        object selectedItem)
    {
        try
        {
            // Nothing is tracked yet, so the whole selection goes to ADDSkillAndIndustry.
            if (GetSelectedIndustryID == null ||
                GetSelectedIndustryID.Count == 0)
            {
                ADDSkillAndIndustry(selectedItem);
            }
            else
            {
                if (SelectIndustryLevelBlockVm.SelectedValues.Count > 0)
                {
                    // More selected values than tracked ones means an addition; equal or fewer
                    // take the removal path. Example: tracked {A}, selected {A, B} gives the
                    // difference {B}, and the item in selectedItem whose DisplayText is B is
                    // passed on. Only the first difference is used.
                    if (SelectIndustryLevelBlockVm.SelectedValues.Count > GetSelectedIndustryID.Count)
                    {
                        List<string> getdeletedindustry = SelectIndustryLevelBlockVm.SelectedValues
                            .Except(GetSelectedIndustryID).ToList();

                        if (getdeletedindustry.Count > 0)
                        {
                            var carrier = (selectedItem as ObservableCollection<ItemModel>)
                                .Where(s => s.DisplayText == getdeletedindustry[0]).ToList();
                            
                            if (carrier.Count > 0)
                            {
                                UpdateSkillAndIndustry(carrier[0]);
                            }
                            else
                            {
                                Console.WriteLine("Not called Deleted");
                            }
                        }

                        Console.WriteLine("added");
                    }
                    else
                    {
                        Console.WriteLine("Deleted");

                        // Example: tracked {A, B}, selected {A} gives {B}, so skills with
                        // IndustryId B are removed and B leaves the tracked list. Equal sets give
                        // an empty difference and nothing changes.
                        List<string> getdeletedindustry = GetSelectedIndustryID
                            .Except(SelectIndustryLevelBlockVm.SelectedValues).ToList();

                        if (getdeletedindustry.Count > 0)
                        {
                            // ToList copies the matches, so removing from DataSource inside the
                            // loop does not change the sequence being enumerated.
                            var carrier = SelectSkillLevelBlockVm.DataSource
                                .Where(s => ((StaticData)s.Data).IndustryId == getdeletedindustry[0]).ToList();
                            foreach (var skill in carrier)
                            {
                                if (skill.IsSelected == true)
                                {
                                    // The close command runs while the skill is still in
                                    // DataSource, before it is removed.
                                    SelectSkillLevelBlockVm.CloseIconClickCommand.Execute(skill);
                                }

                                SelectSkillLevelBlockVm.DataSource
                                    .Remove(skill);
                            }

                            GetSelectedIndustryID.Remove(getdeletedindustry[0]);
                        }
                        else
                        {
                            Console.WriteLine("Not called Deleted");
                        }
                    }
                }
                else
                {
                    // The picker has no selection left, so the skills of the first tracked
                    // industry are removed, along with that tracked entry.
                    var carrier = SelectSkillLevelBlockVm.DataSource
                        .Where(s => ((StaticData)s.Data).IndustryId == GetSelectedIndustryID[0]).ToList();
                    foreach (var skill in carrier)
                    {
                        if (skill.IsSelected == true)
                        {
                            SelectSkillLevelBlockVm.CloseIconClickCommand.Execute(skill);
                        }

                        SelectSkillLevelBlockVm.DataSource
                            .Remove(skill);
                    }

                    GetSelectedIndustryID.Remove(GetSelectedIndustryID[0]);
                }
            }

        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, leaving the lists as far as the steps got.
            this.Logger.Log(ex);
        }
    }

    /// <summary>
    /// Handles removal of one industry chip: drops its display text from the tracked list, then
    /// deselects and removes every skill item whose Id appears in that industry's LoadSkill list.
    /// </summary>
    private void OnIndustryItemDeleted(object deletedItem)
    {
        try
        {
            ItemModel deleteItem = deletedItem as ItemModel;
            StaticData? staticData = deleteItem.Data as StaticData;
            if (GetSelectedIndustryID != null &&
                GetSelectedIndustryID.Count > 0)
            {
                // Removal is by display text, the same value the tracked list is compared on
                // elsewhere.
                GetSelectedIndustryID.Remove(deleteItem.DisplayText);
            }

            if (staticData.LoadSkill != null &&
                staticData.LoadSkill.Count > 0)
            {
                var LoadedSkill = this.SelectSkillLevelBlockVm.DataSource;


                foreach (var skill in staticData.LoadSkill)
                {
                    var findSkillById = LoadedSkill.Where(s => ((StaticData)s.Data).Id == skill.Id).ToList();
                    foreach (var FindSkill in findSkillById)
                    {
                        // The close command runs for each matching skill whenever the block has
                        // any selected value, not only when that skill itself is selected.
                        if (SelectSkillLevelBlockVm.SelectedValues.Count > 0)
                        {
                            this.SelectSkillLevelBlockVm.CloseIconClickCommand.Execute(FindSkill);
                        }

                        LoadedSkill.Remove(FindSkill);
                    }
                }
            }

        }
        catch (Exception exception)
        {
            this.Logger.Log(exception);
        }
    }
    public async Task GetSkillDataAsync()
    {
        try
        {
            // Skills load only for US or CA and when the jobs feature ShowSkillSelect is not
            // blocked; otherwise nothing changes.
            if ((_countryCode == "US" || _countryCode == "CA") &&
                (AppConfigModel != null && !AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "ShowSkillSelect")))
            {
                var skillsList = await _searchJobService.GetSkillsMasterdataAsync(CountryCode, true, "Retain");

                var skillData = new ObservableCollection<ItemModel>();
                if (skillsList != null)
                {
                    foreach (var item in skillsList)
                    {
                        // SkillList is appended to, not cleared first.
                        this.SkillList.Add(item);
                        var data = new StaticData() { Id = item.Id, Name = item.Name };
                        // IsSelected comes from CheckisSlected with the skill's Id, so skills
                        // already chosen appear marked.
                        skillData.Add(new ItemModel()
                        {
                            DisplayText = item.Name,
                            Data = data, IsSelected = CheckisSlected(item.Id)
                        });
                    }

                    // The selection command receives the same collection that was just assigned as
                    // the data source.
                    this.MivarexSelectionViewBlockVm.DataSource = (skillData);
                    this.MivarexSelectionViewBlockVm.SelectionUpdatedCommand?.Execute(skillData);
                }
            }
        }
        catch (CustomHttpRequestException ex)
        {
            // When the token handler does not deal with the HTTP failure, it is logged and the
            // error view is shown.
            if (!await HandleTokenRequiredException(ex))
            {
                Logger.LogException(ex);
                ShowErrorView(ex);
            }
        }
        catch (Exception ex)
        {
            // Only this branch clears IsBusy; other failures are logged unless the token handler
            // takes them.
            this.IsBusy = false;
            if (!await HandleTokenRequiredException(ex))
                this.Logger.Log(ex);
        }
    }

    #endregion
}
