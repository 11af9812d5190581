// Stand-in for Prism.AppModel.IPageLifecycleAware: told when its page appears and disappears.
namespace Prism.AppModel;

public interface IPageLifecycleAware
{
    void OnAppearing();

    void OnDisappearing();
}
