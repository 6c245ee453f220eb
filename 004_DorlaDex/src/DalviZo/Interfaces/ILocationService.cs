using System.Threading.Tasks;

namespace DalviZo.Interfaces
{
    /// <summary>
    /// Platform location access.
    /// </summary>
    public interface ILocationService
    {
        Task<bool> HasLocationAccess();

        void ShowLocationRequiredMessage();
    }
}
