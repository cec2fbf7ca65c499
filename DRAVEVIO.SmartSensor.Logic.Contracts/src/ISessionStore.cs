/*
 * Holds the current login session, the email address and the device id. OnSessionChanged passes
 * subscribers the LoginResponse involved.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

using Response = DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void SessionChangeEventHandler(LoginResponse session);   

    public interface ISessionStore
    {
        LoginResponse AuthSession { get; set; }

        string EmailAddress { get; set; }

        string DeviceUid { get; set; }

        void ClearSession();

        event SessionChangeEventHandler OnSessionChanged;
    }
}
