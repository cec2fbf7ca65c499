/*
 * Works out which stored data sets a firmware update will clear. The erase-option bytes from the
 * headers of the firmware image and the flashloader image are OR-combined, so a bit set in either
 * one counts. The combined byte is then decoded into clear flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    public class FirmwarePropertiesSmartSensor : IFirmwareProperties
    {
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            byte ereaseOptions = 0;

            ereaseOptions |= GetEreaseOptions(firmwareFile?.FirmwareContent);
            ereaseOptions |= GetEreaseOptions(firmwareFile?.FlashloaderContent);

            return DecodeClearFlags(ereaseOptions);
        }

        private byte GetEreaseOptions(string fileContentBase64)
        {
            // Null or empty content contributes no bits. Otherwise the Base64 text is decoded to
            // bytes and its header is parsed with OtauUtils; a header that cannot be parsed also
            // yields 0.
            if (!string.IsNullOrEmpty(fileContentBase64))
            {
                var fileHeader = OtauUtils.DecodeFileHeader(Convert.FromBase64String(fileContentBase64));
                if (fileHeader == null)
                    return 0;

                return fileHeader.EraseOptions;
            }

            return 0;
        }

        private IEnumerable<FirmwareUpdateClearFlag> DecodeClearFlags(byte ereaseOptions)
        {
            // Checks four flags only. A flag with enum value n is kept when GetBit reports bit n -
            // 1 of the combined byte, and results come back in the listed order.
            return new[]
            {
                FirmwareUpdateClearFlag.TrendData,
                FirmwareUpdateClearFlag.CumulativeData,
                FirmwareUpdateClearFlag.TagConfig,
                FirmwareUpdateClearFlag.NameplateData
            }
            .Where(p => ereaseOptions.GetBit((int)p - 1));
        }
    }
}
