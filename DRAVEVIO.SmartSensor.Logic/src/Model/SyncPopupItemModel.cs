/*
 * Describes one row of a sync popup: the change log entry being synchronised, a text describing
 * it, and the job's current status. The values are stored through ObservableDictionary Get/Set and
 * exposed through ISyncPopupItemModel.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;


namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class SyncPopupItemModel : ObservableDictionary, ISyncPopupItemModel
    {
		public ChangeLog ChangeLog 
        {
            get { return Get<ChangeLog>(); }
            set { Set(value); }
        }

        public string Description 
        {
            get { return Get<string>(); }
            set { Set(value); }
        }


        public JobStatus State 
        {
            get { return Get<JobStatus>(); }
            set { Set(value); }
        }
    }
}
