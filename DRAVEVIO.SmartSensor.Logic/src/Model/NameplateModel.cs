/*
 * Describes one editable nameplate field for binding. It holds the type title and selection, the
 * current value and its message, the selectable type and item lists, the unit group and suggested
 * values, and the data type with its length and validation settings. Every property keeps its
 * value in the ObservableDictionary base under its property name via Get and Set, so the class
 * holds no fields of its own.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class NameplateModel : ObservableDictionary
    {
        public string PropertyType
        {
            get
            {
                return Get<string>(nameof(PropertyType));
            }
            set
            {
                Set(value, nameof(PropertyType));
            }
        }

        public string TypeTitle
        {
            get
            {
                return Get<string>(nameof(TypeTitle));
            }
            set
            {
                Set(value, nameof(TypeTitle));
            }
        }

        /// <summary>
        /// Nothing here checks that SelectedType names an entry in TypeList; the two are stored
        /// independently.
        /// </summary>
        public string SelectedType
        {
            get
            {
                return Get<string>(nameof(SelectedType));
            }
            set
            {
                Set(value, nameof(SelectedType));
            }
        }

        public string ItemValue
        {
            get
            {
                return Get<string>(nameof(ItemValue));
            }
            set
            {
                Set(value, nameof(ItemValue));
            }
        }

        public string ItemMessage
        {
            get
            {
                return Get<string>(nameof(ItemMessage));
            }
            set
            {
                Set(value, nameof(ItemMessage));
            }
        }

        /// <summary>
        /// The list instance itself is stored, so adding or removing items changes it without going
        /// through Set. Assign a new list to pass through Set.
        /// </summary>
        public List<IMenuItemModel> TypeList
        {
            get
            {
                return Get<List<IMenuItemModel>>(nameof(TypeList));
            }
            set
            {
                Set(value, nameof(TypeList));
            }
        }

        public List<IMenuItemModel> ItemList
        {
            get
            {
                return Get<List<IMenuItemModel>>(nameof(ItemList));
            }
            set
            {
                Set(value, nameof(ItemList));
            }
        }

        public MeasurementUnitGroup UnitGroup
        {
            get
            {
                return Get<MeasurementUnitGroup>(nameof(UnitGroup));
            }
            set
            {
                Set(value, nameof(UnitGroup));
            }
        }

        /// <summary>
        /// Like TypeList, changes made inside this list bypass Set; only assigning a whole list
        /// goes through it.
        /// </summary>
        public List<string> SuggestedValues
        {
            get
            {
                return Get<List<string>>(nameof(SuggestedValues));
            }
            set
            {
                Set(value, nameof(SuggestedValues));
            }
        }

        public NameplateDataType DataType
        {
            get
            {
                return Get<NameplateDataType>(nameof(DataType));
            }
            set
            {
                Set(value, nameof(DataType));
            }
        }

        /// <summary>
        /// Stored as a plain int with no range enforced here, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return Get<int>(nameof(MaxLength));
            }
            set
            {
                Set(value, nameof(MaxLength));
            }
        }

        /// <summary>
        /// The flags are only stored; this class does not act on them. For example, setting
        /// IsSealed does not block writes to ItemValue.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return Get<bool>(nameof(IsMandatory));
            }
            set
            {
                Set(value, nameof(IsMandatory));
            }
        }

        public bool IsSealed
        {
            get
            {
                return Get<bool>(nameof(IsSealed));
            }
            set
            {
                Set(value, nameof(IsSealed));
            }
        }

        /// <summary>
        /// Kept only as text; nothing in this class compiles it or tests ItemValue against it.
        /// </summary>
        public string ValidationExpression
        {
            get
            {
                return Get<string>(nameof(ValidationExpression));
            }
            set
            {
                Set(value, nameof(ValidationExpression));
            }
        }

        /// <summary>
        /// Stored separately from ValidationExpression, and nothing here keeps the two in step.
        /// </summary>
        public string ValidationDescription
        {
            get
            {
                return Get<string>(nameof(ValidationDescription));
            }
            set
            {
                Set(value, nameof(ValidationDescription));
            }
        }
    }
}
