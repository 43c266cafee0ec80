// Stand-in for Prism 7.2's Prism.AppModel interfaces.
namespace Prism.AppModel
{
    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }

    // Marks a dialog view model whose public properties are filled from the dialog parameters of the same name.
    public interface IAutoInitialize { }
}
