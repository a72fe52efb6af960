/*
 * Wraps a screening question for binding. Assigning Item rebuilds ListOfAnswers as fresh
 * AnswerBindableModel objects and then raises change notifications for every property. The Has*
 * flags classify the question's EditType case-insensitively so a view can choose its input
 * control. Free-text and date questions get an empty answer list because they take typed input.
 */
using System;
using System.Collections.Generic;
using CalreTix.BusinessLogic.Models.SearchJob;

namespace CalreTix.Core.Models.Bindable
{
    public class ScreenQuestionBindableModel : BindableBaseModel
    {
        private ScreenQuestionModel _item;
        private List<AnswerBindableModel> _listOfAnswers;
        private bool _isActive;

        public ScreenQuestionModel Item
        {
            get => _item;
            set
            {
                SetProperty(ref _item, value);
                // Rebuilding here means any selections made on the previous options are dropped,
                // and each option gets a new Guid Id on every assignment.
                ListOfAnswers = GetListOfBindableAnswers();
                RaiseAllPropertiesChanged();
            }
        }

        public List<AnswerBindableModel> ListOfAnswers
        {
            get => _listOfAnswers;
            set
            {
                SetProperty(ref _listOfAnswers, value);
                RaiseAllPropertiesChanged();
            }
        }

        public bool IsActiveSwitch
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value);
                RaiseAllPropertiesChanged();
            }
        }

        private List<AnswerBindableModel> GetListOfBindableAnswers()
        {
            List<AnswerBindableModel> _listOfBindableAnswers = new List<AnswerBindableModel>();

            // Free-text and date questions build no options, and a null ListOfAnswers also gives
            // an empty list rather than null.
            if (!HasPlainText && !HasDateSelector && Item.ListOfAnswers != null)
            {
                foreach (var answer in Item.ListOfAnswers)
                {
                    AnswerBindableModel answerItem = new AnswerBindableModel()
                    {
                        Answer = answer,
                        IsSelected = false,
                        QuestionId = Item.QuestionId,
                        Id = Guid.NewGuid().ToString()
                    };

                    _listOfBindableAnswers.Add(answerItem);
                }
            }

            return _listOfBindableAnswers;
        }

        /// <summary>
        /// All Has* flags read Item without a null check, so Item has to be set before a view
        /// evaluates them.
        /// </summary>
        public bool HasRadioButton
        {
            get
            {
                // EditType is lowered before comparing, so "Radio Button" matches; a null EditType
                // makes every comparison false through the null-conditional.
                return Item.EditType?.ToLower() == "radio button" ||
                       Item.EditType?.ToLower() == "multiple choice" ||
                       Item.EditType?.ToLower() == "single-select";
            }
        }

        public bool HasCheckbox
        {
            get => Item.EditType?.ToLower() == "multi-select";
        }

        public bool HasPlainText
        {
            get => Item.EditType?.ToLower() == "freetext" ||
                   Item.EditType?.ToLower() == "open text";
        }

        public bool HasDateSelector
        {
            get => Item.EditType?.ToLower() == "date";
        }

        public bool HasTestChoice
        {
            get => Item.EditType?.ToLower() == "test choice";
        }
    }
}
