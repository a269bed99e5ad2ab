/*
 * Maps a customer ID to a thumbnail path. It reads the integer setting "CustomerImages" to pick a
 * custom attribute and a source type, and returns null when that setting is 0. The attribute's
 * values are loaded lazily on first lookup and cached as a customer-to-image map, which is then
 * passed with the source type to IPictureManager.
 */
using System;
using System.Collections.Generic;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  class CustomersImageResolver
  {
    #region Fields

    readonly IPictureManager _pictureManager;
    readonly IConfigurationManager _configurationManager;
    private IDictionary<int, int> _imagesSource;

    readonly int _customerImages;
    readonly int _attributeId;
    readonly byte _sourceType;

    #endregion

    #region ctor

    public CustomersImageResolver(IPictureManager pictureManager, IConfigurationManager configurationManager)
    {
      _pictureManager = pictureManager;
      _configurationManager = configurationManager;
      _customerImages = ApplicationContext.Current.GetSetting<int>("CustomerImages", false);
      if (_customerImages > 0)
      {
        // Example: 1234561 % 10000000 is 1234561, and / 10 gives attribute ID 123456. The last
        // digit, 1, selects Integer; a last digit of 0 selects Text.
        _attributeId = _customerImages % 10000000 / 10;
        var sourceType = Convert.ToByte(_customerImages % 10);
        _sourceType = Convert.ToByte(sourceType == 0 ? CustomAttributeType.Text : CustomAttributeType.Integer);
      }
    }

    #endregion

    #region Methods

    public string GetImagePath(int customerId)
    {
      if (_customerImages == 0)
        return null;
      string result = null;
      // Customers with no entry in the map get a null path.
      if (ImagesSource.TryGetValue(customerId, out var imageId))
      {
        result = _pictureManager.GetThumbnailPath(ThumbnailType.Customer, _sourceType, imageId);
      }
      return result;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Loaded once and then cached; a null result from the configuration manager becomes an empty
    /// dictionary, so lookups still work and the load is not retried.
    /// </summary>
    private IDictionary<int, int> ImagesSource => _imagesSource ?? (_imagesSource =
      _configurationManager.GetCustomAttributeValues(_attributeId) ?? new Dictionary<int, int>());

    #endregion
  }
}
