/*
 * Stores asset group responses as AssetGroupDb rows through the plain, non-cascading repository,
 * supplying AssetGroupMapProfile as its mapping profile.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
  public class AssetGroupRepository : SqlRepository<AssetGroupResponse, AssetGroupDb>
  {
    protected override Profile ProvideMapProfile()
    {
      return new AssetGroupMapProfile();
    }
  }
}
