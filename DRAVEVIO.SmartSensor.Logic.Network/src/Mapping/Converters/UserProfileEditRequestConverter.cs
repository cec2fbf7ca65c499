/*
 * Builds a profile edit request from a profile response by copying only its measurement units into
 * a new list of request objects, keeping their order.
 */
#region Using Directives

using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    internal class UserProfileEditRequestConverter : ITypeConverter<UserProfileResponse, UserProfileEditRequest>
    {
        #region Class Methods

        public UserProfileEditRequest Convert(UserProfileResponse source, UserProfileEditRequest destination,
            ResolutionContext context)
        {
            // Other edit-request members keep their defaults, and source.UserMeasurementUnits must
            // not be null because Select is called on it.
            return new UserProfileEditRequest
            {
                UserMeasurementUnits = source.UserMeasurementUnits
                .Select(p => new UserMeasurementUnitRequest
                {
                    MeasurementUnitGroupID = p.MeasurementUnitGroupID,
                    MeasurementUnitStandard = p.MeasurementUnitStandard,
                    MeasurementUnitSymbol = p.MeasurementUnitSymbol
                })
                .ToList()
            };
        }

        #endregion
    }
}
