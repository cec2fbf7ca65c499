/*
 * Kinds of CoMo failure with implicit values counting from zero in declaration order:
 * InvalidRequest is 0, ResponseError 4. Reordering members changes these numbers.
 */
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Exceptions raised in the CoMo specific communication
    /// </summary>
    public enum CoMoErrorType
    {
        InvalidRequest,
        InvalidResponse,
        PacketSizeConflict,
        SequenceMismatch,
        ResponseError
    }
}
