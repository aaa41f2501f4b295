// Stand-in for Prism.Core: Prism.Navigation.IDestructible.
namespace Prism.Navigation
{
    public interface IDestructible
    {
        void Destroy();
    }
}
