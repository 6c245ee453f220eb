using System.Threading.Tasks;

namespace DorlaDex.Interfaces
{
    /// <summary>
    /// A native screen hosting the account creation pages.
    /// </summary>
    public interface INewAccountContainer
    {
        Task ShowNewAccountFragment();
        void ShowNewVetAccountFragment();
    }
}
