/*
 * Reads and updates fridge assets through the Taltedex web service rather than the local database.
 * The two GET methods bound the wait at 15 seconds and deserialize the JSON into FridgeInfo. They
 * return null when the body is empty or anything throws. The two POST methods serialize a
 * FridgeInfo and return the service's boolean, or false after logging an exception. No state is
 * kept between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Business.Data
{
    internal class AssetManager : TaltedexManager, IAssetManager
    {
        #region Instance Methods

        public async Task<List<FridgeInfo>> GetAvailableFridgesAsync(int employeeID, int? fridgeType = null)
        {
            try
            {
                var queryParams = new Dictionary<string, object> { { "employeeId", employeeID } };
                // The fridge type filter is sent only when given: for employee 7 and type 3 the
                // query carries employeeId=7 and fridgeTypeId=3, otherwise only employeeId.
                if (fridgeType!=null)
                {
                    queryParams.Add("fridgeTypeId", fridgeType);
                }

                // set 15 s timeout for this task
                var responseContent = await TaltedexWebService.Instance.ExecuteGetMethodAsync(
                    @"merchandising/assets/fridges", queryParams)
                    .TimeoutAfter(TimeSpan.FromSeconds(15), throwError: false);
                // An empty or null body is treated as no data and falls through to the null return
                // rather than being parsed.
                if (!String.IsNullOrEmpty(responseContent))
                {
                    return JsonConvert.DeserializeObject<List<FridgeInfo>>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to retrieve available fridges");
            }

            // Null covers both an empty response and any exception, so callers cannot tell a
            // failure from no data; an empty JSON array still yields an empty list.
            return null;
        }

        public async Task<FridgeInfo> GetFridgeAsync(int fridgeID)
        {
            try
            {
                // set 15 s timeout for this task
                var responseContent = await TaltedexWebService.Instance.ExecuteGetMethodAsync(
                    $"merchandising/assets/fridges/{fridgeID}", null)
                    .TimeoutAfter(TimeSpan.FromSeconds(15), throwError: false);
                if (!String.IsNullOrEmpty(responseContent))
                {
                    // A single object, not a list, with the same null-on-empty and null-on-error
                    // rules as the list query.
                    return JsonConvert.DeserializeObject<FridgeInfo>(responseContent);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to retrieve available fridges");
            }

            return null;
        }

        public async Task<bool> UpdateFridgeReservationAsync(FridgeInfo fridgeInfo)
        {
            try
            {
                // The bool is whatever the service's POST helper reports; only an exception leads
                // to the logged false below.
                return await TaltedexWebService.Instance.ExecutePostMethodAsync(
                    @"merchandising/assets/fridges/updatereservation",
                    JsonConvert.SerializeObject(fridgeInfo));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to update fridge reservation");
            }
            return false;
        }

        public async Task<bool> UpdateFridgeWarehouseAsync(FridgeInfo fridgeInfo)
        {
            try
            {
                return await TaltedexWebService.Instance.ExecutePostMethodAsync(
                    @"merchandising/assets/fridges/updatewarehouse",
                    JsonConvert.SerializeObject(fridgeInfo));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to update fridge warehouse");
            }
            return false;
        }

        #endregion
    }
}
