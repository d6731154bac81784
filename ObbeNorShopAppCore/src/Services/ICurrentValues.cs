/*
 * Holds app-wide state: settings with a save call, login status, selected and new orders, and a
 * current exception.
 */
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.Services
{
    public interface ICurrentValues
    {
        UserSettings Settings { get; }
        void SaveSettings(UserSettings settings);

        bool IsLoggedIn { get; }

        
        Order SelectedOrder { get; set; }

        Order NewOrder { get; set; }

        System.Exception CurrentException { get; set; }
    }
}
