/*
 * Describes one tutorial step: which step it is, its title and description, and whether it offers
 * a choice of unit standard. The constructor sets all four through the observable property
 * setters.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class TutorialStepModel : ObservableDictionary
    {
        /// <summary>
        /// showUnitStandartSelection defaults to false, so the flag stays off unless a caller
        /// passes true.
        /// </summary>
        public TutorialStepModel(TutorialStep step, string title, string description, bool showUnitStandartSelection = false)
            : base()
        {
            Step = step;
            Title = title;
            Description = description;
            ShowUnitStandartSelection = showUnitStandartSelection;
        }
        
        public string Description
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public TutorialStep Step
        {
            get { return Get<TutorialStep>(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool ShowUnitStandartSelection
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
    }
}
