using System;
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinError : CommandErrorBase
    {
        /// <summary>
        /// Type has no setter, so it is fixed at construction; only Code can change afterwards.
        /// </summary>
        public EdwinErrorType Type { get;  }

        /// <summary>
        /// Gets or sets the error code. Should be defined in specific plugin.
        /// </summary>
        public int Code { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models.EdwinError"/> class.
        /// </summary>
        /// <param name="type">Type.</param>
        public EdwinError(EdwinErrorType type)
        {
            Type = type;
            // -1 marks that no code was assigned; callers should set Code when one exists.
            Code = -1;
        }

        public override string ToString()
        {
            // For example, Type X with no code set prints "Sensor error : Type X, Code -1".
            return string.Format("Sensor error : Type {0}, Code {1}", Type, Code);
        }
    }
}
