/*
 * Supplies canned data from JSON files embedded in this assembly. Each public method reads one
 * resource, deserializes it with Json.NET into a transfer-object type, and converts that into the
 * app model with DtoMapper, which ApiInvoker's constructor initializes. A resource name joins the
 * namespace-style prefix, the "ext_" marker and the file name, as in
 * DRAVEVIO.SmartSensor.Logic.Network.Mock.TestData.ext_assetList.json. A file is found only when
 * it is embedded under exactly that name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.SmartSensor.Logic.Network.Mock
{
    public static class TestData
    {
        private const string TesDataPath = "DRAVEVIO.SmartSensor.Logic.Network.Mock.TestData";
        private const string Type = "ext_";

        public static List<AssetExtendedResponse> GetAssetList()
        {
            var jsonData = GetContent($"{TesDataPath}.{Type}assetList.json");
            var obj = JsonConvert.DeserializeObject<List<AssetExtendedResponseDTO>>(jsonData);
            return DtoMapper.Map<List<AssetExtendedResponse>>(obj);
        }

        public static List<AssetGroupResponse> GetAssetGroupList()
        {
            var jsonData = GetContent($"{TesDataPath}.{Type}assetGroupList.json");
            var obj = JsonConvert.DeserializeObject<List<AssetGroupWithCountResponseDTO>>(jsonData);
            return DtoMapper.Map<List<AssetGroupResponse>>(obj);
        }

        public static List<AssetType> GetAssetTypeList()
        {
            var jsonData = GetContent($"{TesDataPath}.{Type}assetTypeList.json");
            var obj = JsonConvert.DeserializeObject<List<AssetTypeDTO>>(jsonData);
            return DtoMapper.Map<List<AssetType>>(obj);
        }

        public static PackageDrop GetPackageDropt()
        {
            var jsonData = GetContent($"{TesDataPath}.{Type}packageDrop.json");
            var obj = JsonConvert.DeserializeObject<PackageDropDTO>(jsonData);
            return DtoMapper.Map<PackageDrop>(obj);
        }

        public static List<MeasurementUnitGroupResponse> GetMeasurementUnits()
        {
            var jsonData = GetContent($"{TesDataPath}.{Type}measurementUnit.json");
            var obj = JsonConvert.DeserializeObject<List<MeasurementUnitGroupResponseDTO>>(jsonData);
            return DtoMapper.Map<List<MeasurementUnitGroupResponse>>(obj);
        }

        #region Private methods

        /// <summary>
        /// GetManifestResourceStream returns null for an unknown name, and StreamReader then throws
        /// ArgumentNullException, so a misnamed resource fails here instead of yielding empty text;
        /// disposing the reader also closes the stream.
        /// </summary>
        private static string GetContent(string path)
        {
            var assembly = typeof(TestData).GetTypeInfo().Assembly;
            var stream = assembly.GetManifestResourceStream(path);

            var text = "";
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return text;
        }

        #endregion
    }
}
