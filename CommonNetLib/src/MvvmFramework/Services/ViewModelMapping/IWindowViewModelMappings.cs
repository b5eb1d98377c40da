using System;

namespace CommonNetLib.MvvmFramework.Services.ViewModelMapping
{
    /// <summary>
    /// Mapping of view models to windows. The mapping can be realized
    /// via manual mapping (xaml notation) or automatic mapping through
    /// locator service.
    /// </summary>
    public interface IWindowViewModelMappings
    {
        /// <summary>
        /// Gets the window type from the view model type.
        /// </summary>
        Type GetWindowTypeFromViewModelType(Type viewModelType);
    }
}
