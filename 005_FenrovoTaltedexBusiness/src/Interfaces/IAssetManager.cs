/*
 * Asynchronous contract for fridge assets: lists what an employee can use, fetches one by ID, and
 * updates its reservation or warehouse, each update returning a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model.AssetManagement;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IAssetManager {
        Task<List<FridgeInfo>> GetAvailableFridgesAsync(int employeeID, int? fridgeType = null);
        Task<FridgeInfo> GetFridgeAsync(int fridgeID);
        Task<bool> UpdateFridgeReservationAsync(FridgeInfo fridgeInfo);
        Task<bool> UpdateFridgeWarehouseAsync(FridgeInfo fridgeInfo);
    }

}
