/*
 * Kind of data a file repository entry holds, as GetDataType returns.
 */
namespace Syritia.Internal.ObjectStore.Data.ExternalData
{
  using System;

  [Serializable]
  public enum DataTypes
  {
    File,
    Directory,
    Object
  }
}
