/*
 * Looks up the window type that displays a given view-model type, using a table fixed at
 * construction that holds one entry.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.MvvmFramework.Services.ViewModelMapping;
using ObdeVik.Controls.Classes.StatusWindow;
using ObdeVik.Controls;

namespace ObdeVik.Common.ViewModelMapping
{
    public class WindowViewModelMappings : IWindowViewModelMappings
    {
        private readonly IDictionary<Type, Type> _mappings;

        public WindowViewModelMappings()
        {
            _mappings = new Dictionary<Type, Type>
            {
                {typeof(StatusWindowViewModel), typeof(StatusWindow)}
            };
        }

        public Type GetWindowTypeFromViewModelType(Type viewModelType)
        {
            // An unmapped type, including a subclass of a mapped view model, throws
            // KeyNotFoundException, and a null type throws ArgumentNullException.
            return _mappings[viewModelType];
        }
    }
}
