using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services
{
    /// <summary>
    /// Saves the current layout under a name and rebuilds it from there, with the help of the
    /// registered serializers.
    /// </summary>
    public interface IxFavManager
    {
        void RegisterFavSerializer(IxFavSerializer serializer);

        void SaveFavorite(string name);

        void LoadFavorite(string name);

        void DeleteFavorite(string name);

        string SelectedFavoriteName { get; }

        IEnumerable<string> FavoriteNames { get; }

        long GetIdOfSmartPart(Control smartPart);

        string GetTypeOfSmartPart(Control smartPart);
    }
}
